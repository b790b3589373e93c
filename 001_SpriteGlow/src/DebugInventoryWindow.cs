/*
 * Debug menu panel that lists the inventory objects the game controller reports, lets the user add
 * an item by ID, and opens a second window for a clicked item. ShowWindow runs inside the panel
 * drawn by DebugMenuWindow.Show, and this component's own OnGUI draws ItemWindow on each GUI pass
 * while m_showItem is set. The two windows share the selection fields: ShowWindow fills them on a
 * click, ItemWindow reads them to list states, and ClearCurrentItem or Hide closes the second
 * window. Inventory and state changes are posted as queued action events instead of being applied
 * here.
 */
using System.Linq;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using UnityEngine;

public class DebugInventoryWindow : DebugMenuWindow
{
	
	/// <summary>
	/// When true, OnGUI reads m_currentInstance.UniqueID for the window title, so ShowWindow sets
	/// this flag together with m_currentInstance.
	/// </summary>
	private bool m_showItem;
	private Vector2 m_scrollPosition;
	private Item m_currentItem;
	private ItemInstance m_currentInstance;
    /// <summary>
    /// Only the width takes effect as given, because x and y are overwritten on each selection. A
    /// height of 0 lets GUILayout grow the window to fit its content.
    /// </summary>
    private Rect m_itemWindowRect = new Rect(200.0f, 100.0f, 100.0f, 0.0f);
    /// <summary>
    /// IMGUI TextField returns the edited text on each pass, so it has to be stored here for typing
    /// to persist between frames.
    /// </summary>
    private string m_addInvID = string.Empty;

	public override string Name
	{
		get
		{
			return "Inventory";
		}
	}

	public void OnGUI()
	{
		if (m_showItem)
		{
			// Window ID 1 keeps this window apart from the panel, which DebugMenuWindow.Show draws
			// as window 0.
			m_itemWindowRect = GUILayout.Window(1, m_itemWindowRect, ItemWindow, m_currentInstance.UniqueID);
		}
	}

	public override bool IsAvailable()
	{
		return SceneManager.Instance.CurrentScene != null;
	}

	public override void Hide()
	{
		// Only hides the item window; the selection fields are kept, so the list still highlights
		// the last clicked item.
		m_showItem = false;
	}

	public override void ShowWindow(int windowID)
	{
        GUILayout.BeginVertical();
        m_addInvID = GUILayout.TextField(m_addInvID);
        if (GUILayout.Button("Add"))
        {
            // The typed ID must resolve to instance data in ItemManager. An empty or unknown ID
            // posts nothing.
            ItemInstance addInst = ItemManager.Instance.GetInstanceData(m_addInvID);
            if (addInst != null)
            {
                EventManager.Instance.Post(new QueueActionEvent(new AddInventoryItem(m_addInvID, "default"), null, null, CommandType.Movement));
            }
        }
        GUILayout.EndVertical();
        GUILayout.Space(25.0f);
        // Rebuilt from the game controller on every GUI pass, so the list reflects the inventory
        // objects as they are now.
        WelrenixInventoryItem[] invItems = GameController.Instance.GetObjects<WelrenixInventoryItem>().ToArray();
		m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(400.0f), GUILayout.MinWidth(150.0f));
		// The original tint is saved so that each button can be reset after a highlighted one, and
		// so it can be restored after the loop.
		Color c = GUI.backgroundColor;
		foreach (WelrenixInventoryItem item in invItems)
		{
			if (m_currentInstance != null && item.UniqueID == m_currentInstance.UniqueID)
			{
				GUI.backgroundColor = DebugMenu.SelectionColor;
			}
			else
			{
				GUI.backgroundColor = c;
			}
			if (GUILayout.Button(item.UniqueID))
			{
                // Clicking the selected item a second time deselects it and closes its window, and
                // clicking another item moves the selection.
                if (m_currentInstance != null && item.UniqueID == m_currentInstance.UniqueID)
                {
                    ClearCurrentItem();
                }
                else
                {
                    // Docks the item window at the panel's right edge. For example, an Area at x
                    // 100 and width 100 puts it at x 200, level with the panel top.
                    m_itemWindowRect.x = Area.x + Area.width;
                    m_itemWindowRect.y = Area.y;

                    m_currentItem = item.StaticData;
                    m_currentInstance = item.SavedData;
                    m_showItem = true;
                }
			}
		}
		GUI.backgroundColor = c;
		GUILayout.EndScrollView();

		GUI.DragWindow();
	}

	private void ItemWindow(int windowID)
	{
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
                // Each state button queues a ChangeState action for this item. The highlighted
                // button marks the instance's current StateID.
                EventManager.Instance.Post(new QueueActionEvent(new ChangeState(m_currentInstance.UniqueID, state.ID, 0.5f), null, null, CommandType.Movement));
            }
        }
        GUI.backgroundColor = c;
        GUILayout.EndVertical();

        GUILayout.Space(25.0f);

        if (GUILayout.Button("Remove from Inventory"))
        {
            EventManager.Instance.Post(new QueueActionEvent(new RemoveInventoryItem(m_currentInstance.UniqueID), null, null, CommandType.Movement));
            // The selection is cleared in the same pass as the post, so the item window closes at
            // once.
            ClearCurrentItem();
        }

		GUI.DragWindow();
	}

    /// <summary>
    /// All three fields are reset together, so OnGUI stops drawing the item window and the list
    /// drops its highlight.
    /// </summary>
    private void ClearCurrentItem()
    {
        m_currentItem = null;
        m_currentInstance = null;
        m_showItem = false;
    }
}
