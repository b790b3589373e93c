/*
 * Fills one achievement entry's labels from the given values. The picture is set only when Active,
 * so a locked slot keeps its existing sprite, and Achieved mirrors Active.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GUI.Objects;

namespace WELRENIX.GUI.Windows.Menus
{
    public class AchievementSlot : WelrenixBase
    {
        public string ID;
        public WelrenixLabel Title;
        public WelrenixLabel Description;
        public WelrenixGuiSprite Picture;
        public bool Achieved = false;

        public void Setup(string ID, string Name, string Description, string ImageID, bool Active)
        {
            this.ID = ID;
            this.Title.Text = Name;
            this.Description.Text = Description;

            if (Active)
                this.Picture.SpriteName = ImageID;

            Achieved = Active;
        }
    }
}
