/*
 * Abstract checkbox base that declares checked state, label text, a radio group root and a check
 * callback, all supplied by subclasses.
 */
using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;
using UnityEngine;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WelrenixCheckbox.
	/// </summary>
	public abstract class WelrenixCheckbox : WelrenixBase, ICheckBox
	{
		public string OnCheckedSound = string.Empty;
		public string OnUnCheckedSound = string.Empty;

		/// <summary>
		/// RadioButtonCollection compares this ID to read and set which box is checked.
		/// </summary>
		public string ID = string.Empty;

		#region Properties

		public abstract bool IsChecked { get; set; }
		public abstract string Text { get; set; }
		public abstract Transform RadioButtonRoot { get; set; }
		public abstract Callback<bool> OnCheckedHandler { get; set; }

		#endregion Properties
	}

}
