using System.Collections.Generic;
using UnityEngine;
using WELRENIX.GUI;
using WELRENIX.Main;

/// <summary>
/// The NGUI panel of one inventory category: one copy of InventoryItemPrefab under Grid a stack,
/// showing the stack's first item and its quantity, ItemsPerPage of them a page.
/// </summary>
public class NguiInventoryWindow : InventoryWindow
{
	public int ItemsPerPage = 8;

	/// <summary>
	/// The item shown for each stack, at the stack's index.
	/// </summary>
	private List<WelrenixInventoryItem> m_visuals = new List<WelrenixInventoryItem>();
	private int m_page = 0;

	#region Message handlers
	protected override void AddMessageHandlers()
	{
		base.AddMessageHandlers();

		GuiManager.Instance.AddHandler(GuiMessages.PageInventoryForward, OnPageForward);
		GuiManager.Instance.AddHandler(GuiMessages.PageInventoryBackward, OnPageBackward);
	}

	protected override void RemoveMessageHandlers()
	{
		base.RemoveMessageHandlers();

		GuiManager.Instance.RemoveHandler(GuiMessages.PageInventoryForward, OnPageForward);
		GuiManager.Instance.RemoveHandler(GuiMessages.PageInventoryBackward, OnPageBackward);
	}

	/// <summary>
	/// Only the panel on screen turns its pages.
	/// </summary>
	private void OnPageForward()
	{
		if (m_state == WindowState.Showing && (m_page + 1) * ItemsPerPage < m_visuals.Count)
		{
			m_page++;
			RepositionItems();
		}
	}

	private void OnPageBackward()
	{
		if (m_state == WindowState.Showing && m_page > 0)
		{
			m_page--;
			RepositionItems();
		}
	}
	#endregion

	#region Visual hooks
	public override void DestroyInventory()
	{
		base.DestroyInventory();

		// The stacks go with their visuals, so a rebuild starts from none.
		m_itemStacks.Clear();
		m_visuals.Clear();
		m_page = 0;
	}

	protected override void AddVisualItem(int stackNum)
	{
		// A new stack is always the last one.
		if (stackNum == m_visuals.Count)
		{
			GameObject go = NGUITools.AddChild(Grid, InventoryItemPrefab);
			m_visuals.Add(go.GetComponent<WelrenixInventoryItem>());
			m_visuals[stackNum].Setup(m_itemStacks[stackNum].FirstItem);
			RepositionItems();
		}

		m_visuals[stackNum].Quantity = m_itemStacks[stackNum].Quantity;
	}

	protected override void RemoveVisualItem(int stackNum)
	{
		// The base has already dropped the stack if it became empty.
		if (m_visuals.Count > m_itemStacks.Count)
		{
			GameObject go = m_visuals[stackNum].gameObject;
			m_visuals.RemoveAt(stackNum);
			go.SetActive(false);
			Destroy(go);
			RepositionItems();
		}
		else
		{
			// The removed item may be the one the visual stood for.
			if (m_visuals[stackNum].UniqueID != m_itemStacks[stackNum].FirstItem)
				m_visuals[stackNum].Setup(m_itemStacks[stackNum].FirstItem);

			m_visuals[stackNum].Quantity = m_itemStacks[stackNum].Quantity;
		}
	}

	protected override void ChangeVisualItemState(int stackNum, string oldState, string newState)
	{
		m_visuals[stackNum].ChangeState(newState);
	}

	/// <summary>
	/// Shows only the visuals of the current page and lays them out on the grid.
	/// </summary>
	protected override void RepositionItems()
	{
		int lastPage = Mathf.Max(0, (m_visuals.Count - 1) / ItemsPerPage);
		if (m_page > lastPage)
			m_page = lastPage;

		for (int i = 0; i < m_visuals.Count; ++i)
		{
			m_visuals[i].gameObject.SetActive(i / ItemsPerPage == m_page);
		}

		Grid.GetComponent<UIGrid>().Reposition();
	}
	#endregion
}
