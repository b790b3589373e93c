/*
 * Wraps an NGUI UISlider, forwarding value and step count and relaying slider changes to
 * OnValueChanged.
 */
using UnityEngine;
using WELRENIX.GUI.Objects;

public class NguiSlider : WelrenixSlider
{
	public UISlider Slider;
	
	public override float SliderValue
	{
		get { return Slider.sliderValue; }
		set { Slider.sliderValue = value; }
	}
	public override int StepCount
	{
		get { return Slider.numberOfSteps; }
		set { Slider.numberOfSteps = value; }
	}
	
	public override Callback<float> OnValueChanged { get; set; }
	
	protected override void DoAwake()
	{
		base.DoAwake();
		
		if( Slider == null )
			Slider = GetComponent<UISlider>();
			
		// Points the slider's event receiver at this object so its change notification reaches
		// OnSliderChange.
		Slider.eventReceiver = this.gameObject;
	}
	
	public void OnSliderChange( float val )
	{
		// With no handler set, changes are ignored.
		if( OnValueChanged != null )
			OnValueChanged(val);
	}
}
