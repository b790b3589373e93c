/*
 * Adds a selection glow and an optional selection handler to a scene item, fading the glow in or
 * out over 0.25 seconds as selection changes.
 */
using UnityEngine;

using WELRENIX.Utility;
using WELRENIX.Input.QuickSelect;

namespace WELRENIX.Main
{
	public class WelrenixInterfaceItem : WelrenixSceneItem
	{
		public ObjectFader SelectedGlow = null;
		public string ClickSoundID = "inventory_object";
		public SelectionPresentationHandlerBase SelectionHandler = null;

		protected override void DoAwake()
		{
			base.DoAwake();
			if( SelectedGlow != null )
				SelectedGlow.FadeOut( 0.0f );
		}

		protected override void OnItemSelected( bool selected )
		{
			base.OnItemSelected( selected );

			// The handler is notified only when a glow is assigned; without SelectedGlow,
			// selection changes reach neither.
			if( SelectedGlow != null )
			{
				if( selected )
				{
					if( SelectionHandler != null )
						SelectionHandler.SetSelected( this, true );

					SelectedGlow.FadeIn( 0.25f );
				}
				else
				{
					if( SelectionHandler != null )
						SelectionHandler.SetSelected( this, false );

					SelectedGlow.FadeOut( 0.25f );
				}
			}
		}
	}
}
