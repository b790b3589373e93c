/*
 * Base for debug menu panels: the menu calls Show, which draws ShowWindow as IMGUI window 0 at
 * Area. Subclasses supply Name and may override the title, availability, Hide and the dev-only
 * flag.
 */
using WELRENIX.GameData.Serializables;
using UnityEngine;

public abstract class DebugMenuWindow : MonoBehaviour
{
	public abstract string Name
	{
		get;
	}

	public Rect Area = new Rect(100.0f, 100.0f, 100.0f, 0.0f);

	public virtual string Title
	{
		get
		{
			return Name;
		}
	}

	public virtual bool DevBuildOnly
	{
		get
		{
			return true;
		}
	}

	public void Show()
	{
		Area = GUILayout.Window(0, Area, ShowWindow, Title);
	}

	public virtual void Hide()
	{
	}

	public virtual bool IsAvailable()
	{
		return true;
	}

	public virtual void ShowWindow(int windowID)
	{
	}
}
