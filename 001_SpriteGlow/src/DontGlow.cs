using UnityEngine;
using WELRENIX.Main;
using System.Linq;

/// <summary>
/// Add this to an ItemGraphic object to ignore it from the SpriteGlow effects
/// </summary>
public class DontGlow : MonoBehaviour
{

}
