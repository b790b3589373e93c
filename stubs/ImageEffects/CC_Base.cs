// Stands in for the Colorful image effects' CC_Base: the base of its camera effects (enabled or not).
using UnityEngine;

public class CC_Base : MonoBehaviour
{
}
