/*
 * Abstract scrollbar base whose subclasses implement scroll value, bar size and alpha for
 * IScrollbar.
 */
using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// Welrenix scrollbar.
	/// </summary>
	public abstract class WelrenixScrollbar : WelrenixBase, IScrollbar
	{
		#region Properties

		public abstract float ScrollValue { get; set; }

		public abstract float BarSize { get; set; }

		public abstract float Alpha { get; set; }

		#endregion Properties
	}

}
