// Stands in for NGUI 2.x UIAtlas: the sprite atlas a UISprite draws from (no sprite data here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
