/*
 * Debug menu panel that lists the scene item objects from the game controller, tints each one by
 * its data, and opens a second window for the selected item's alpha, use count, selectability and
 * states. ShowWindow draws the list inside the base panel and fills the selection fields on a
 * click. OnGUI then draws ItemWindow on each GUI pass while m_showItem is set. Hide, Show and
 * state changes are posted as queued action events. Items that lack saved or static data appear in
 * the warning color and cannot be selected.
 */
using System.Linq;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using UnityEngine;

public class DebugItemsWindow : DebugMenuWindow
{
	private bool m_showItem;
	private Vector2 m_scrollPosition;
	private float m_itemAlphaSlider;
	private Item m_currentItem;
	private ItemInstance m_currentInstance;
	/// <summary>
	/// Captured once when the item is selected and not refreshed after a state change is queued, so
	/// the Selectable label reflects the state at selection time.
	/// </summary>
	private ItemState m_currentItemState;
	private Color m_defaultColor;
    private Rect m_itemWindowRect = new Rect(200.0f, 100.0f, 100.0f, 0.0f);

	public override string Name
	{
		get
		{
			return "Items";
		}
	}

	public void OnGUI()
	{
		if (m_showItem)
		{
			m_itemWindowRect = GUILayout.Window(1, m_itemWindowRect, ItemWindow, m_currentInstance.UniqueID);
		}
	}

	public override bool IsAvailable()
	{
		return SceneManager.Instance.CurrentScene != null;
	}

	public override void Hide()
	{
		m_showItem = false;
	}

	public override void ShowWindow(int windowID)
	{
        WelrenixSceneItem[] items = GameController.Instance.GetObjects<WelrenixSceneItem>().ToArray();
        Color c = GUI.backgroundColor;
		m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(400.0f), GUILayout.MinWidth(150.0f));
        
		foreach (WelrenixSceneItem item in items)
		{
            // The tint is chosen in this order: the selection color if selected, then the warning
            // color if data is missing, and otherwise the alpha is scaled. Alpha 0 gives 0.5, 0.5
            // gives 0.75, and 1 gives 1.0, so hidden items look fainter but stay visible.
            Color itemColor = c;
			if (m_currentInstance != null && item.UniqueID == m_currentInstance.UniqueID)
			{
                itemColor = DebugMenu.SelectionColor;
			}
            // Missing data overrides the selection color too, so a broken item never looks
            // selected.
            if (item.SavedData == null || item.StaticData == null)
            {
                itemColor = DebugMenu.WarningColor;
            }
            else
            {
                itemColor.a = 0.5f + item.SavedData.Alpha * 0.5f;
            }
			GUI.backgroundColor = itemColor;
            if (GUILayout.Button(item.UniqueID))
            {
				// Clicking an item that lacks saved or static data does nothing, because
				// ItemWindow needs both.
				if (item.SavedData != null && item.StaticData != null)
				{
	                if (m_currentInstance != null && item.UniqueID == m_currentInstance.UniqueID)
	                {
						// Deselecting clears all four selection fields and closes the item window.
						m_currentItem = null;
						m_currentInstance = null;
						m_currentItemState = null;
						m_showItem = false;
	                }
	                else
	                {
	                    m_itemWindowRect.x = Area.x + Area.width;
	                    m_itemWindowRect.y = Area.y;
	
	                    m_currentItem = item.StaticData;
	                    m_currentInstance = item.SavedData;
						// This lookup may return null; ItemWindow checks for that before showing
						// Selectable.
						m_currentItemState = ItemManager.Instance.GetItemCurrentState(item.UniqueID);
						m_itemAlphaSlider = m_currentInstance.Alpha;
	                    m_showItem = true;
	                }
				}
            }
		}
		GUI.backgroundColor = c;
		GUILayout.EndScrollView();

		GUI.DragWindow();
	}

	private void ItemWindow(int windowID)
	{
		// Alpha is read live from the instance on each pass. The Hide and Show buttons below only
		// queue actions and do not change it here.
		GUILayout.Label("Alpha: " + m_currentInstance.Alpha);

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Hide"))
        {
            EventManager.Instance.Post(new QueueActionEvent(new HideItem(m_currentInstance.UniqueID), null, null, CommandType.Movement));
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Show"))
        {
            EventManager.Instance.Post(new QueueActionEvent(new ShowItem(m_currentInstance.UniqueID), null, null, CommandType.Movement));
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("UseCount: " + m_currentInstance.UseCount);

		// Shown only when a current state was found at selection time.
		if (m_currentItemState != null)
		{
			GUILayout.Label("Selectable: " + m_currentItemState.Selectable);
		}

		GUILayout.BeginVertical();
        GUILayout.Label("State: " + m_currentInstance.StateID);
        Color c = GUI.backgroundColor;
        foreach (ItemState state in m_currentItem.States)
        {
            if (m_currentInstance != null && state.ID == m_currentInstance.StateID)
            {
                GUI.backgroundColor = DebugMenu.SelectionColor;
            }
            else
            {
                GUI.backgroundColor = c;
            }
            if (GUILayout.Button(state.ID))
            {
                // Same state switching as the inventory panel: this queues a ChangeState action
                // for the selected item.
                EventManager.Instance.Post(new QueueActionEvent(new ChangeState(m_currentInstance.UniqueID, state.ID, 0.5f), null, null, CommandType.Movement));
            }
        }
        GUI.backgroundColor = c;
        GUILayout.EndVertical();

		GUI.DragWindow();
	}
}
