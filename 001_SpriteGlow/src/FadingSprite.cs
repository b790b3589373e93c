using UnityEngine;

using WELRENIX.Utility;

/// <summary>
/// Fades the tk2d sprite on this object by changing the alpha of its colour.
/// </summary>
public class FadingSprite : ObjectFader
{
    private tk2dSprite m_sprite;

    /// <summary>
    /// Found on first use, so it also works on an object that was inactive at Awake.
    /// </summary>
    private tk2dSprite Sprite
    {
        get
        {
            if (m_sprite == null)
                m_sprite = GetComponent<tk2dSprite>();
            return m_sprite;
        }
    }

    #region ObjectFader Overrides
    public override float Alpha
    {
        get
        {
            return Sprite.color.a;
        }
        set
        {
            Color color = Sprite.color;
            color.a = value;
            Sprite.color = color;
        }
    }
    #endregion
}
