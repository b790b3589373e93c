/*
 * Abstract sprite base whose subclasses implement the sprite name, alpha and MakePixelPerfect for
 * IGuiSprite.
 */
using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;
using WELRENIX.Sound;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WelrenixGuiSprite.
	/// </summary>
	public abstract class WelrenixGuiSprite : WelrenixBase, IGuiSprite
	{
		#region Properties

		public abstract string SpriteName { get; set; }

		public abstract float Alpha { get; set; }

		#endregion Properties

		public abstract void MakePixelPerfect();
	}
}
