/*
 * Base for a paged text box. Messages are queued in TextData, and ProcessNextMessage splits the
 * next one into pages that fit the display's line count. AdvanceMessage fades the label out and,
 * when the fade ends, makes those pages the current message and calls WriteText, which subclasses
 * fill in. The writing and marker flags decide whether the GUI manager is told to hold "textBox"
 * open or release it. The color-tag helpers report which color tags are still open at the end of a
 * given text.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class TextWriter : MonoBehaviour
{
    public UILabel TextProcessor;
    public UILabel NormalTextLabel;
    public FadingWidget NormalTextFader;
    public UILabel TextLine;
    public TextWriterData TextData;
    public GameObject MarkerMore;
    public GameObject MarkerContinue;

    public bool WritingInProgress
    {
        get
        {
            return m_writingInProgress;
        }
        protected set
        {
            m_writingInProgress = value;
            ForceShowTextBoxAsAppropriate();
        }
    }

    public bool Idle
    {
        get
        {
            return !WritingInProgress && !NormalTextFader.Fading;
        }
    }

    public bool MoreVisible
    {
        get
        {
            return m_moreVisible;
        }
        set
        {
            // The more marker never shows while the continue marker does; asking for it then
            // stores false.
            value = value && !ClickToContinueVisible;
            MarkerMore.SetActive(value);
            m_moreVisible = value;
        }
    }

    public bool ClickToContinueVisible
    {
        get
        {
            return m_continueVisible;
        }
        set
        {
            MarkerContinue.SetActive(value);
            m_continueVisible = value;
            if (value)
                MoreVisible = false;
            ForceShowTextBoxAsAppropriate();
        }
    }

    public bool MoreTextInQueue
    {
        get
        {
            return TextData.Messages.Count > 0;
        }
    }

    public bool MoreTextInCurrentMessage
    {
        get
        {
            return TextData.CurrentMessage.Count > 0;
        }
    }

    public int RemainingMessages
    {
        get
        {
            return TextData.Messages.Count;
        }
    }

    public float FadeTime = 0.25f;
    protected bool m_flushRemainingText;
    private bool m_writingInProgress;
    private bool m_moreVisible;
    private bool m_continueVisible;
    private string[] m_splitStringSeparators = new string[]{"\n", " "};
    private string m_colorTagPattern = "\\[[0-9a-fA-F]{6}]";

    private void Start()
    {
        ClickToContinueVisible = false;
        MoreVisible = false;
    }

    public virtual void OnShow()
    {
        FadeInText();
    }

    public virtual void OnHide()
    {
        ClickToContinueVisible = false;
        MoreVisible = false;
        FadeOutText();
    }

    protected virtual void FadeInText()
    {
        // Clearing FadeEnded keeps a callback left by AdvanceMessage from writing the next message
        // when this fade ends.
        NormalTextFader.FadeEnded = null;
        NormalTextFader.FadeIn(FadeTime);
    }

    protected virtual void FadeOutText()
    {
        NormalTextFader.FadeEnded = null;
        FadeOut();
    }

    protected void FadeOut()
    {
        // An empty label starts its fade-out at zero alpha.
        if (NormalTextLabel.text == string.Empty)
            NormalTextFader.Alpha = 0.0f;
        NormalTextFader.FadeOut(FadeTime);
    }

    protected void ForceShowTextBoxAsAppropriate()
    {
        if (WritingInProgress || ClickToContinueVisible)
        {
            WELRENIX.GUI.GuiManager.Instance.Post<string>(WELRENIX.GUI.GuiMessages.ForceShowUIObjectStart, "textBox");
        }
        else
        {
            // While pages of the current message remain, the box is neither released nor given its
            // timed show.
            if (TextData.CurrentMessage.Count != 0)
                return;
            WELRENIX.GUI.GuiManager.Instance.Post<string>(WELRENIX.GUI.GuiMessages.ForceShowUIObjectFinish, "textBox");
            WELRENIX.GUI.GuiManager.Instance.Post<string, float>(WELRENIX.GUI.GuiMessages.ForceShowUIObjectTimed, "textBox", 5);
        }
    }

    public void ClearMessages()
    {
        TextData.Messages.Clear();
    }

    public void AddMessage(string message)
    {
        TextData.Messages.Add(message);
    }

    public void AdvanceMessage()
    {
        FadeOutTextAndWriteNextMessage();
    }

    private void FadeOutTextAndWriteNextMessage()
    {
        // The next message is written only from this fade's end callback, so ProcessNextMessage
        // must have filled ProcessedText before then or the new message has no pages.
        NormalTextFader.FadeEnded = new WELRENIX.Utility.ObjectFader.FaderDelegate(WriteNextMessageOnFadeComplete);
        FadeOut();
    }

    protected void WriteNextMessageOnFadeComplete(WELRENIX.Utility.IFader fader)
    {
        NewMessage();
        WriteText();
    }

    protected virtual void NewMessage()
    {
        StopAllCoroutines();
        m_flushRemainingText = false;
        TextData.LinesInBox.Clear();
        NormalTextLabel.text = string.Empty;
        TextData.CurrentMessage.Clear();
        // Pages staged by ProcessNextMessage become the current message, and the staging list is
        // emptied for the next one.
        TextData.CurrentMessage.AddRange(TextData.ProcessedText);
        TextData.ProcessedText.Clear();
    }

    protected virtual void WriteText()
    {
    }

    public virtual void WriteNextPage()
    {
    }

    public void Skip()
    {
        NormalTextFader.SkipFade();
        if (!WritingInProgress)
            return;
        // The flag is set only while writing, and NewMessage clears it again.
        m_flushRemainingText = true;
    }

    public virtual void ProcessNextMessage()
    {
        // The processor label gets the display label's line limit, so its processedText shows how
        // much of the text one page can hold.
        TextProcessor.maxLineCount = TextLine.maxLineCount;
        TextData.ProcessedText.Clear();
        string remaining = PopMessage();
        while (remaining.Length > 0)
        {
            TextProcessor.text = remaining;
            string fullText = SimplifyString(TextProcessor.text);
            var text = SimplifyString(TextProcessor.processedText);
            // Whitespace is stripped from both texts before comparing, so line breaks added by
            // wrapping don't count, and a difference means words fell past the line limit.
            if (fullText != text)
            {
                text = TextProcessor.processedText;
                int length = text.LastIndexOf(' ') + 1;
                // The page ends after the last space in the fitted text; with no space, or a space
                // only in last place, the whole fitted length is used. For fitted "the quick brown
                // fox", the space at 15 gives the 16-character page "the quick brown ".
                if (length == 0 || length > text.Length - 1)
                    length = text.Length;
                TextProcessor.text = TextProcessor.text.Substring(0, length);
                // The same length is removed from the remainder, which the next pass lays out
                // again.
                remaining = remaining.Remove(0, length);
                var page = TextProcessor.text;
                TextProcessor.text = page + ".";
                // A page that comes back unchanged with a period appended ends with a newline;
                // otherwise it stays as cut.
                if (TextProcessor.text != TextProcessor.processedText)
                    TextProcessor.text = page;
                else
                    TextProcessor.text = page + "\n";
            }
            else
            {
                remaining = string.Empty;
            }
            // When the leftover text fits, it becomes the final page whole; an empty queue adds no
            // pages at all.
            TextData.ProcessedText.Add(TextProcessor.text);
        }
        TextProcessor.text = string.Empty;
    }

    protected string PopMessage()
    {
        var message = string.Empty;
        if (MoreTextInQueue)
        {
            message = TextData.Messages[0];
            TextData.Messages.RemoveAt(0);
        }
        return message;
    }

    protected string SimplifyString(string text)
    {
        // Joins the words with no separator, so "a b\nc" becomes "abc".
        var words = text.Split(m_splitStringSeparators, System.StringSplitOptions.RemoveEmptyEntries);
        var result = string.Empty;
        for (int index = 0; index < words.Length; ++index)
            result += words[index];
        return result;
    }

    protected string GetOpenColorTags(string text)
    {
        var openColorTags = new List<string>();
        ProcessColorTags(text, ref openColorTags);
        var tags = string.Empty;
        if (openColorTags.Count > 0)
        {
            foreach (var tag in openColorTags)
                tags += tag;
        }
        return tags;
    }

    protected void ProcessColorTags(string text, ref List<string> openColorTags)
    {
        int index = text.IndexOf('[');
        if (index < 0)
            return;
        text = text.Remove(0, index);
        int closeIndex = text.IndexOf(']');
        if (closeIndex < 0)
            return;
        // The tag runs from the first '[' to the next ']', and everything up to and including it
        // is dropped before recursing.
        var tag = text.Substring(0, closeIndex + 1);
        text = text.Remove(0, closeIndex + 1);
        // "[-]" closes the newest open tag, or logs a warning when none is open; six-hex-digit
        // tags are pushed and other bracket text is ignored. For "[ff0000]a[00ff00]b[-]c" the list
        // ends as ["[ff0000]"].
        if (IsColorCloseTag(tag))
        {
            if (openColorTags.Count == 0)
                WELRENIX.Debugger.LogFormat(WELRENIX.Debugger.Severity.Warning, "Mismatched color tag detected", new object[0]);
            else
                openColorTags.RemoveAt(openColorTags.Count - 1);
        }
        else if (IsColorOpenTag(tag))
            openColorTags.Add(tag);
        // Recursion stops when no '[' or no following ']' remains.
        ProcessColorTags(text, ref openColorTags);
    }

    protected bool IsColorOpenTag(string possibleTag)
    {
        return Regex.IsMatch(possibleTag, m_colorTagPattern);
    }

    protected bool IsColorCloseTag(string possibleTag)
    {
        return possibleTag == "[-]";
    }
}
