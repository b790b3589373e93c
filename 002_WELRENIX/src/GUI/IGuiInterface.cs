/*
 * GUI contract for adding a prefab-based child under a parent and showing or hiding a tooltip
 * message.
 */
using UnityEngine;

namespace WELRENIX.GUI
{
    public interface IGuiInterface
    {
        GameObject AddChild(GameObject parent, GameObject prefab);
        
        void ShowTooltip(string message);
        void HideTooltip();
    }
}
