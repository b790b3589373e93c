/*
 * Abstract slider base whose subclasses implement the value, the step count and a float callback
 * for value changes.
 */
using WELRENIX.GUI.Interfaces;
using WELRENIX.Main;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WELRENIX slider.
	/// </summary>
	public abstract class WelrenixSlider : WelrenixBase, ISlider
	{
		#region Properties

		public abstract float SliderValue { get; set; }

		public abstract int StepCount { get; set; }

		public abstract Callback<float> OnValueChanged { get; set; }

		#endregion Properties
	}

}
