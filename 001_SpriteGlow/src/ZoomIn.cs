/*
 * Action that drives a ZoomToObject found through GameController. In creates one through
 * WelrenixBase if none exists, then zooms to Target with the given ortho size and duration. Out
 * and Reset act only when one already exists and otherwise do nothing.
 */
using System;
using UnityEngine;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;

public class ZoomIn : WELRENIX.GameData.Serializables.Action
{
	public enum ZoomOption
	{
		In,
		Out,
		Reset
	}
	
	public ZoomOption Option;
	public string Target = string.Empty;
	public float TargetOrtho = 2.0f;
	public float Duration = 1.0f;
	
	public override void Execute ( InteractionData interactionData )
	{
		base.Execute ( interactionData );
		
		ZoomToObject zoomInObject = GameController.Instance.GetObject<ZoomToObject>();
		switch ( Option )
		{
			case ZoomOption.In:
				if (zoomInObject == null)
					zoomInObject = WelrenixBase.CreateInstance<ZoomToObject>();
				
				zoomInObject.ZoomIn(Target, TargetOrtho, Duration);
				break;
			case ZoomOption.Out:
				if ( zoomInObject != null )
					zoomInObject.ZoomOut ();
				break;
			case ZoomOption.Reset:
				if ( zoomInObject != null )
					zoomInObject.Reset ();
				break;
		}
	}
}
