/*
 * Adds a debug-menu page that lists every WelrenixAnimation object reported by GameController as a
 * button. Clicking one selects it and opens a second draggable window beside the page, listing
 * that object's function names. Each name button queues a PlayAnimation action for the selected
 * object. ShowWindow draws the list, OnGUI draws the second window only while m_showAnimations is
 * set, and Hide clears both the flag and the selection. The list uses the selection for
 * highlighting, and the second window uses it for its title and contents.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;
using WELRENIX.Animation;
using WELRENIX.Input;
using WELRENIX.EventSystem;
using System.Collections.Generic;
using System.Collections;

public class DebugAnimationsWindow : DebugMenuWindow
{
    /// <summary>
    /// Set only in the same click that assigns m_currentObject, so OnGUI never draws the second
    /// window without a selection.
    /// </summary>
    private bool m_showAnimations = false;
    private WelrenixAnimation m_currentObject;
    /// <summary>
    /// Each selection overwrites x and y; a height of 0 lets GUILayout grow the window to fit its
    /// buttons.
    /// </summary>
    private Rect m_animationsWindowRect = new Rect(200, 100f, 100f, 0f);
    private Vector2 m_scrollPosition = Vector2.zero;
    /// <summary>
    /// Kept separate from m_scrollPosition so scrolling one list leaves the other in place; it also
    /// persists across selections.
    /// </summary>
    private Vector2 m_scrollPosition2 = Vector2.zero;

    public override string Name { get { return "Animations"; } }

    public void OnGUI()
    {
        if (m_showAnimations)
        {
            // The returned rect is stored back so a drag survives into the next frame.
            m_animationsWindowRect = GUILayout.Window(1, m_animationsWindowRect, AnimationsWindow, m_currentObject.ObjectID);
        }
    }

    public override void Hide()
    {
        m_showAnimations = false;
        m_currentObject = null;
    }

    public override void ShowWindow(int windowID)
    {
        // GUI.backgroundColor is global, so the original tint is saved and restored after the loop
        // to keep the tint off later controls.
        Color bgColor = GUI.backgroundColor;
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, new GUILayoutOption[] { GUILayout.Height(400), GUILayout.MinWidth(150) });
        {
            var objects = GameController.Instance.GetObjects<WelrenixAnimation>();
            foreach (var animationObject in objects)
            {
                Color newColor = bgColor;
                // Reference comparison; the selected object's button is tinted with
                // DebugMenu.SelectionColor.
                if (m_currentObject == animationObject)
                {
                    newColor = DebugMenu.SelectionColor;
                }

                GUI.backgroundColor = newColor;
                if (GUILayout.Button(animationObject.ObjectID))
                {
                    // Places the second window flush against the right edge of this page's Area,
                    // top-aligned with it.
                    m_animationsWindowRect.x = Area.x + Area.width;
                    m_animationsWindowRect.y = Area.y;

                    m_currentObject = animationObject;
                    m_showAnimations = true;
                }
            }

        }
        GUI.backgroundColor = bgColor;
        GUILayout.EndScrollView();
        GUI.DragWindow();
    }

    private void AnimationsWindow(int windowID)
    {
        IList<string> animations = m_currentObject.FunctionNames;

        m_scrollPosition2 = GUILayout.BeginScrollView(m_scrollPosition2, new GUILayoutOption[] { GUILayout.Height(400), GUILayout.MinWidth(150) });
        {
            foreach (string animationName in animations)
            {
                if (GUILayout.Button(animationName))
                {
                    // The animation is not started directly; a QueueActionEvent carrying a
                    // PlayAnimation addressed by ObjectID is posted to EventManager.
                    EventManager.Instance.Post(new QueueActionEvent(new PlayAnimation(m_currentObject.ObjectID, animationName, true)));
                }
            }

        }
        GUILayout.EndScrollView();
        GUI.DragWindow();
    }
   }
