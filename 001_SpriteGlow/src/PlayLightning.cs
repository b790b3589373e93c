/*
 * Scene action that creates a fresh lightning effect each time it runs and plays it for Strikes
 * strikes.
 */
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility.Extensions;
using UnityEngine;

public class PlayLightning : Action {

	public int Strikes = 4;
	
	public override void Execute(InteractionData interactionData) {
		Lightning lightning = WelrenixBase.CreateInstance<Lightning>();
		lightning.Play(Strikes);
	}
}
