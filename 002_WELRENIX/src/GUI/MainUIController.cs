using WELRENIX.EventSystem;
using WELRENIX.GUI.Events;
using WELRENIX.Main;
using UnityEngine;

namespace WELRENIX.GUI
{
	/// <summary>
	/// Main UI controller.
	/// </summary>
	[AddComponentMenu("WELRENIX/Gui/Common/MainUiController")]
	public class MainUIController : WelrenixBase
	{
		#region Base functions

		protected override void DoAwake()
		{
			base.DoAwake();
			EventManager.Instance.Subscribe<SetUiVisibilityEvent>(OnSetUiVisibility);
		}

		protected override void DoDestroy()
		{
			base.DoDestroy();
			EventManager.Instance.Unsubscribe<SetUiVisibilityEvent>(OnSetUiVisibility);
		}

		protected override void DoStart()
		{
			base.DoStart();
			// The controller survives scene loads. Setup runs before InterfaceLoadedEvent is
			// posted, so listeners see a configured interface.
			DontDestroyOnLoad(this);

			Setup();
			EventManager.Instance.Post(new InterfaceLoadedEvent());
		}

		#endregion BaseFunctions

		#region Member Functions
		/// <summary>
		/// Override point for subclasses; the base does nothing.
		/// </summary>
		protected virtual void Setup()
		{
		}

		private void OnSetUiVisibility(SetUiVisibilityEvent e)
		{
			SetVisible(transform, e);
		}

		/// <summary>
		/// Shows or hides the objects under parent that the event names, or every child when it names none.
		/// </summary>
		private void SetVisible(Transform parent, SetUiVisibilityEvent e)
		{
			foreach (Transform child in parent)
			{
				if (e.UIObjects == null || e.UIObjects.Contains(child.name))
					child.gameObject.SetActive(e.Visible);
				else
					SetVisible(child, e);
			}
		}
		#endregion
	}

}
