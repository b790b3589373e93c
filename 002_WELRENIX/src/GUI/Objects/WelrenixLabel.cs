using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WelrenixLabel - WELRENIX2 Label functionality
	/// </summary>
	public abstract class WelrenixLabel : WelrenixBase, ILabel
	{
		#region Properties

		/// <summary>
		/// The text shown by the concrete label.
		/// </summary>
		public abstract string Text { get; set; }

		#endregion Properties
	}

}
