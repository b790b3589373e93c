/*
 * Scene action that plays a warp toward TargetAngle over Duration, reusing any existing warp. When
 * disabled, it only stops an existing warp and never creates one.
 */
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility.Extensions;

public class WarpWorld : Action
{
	public float TargetAngle = 25;
	public float Duration = 0.1f;
	public bool Enabled = true;
	
    public override void Execute(InteractionData interactionData) {
        Warp warp = GameController.Instance.GetObject<Warp>();
		
		if (Enabled)
		{
			if (warp == null) {
				warp = WelrenixBase.CreateInstance<Warp>();
			}
			
			warp.Play(TargetAngle, Duration);
		}
		else if (warp != null) {
			warp.Stop();
		}
    }
}
