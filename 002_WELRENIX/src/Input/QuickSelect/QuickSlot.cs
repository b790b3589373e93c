/*
 * A GUI slot for one item that shows the hotkey number bound to it. The number sprite starts
 * hidden, and on start the slot registers with QuickSelectManager, which then sets the number.
 */
using UnityEngine;

using WELRENIX.Main;
using WELRENIX.GUI.Objects;

namespace WELRENIX.Input.QuickSelect
{
    public class QuickSlot : WelrenixBase
    {
        public WelrenixItem Item = null;
        public WelrenixGuiSprite Sprite = null;
        public string SpritePrefix = "key_";
        public string ID { get; private set; }

        public SelectionPresentationHandlerBase SelectionHandler;

        protected override void DoStart()
        {
            base.DoStart();
            if ( Sprite != null ) Sprite.Alpha = 0.0f;

            if ( SelectionHandler == null ) {
                SelectionHandler = GetComponent<SelectionPresentationHandlerBase>();
            }

            QuickSelectManager.Instance.ValidateQuickSlot(this);
        }

        /// <summary>
        /// -1 hides the number; any other value picks the sprite named SpritePrefix plus the
        /// number, for example "key_4" for 4.
        /// </summary>
        public void SetSlotNumber( int hotkey ) {
            if ( Sprite != null )
            {
                if (hotkey == -1) {
                    Sprite.Alpha = 0;
                }
                else {
                    Sprite.SpriteName = SpritePrefix + hotkey.ToString();
                    Sprite.Alpha = 1;
                }
            }
        }

        public void SetSelected( bool selected )
        {

        }
    }
}
