/*
 * Makes a set of checkboxes act as one radio group. On awake, each listed box gets this transform
 * as its group root and this collection's handler, which reports the first checked box through
 * OnCheckedChanged.
 */
using System.Collections.Generic;
using WELRENIX.Main;
using WELRENIX.Sound;
using UnityEngine;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WELRENIX radio button collection.
	/// </summary>
	public class RadioButtonCollection : WelrenixBase
	{
		#region Vars

		/// <summary>
		/// Checkboxes to be added to the radio button group.
		/// </summary>
		public List<WelrenixCheckbox> CheckBoxes = null;

		private Callback<WelrenixCheckbox> m_onCheckedChanged;

		#endregion Vars

		#region Properties

		public Callback<WelrenixCheckbox> OnCheckedChanged
		{
			get { return m_onCheckedChanged; }
			set { m_onCheckedChanged = value; }
		}

		/// <summary>
		/// The getter returns the ID of the first checked box, or string.Empty when none is
		/// checked. The setter only checks matching boxes and unchecks nothing, unlike SetChecked.
		/// </summary>
		public string Checked
		{
			get
			{
				foreach (WelrenixCheckbox checkBox in CheckBoxes)
				{
					if (checkBox.IsChecked)
					{
						return checkBox.ID;
					}
				}

				return string.Empty;
			}

			set
			{
				foreach (WelrenixCheckbox checkBox in CheckBoxes)
				{
					if (checkBox.ID == value)
					{
						checkBox.IsChecked = true;
					}
				}
			}
		}

		#endregion Properties

		#region Base functions

		protected override void DoAwake()
		{
			base.DoAwake();

			foreach (WelrenixCheckbox checkBox in CheckBoxes)
			{
				checkBox.RadioButtonRoot = transform;
				checkBox.OnCheckedHandler = OnRadioChecked;
			}
		}

		#endregion BaseFunctions

		#region Functions

		/// <summary>
		/// Reports nothing when a box is unchecked or when no listener is set; if several boxes are
		/// checked, only the first in list order is passed.
		/// </summary>
		protected void OnRadioChecked(bool check)
		{
			if(OnCheckedChanged == null) return;

			if(check)
			{
				foreach (WelrenixCheckbox checkBox in CheckBoxes)
				{
					if (checkBox.IsChecked)
					{
						OnCheckedChanged(checkBox);
						break;
					}
				}
			}
		}

		public void SetChecked(string id)
		{
			foreach (WelrenixCheckbox checkBox in CheckBoxes)
			{
				if(id == checkBox.ID)
				{
					checkBox.IsChecked = true;
				}
				else
					checkBox.IsChecked = false;
			}
		}
		#endregion
	}

}
