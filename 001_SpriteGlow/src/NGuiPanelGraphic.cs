using UnityEngine;
using WELRENIX.Main;

/* NGui Panel Graphic
 * 
 * Allows an inventory item to use an NGui UIPanel as the graphic element.
 * 
 */

[RequireComponent(typeof(UIPanel))]
public class NGuiPanelGraphic : ItemGraphic
{
	private UIPanel m_panel;
	
	public void Awake()
	{
		m_panel = GetComponent<UIPanel>();
	}
	
	public override bool isVisible {
		get {
			// Exact comparison, so any partial alpha such as 0.5 reads as hidden.
			return m_panel.alpha == 1f;
		}
		set {
			if (value == true)
				m_panel.alpha = 1f;
			else
				m_panel.alpha = 0f;
		}
	}
	
	public override bool isClickable {
		get {
			// A panel never takes clicks; the setter ignores the value.
			return false;
		}
		set {
			
		}
	}
}
