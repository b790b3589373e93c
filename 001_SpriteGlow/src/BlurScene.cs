/*
 * Scene action that blurs the screen. It reuses a blur object found through the game controller or
 * creates one, then applies Amount over Duration.
 */
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility.Extensions;

public class BlurScene : Action
{
    public float Duration = 1.0f;
	public float Amount = 1.0f;

    public override void Execute(InteractionData interactionData)
    {
        base.Execute(interactionData);

        BlurTheScene blur = GameController.Instance.GetObject<BlurTheScene>();

        if (blur == null)
        {
            blur = WelrenixBase.CreateInstance<BlurTheScene>();
        }

        blur.Blur(Amount, Duration);
    }
}
