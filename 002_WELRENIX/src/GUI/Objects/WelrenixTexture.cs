/*
 * Abstract base exposing a Unity Texture property that subclasses implement for ITexture.
 */
using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;
using UnityEngine;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WELRENIX texture.
	/// </summary>
	public abstract class WelrenixTexture : WelrenixBase, ITexture
	{
		#region Properties

		public abstract Texture Texture { get; set; }

		#endregion Properties
	}

}
