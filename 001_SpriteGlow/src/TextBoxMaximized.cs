/*
 * Maximized text box state that shows a scrollable history of recent item messages, newest first.
 * AddMessage keeps at most MaxNumMessages entries. ShowScrollingText joins them into
 * ScrollingLabel each time the state activates, so messages added while it is open appear on the
 * next activation. ScrollFader fades the scroll panel, and its completion callback empties the
 * label once it has fully faded out.
 */
using WELRENIX;
using WELRENIX.Script;
using WELRENIX.Utility;
using UnityEngine;
using System.Collections.Generic;

public class TextBoxMaximized : TextBoxState
{
    public GameObject MinButton;
    public GameObject ScrollBar;
    public UIDraggablePanel ScrollPanel;
    public UILabel ScrollingLabel;
    public PanelDisabler ScrollFader;

    public int MaxNumMessages = 10;
    public float MaximizedY = 100f;
    
    private List<string> m_messages = new List<string>();
    
    // Use this for initialization
    void Start()
    {
        // The callback is attached before the first SetActive call, and the panel starts hidden
        // with speed 0.
        ScrollFader.FadeEnded = OnFadeScrollComplete;
        ScrollFader.SetActive(false, 0);
    }

    public void OnFadeScrollComplete(IFader fader)
    {
        if (ScrollFader.Alpha == 0)
        {
            ScrollingLabel.text = string.Empty;
        }
    }
    
    public override void SetActive(float speed)
    {
        base.SetActive(speed);
        
        TweenPosition.Begin(this.gameObject, speed, new Vector3(transform.position.x, MaximizedY, transform.position.z));      
        ScrollPanel.ResetPosition();
        ScrollFader.SetActive(true, speed);
        MinButton.SetActive(true);
        ScrollBar.SetActive(true);
        ShowScrollingText();
    }

    public override void SetInactive(float speed)
    {
        base.SetInactive(speed);
        MinButton.SetActive(false);
        ScrollBar.SetActive(false);
        ScrollFader.SetActive(false, speed);
    }

    public void AddMessage(string text)
    {
        // The oldest entry sits at the end of the list. With 10 of 10 stored, the last is removed
        // and the new one goes to index 0. The while loop also trims if MaxNumMessages has been
        // lowered.
        while (m_messages.Count >= MaxNumMessages)
        {
            m_messages.RemoveAt(m_messages.Count - 1);    
        }

        m_messages.Insert(0, text);
        
        //HACK: Resetting the colliders so the Scroll bar will reset itself
        var center = ScrollingLabel.gameObject.GetComponent<BoxCollider>().center;
        ScrollingLabel.gameObject.GetComponent<BoxCollider>().center = new Vector3(center.x, center.y, 0.1f);
    }

    private void ShowScrollingText()
    {
        ScrollingLabel.text = string.Empty;

        string scrollText = string.Empty;
        int numMessages = 0;
        // Separators go only between entries, so 3 messages get 2 blank-line breaks and no
        // trailing one.
        foreach (string text in m_messages)
        {
            scrollText += text;
            ++numMessages;
            if (numMessages < m_messages.Count)
            {
                scrollText += "\n\n";
            }
        }

        ScrollingLabel.text = scrollText;
        
        //HACK: Resetting the colliders so the Scroll bar will move down instead of up
        var center = ScrollingLabel.gameObject.GetComponent<BoxCollider>().center;
        ScrollingLabel.gameObject.GetComponent<BoxCollider>().center = new Vector3(center.x, center.y, -0.02f);
    }

}
