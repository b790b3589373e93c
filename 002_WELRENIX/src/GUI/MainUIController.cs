using WELRENIX.EventSystem;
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
		#endregion
	}

}
