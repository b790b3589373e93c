using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;
using WELRENIX.Sound;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WelrenixButton - WELRENIX2 Button functionality
	/// </summary>
	public abstract class WelrenixButton : WelrenixBase, IButton
	{
		#region Member Variables

		/// <summary>
		/// An empty string means no sound is played. WelrenixKeyChangeBox follows the same convention
		/// for its click sound.
		/// </summary>
		public string OnClickSound = string.Empty;
		public string OnPressDownSound = string.Empty;

		public float BufferTime = 1.0f;

		#endregion

		#region Properties

		/// <summary>
		/// Concrete buttons supply the text, callbacks and mode. This base holds only the sound
		/// names and BufferTime.
		/// </summary>
		public abstract string Text { get; set; }

		// -- Callbacks
		public abstract Callback<bool> OnOverHandler { get; set; }
		public abstract Callback<bool> OnPressHandler { get; set; }
		public abstract Callback OnClickHandler { get; set; }
		public abstract Callback OnDoubleClickHandler { get; set; }

		#endregion

		public abstract ButtonMode Mode { get; set; }

		public enum ButtonMode
		{
			Enabled,
			Disabled
		}
	}

}
