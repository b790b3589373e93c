/*
 * Types item text into the box one character at a time in a coroutine and keeps a quill sprite
 * just behind the last written letter. WriteNextPage starts WriteTextWithQuill only when no page
 * is being written. That coroutine moves up to maxLineCount lines from TextData.CurrentMessage
 * into TextData.LinesInBox, and BumpTextLine drops the top line first whenever the box is full.
 * WriteTextLine types each line, copying color tags whole and pausing m_letterDelay per character,
 * and dumps the rest of the line at once when m_flushRemainingText is set. At the end of a page
 * the quill either pulses through QuillFader as a cue for more text, or fades out.
 */
using System.Collections;
using UnityEngine;
using WELRENIX;
using WELRENIX.Input;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using WELRENIX.Script;
using WELRENIX.Utility;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Dialog;
using WELRENIX.Save;
using WELRENIX.GUI.Windows.Menus;
using WELRENIX.Collections;
using WELRENIX.EventSystem;
using Ventrilo;
using Standard;
using WELRENIX.GUI.Windows.States;

public class RetroTextWriter : TextWriter
{
    /// <summary>
    /// Quill is moved to the end of TextLine after every character, and QuillFader controls whether
    /// it is visible and pulsing.
    /// </summary>
    public UISprite Quill = null;
    public FadingWidget QuillFader = null;
    
    private TweenPosition m_quillTweener = null;
    /// <summary>
    /// Lines written so far on the current page. WriteTextWithQuill resets it to 0, and FadeInText
    /// adds it to the pending line count.
    /// </summary>
    private int m_currentLine = 0;
    /// <summary>
    /// Seconds between characters, also used as the length of each quill tween so the quill arrives
    /// before the next letter is written.
    /// </summary>
    private float m_letterDelay = 0.02f;

    // Event Handlers =========================================================
    protected override void FadeInText()
    {
        base.FadeInText();
        // MoreVisible is true when the pending lines plus the lines already written on this page
        // overflow the box, e.g. maxLineCount 3, 2 written and 2 pending gives 4 > 3.
        MoreVisible = TextData.CurrentMessage.Count + m_currentLine > NormalTextLabel.maxLineCount;

        // While typing, the quill only needs to be visible. When idle with text still waiting, it
        // is placed after the last letter and pulses.
        if (WritingInProgress)
        {
            ShowQuill();
        }
        else if (MoreTextInQueue || MoreTextInCurrentMessage)
        {
            MoveQuillToNextLetter(false, true);
            PulseQuill(QuillFader);
        }
    }

    protected override void FadeOutText()
    {
        base.FadeOutText();
        HideQuill();
    }

    // Implementation =========================================================
    protected override void NewMessage()
    {
        base.NewMessage();
        // Clears any fade-completion callback and makes the label fully opaque, so the new message
        // starts visible.
        NormalTextFader.FadeEnded = null;
        NormalTextFader.Alpha = 1f;
    }

    public override void WriteNextPage()
    {        
        // Ignored while a page is being typed, so two coroutines never append to the same labels
        // at once.
        if (!WritingInProgress)
        {                        
            WriteText();
        }        
    }

    protected override void WriteText()
    {
        StartCoroutine(WriteTextWithQuill());
    }

    private IEnumerator WriteTextWithQuill()
    {
        // Set before the first yield, so a WriteNextPage call during the end-of-frame wait cannot
        // start a second page.
        WritingInProgress = true;
        MoreVisible = TextData.CurrentMessage.Count > NormalTextLabel.maxLineCount;
        yield return new WaitForEndOfFrame();
        ShowQuill();
        m_currentLine = 0;

        // Stops after a full page or when the message runs out. If the box already holds
        // maxLineCount lines, the top one is bumped before each new line, e.g. 3 of 3 shown
        // scrolls up by one line.
        while (m_currentLine < NormalTextLabel.maxLineCount &&
                    TextData.CurrentMessage.Count > 0)
        {
            if (TextData.LinesInBox.Count >= NormalTextLabel.maxLineCount)
            {
                BumpTextLine();
            }
            m_currentLine++;
            yield return StartCoroutine(WriteTextLine());
        }

        // Both branches park the quill after the last letter without a tween; they differ only in
        // whether it then pulses or fades out.
        if ( MoreTextInQueue || MoreTextInCurrentMessage)
        {
            MoveQuillToNextLetter(false, true);
            PulseQuill(QuillFader);
        }
        else
        {
            MoveQuillToNextLetter(false, true);
            HideQuill();
        }

        // Cleared so that the next page types letter by letter again.
        m_flushRemainingText = false;
        WritingInProgress = false;
    }

    /// <summary>
    /// Scrolls the box by one line. It removes the top line and prepends whatever GetOpenColorTags
    /// returns for that line onto the line that becomes first, so a color begun above carries on.
    /// The label is then rebuilt from the remaining lines.
    /// </summary>
    private void BumpTextLine()
    {
        // With an empty box there is nothing to remove.
        if (TextData.LinesInBox.Count <= 0)
        {
            return;
        }
        string colorTag = GetOpenColorTags(TextData.LinesInBox[0]);
        TextData.LinesInBox.RemoveAt(0);
        // With a single line in the box, the new first line is the next one still to be written.
        if (TextData.LinesInBox.Count > 0)
        {
            TextData.LinesInBox[0] = TextData.LinesInBox[0].Insert(0, colorTag);
        }
        else
        {
            TextData.CurrentMessage[0] = TextData.CurrentMessage[0].Insert(0, colorTag);
        }
        
        // The label is rebuilt by concatenating LinesInBox, so it reflects the removed line and
        // the prepended tag.
        NormalTextLabel.text = string.Empty;
        foreach (string line in TextData.LinesInBox)
        {
            NormalTextLabel.text += line;
        }
    }

    /// <summary>
    /// Moves the first pending line from CurrentMessage into LinesInBox before typing it, so
    /// LinesInBox already counts it when the quill height is computed. It then appends the line to
    /// NormalTextLabel (the whole box) and to TextLine (only this line, which is measured for the
    /// quill). The caller's loop guarantees CurrentMessage is not empty.
    /// </summary>
    private IEnumerator WriteTextLine()
    {
        // TextLine is cleared so its printed width measures only the line now being written.
        TextLine.text = string.Empty;
        string remainingLine = TextData.CurrentMessage[0];
        TextData.CurrentMessage.RemoveAt(0);
        TextData.LinesInBox.Add(remainingLine);

        if (m_flushRemainingText)
        {
            // just pour the remaining text in all at once.
            NormalTextLabel.text += remainingLine;
            TextLine.text += remainingLine;
        }
        else
        {
            // quillWiggle alternates the quill between two heights on each letter.
            bool quillWiggle  = false;
            bool skippedSpace = false;
            MoveQuillToNextLetter(quillWiggle, false);

            while (remainingLine.Length > 0)
            {
                string nextCharacter = remainingLine.Substring(0, 1);
                // A "[" may start a tag. Tags are written whole and with no delay, and several
                // tags in a row are handled by the inner loop.
                bool lookForTag = ( nextCharacter == "[" );

                while (lookForTag)
                {
                    lookForTag = false;
                    int endBracket = remainingLine.IndexOf(']');

                    // endBracket must come after position 0. For "[x]ab", endBracket is 2, the tag
                    // is "[x]" and "ab" remains. A bracket that is not a color tag leaves
                    // lookForTag false, so the "[" is typed like any other character.
                    if (endBracket > 0)
                    {
                        string tag = remainingLine.Substring(0, endBracket + 1);
                        if (IsColorOpenTag(tag) || IsColorCloseTag(tag))
                        {
                            NormalTextLabel.text += tag;
                            TextLine.text += tag;
                            remainingLine = remainingLine.Remove(0, endBracket + 1);

                            // test to see if the whole string was one tag (or close to it)
                            if (remainingLine.Length == 0)
                            {
                                // out of the loop to write the next line
                                break;
                            }
                            else
                            {
                                nextCharacter = remainingLine.Substring(0, 1);
                            }
                            lookForTag = ( nextCharacter == "[" );
                        }
                    }                    
                }
                // Checked again because the break above only leaves the inner tag loop.
                if (remainingLine.Length == 0)
                {
                    // get out of the foor ever!
                    break;
                }

                NormalTextLabel.text += nextCharacter;
                TextLine.text += nextCharacter;
                remainingLine = remainingLine.Substring(1);
                // A space lowers the quill and suppresses the next toggle, so the letter after it
                // is low too. "ab c" places the quill low, high, low, low, and toggling then
                // resumes.
                if (nextCharacter == " ")
                {
                    quillWiggle  = false;
                    skippedSpace = true; // quill doesn't wiggle vertically if preceded by a space
                }

                MoveQuillToNextLetter(quillWiggle, true);
                if (skippedSpace)
                {
                    skippedSpace = false;
                }
                else
                {
                    quillWiggle = !quillWiggle;
                }
                // The flag is checked after each pause, so a skip requested during the wait writes
                // out the rest of this line immediately.
                yield return new WaitForSeconds(m_letterDelay);
                if (m_flushRemainingText)
                {
                    NormalTextLabel.text += remainingLine;
                    TextLine.text += remainingLine;
                    remainingLine = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// x is the scaled printed width of TextLine plus its offset, which is just past the last
    /// character. y steps down one scaled line per line in the box (at least 1) from the label's
    /// position, then rises by 0.375 or 0.125 of a line. With scale y 20, label y 0 and 2 lines, y
    /// is -32.5 when wiggling and -37.5 otherwise.
    /// </summary>
    private void MoveQuillToNextLetter(bool wiggle, bool tween)
    {
        Vector2 lineSize = TextLine.font.CalculatePrintedSize(TextLine.processedText, 
                                                              TextLine.supportEncoding, 
                                                              TextLine.symbolStyle);
        Vector3 quillPos = new Vector3(Quill.transform.localPosition.x, Quill.transform.localPosition.y, Quill.transform.localPosition.z);
        quillPos.x = (lineSize.x * TextLine.transform.localScale.x) + TextLine.transform.localPosition.x;
        if (wiggle)
        {
            quillPos.y = (Mathf.Max(TextData.LinesInBox.Count, 1) * -NormalTextLabel.transform.localScale.y) + NormalTextLabel.transform.localPosition.y + (NormalTextLabel.transform.localScale.y * 0.375f);
        }
        else
        {
            quillPos.y = (Mathf.Max(TextData.LinesInBox.Count, 1) * -NormalTextLabel.transform.localScale.y) + NormalTextLabel.transform.localPosition.y + (NormalTextLabel.transform.localScale.y * 0.125f);
        }

        if (m_quillTweener != null)
        {
            GameObject.DestroyImmediate(m_quillTweener);
        }

        if (tween)
        {
            // The tween lasts one letter delay, so the quill glides into place before the next
            // character appears.
            TweenPosition.Begin(Quill.gameObject, m_letterDelay, quillPos);
        }
        else
        {
            Quill.transform.localPosition = quillPos;
        }
    }
    
    /// <summary>
    /// Places the quill at 95% of the label's line width, one line below the last line the box can
    /// hold. With maxLineCount 3, scale y 20 and label y 0, y = -80 + 2.5 = -77.5.
    /// </summary>
    private void MoveQuillToRestingPlace(bool tween)
    {
        Vector3 quillPos = new Vector3(Quill.transform.localPosition.x, Quill.transform.localPosition.y, Quill.transform.localPosition.z);
        quillPos.x = (NormalTextLabel.transform.localPosition.x + (NormalTextLabel.lineWidth * .95f));
        quillPos.y = ((NormalTextLabel.maxLineCount + 1) * -NormalTextLabel.transform.localScale.y) + NormalTextLabel.transform.localPosition.y + (NormalTextLabel.transform.localScale.y * 0.125f);

        if (m_quillTweener != null)
        {
            GameObject.DestroyImmediate(m_quillTweener);
        }

        if (tween)
        {
            TweenPosition.Begin(Quill.gameObject, 0.5f, quillPos);
        }
        else
        {
            Quill.transform.localPosition = quillPos;
        }
    }

    /// <summary>
    /// Registers itself as QuillFader's completion callback, so each finished 0.75 s fade starts
    /// the opposite fade. The pulse continues until HideQuill or ShowQuill clears the callback.
    /// </summary>
    private void PulseQuill(IFader fader)
    {
        QuillFader.FadeEnded = PulseQuill;
        if (QuillFader.Alpha == 0)
        {
            QuillFader.FadeIn(0.75f);
        }
        else
        {
            QuillFader.FadeOut(0.75f);
        }
    }

    /// <summary>
    /// Clearing FadeEnded first stops the pulse loop, so the fade-out is the last fade. It is
    /// public so that TextBoxNormalized can put the quill away when a transition starts.
    /// </summary>
    public void HideQuill()
    {
        QuillFader.FadeEnded = null;
        QuillFader.FadeOut(FadeTime);
    }

    private void ShowQuill()
    {
        QuillFader.FadeEnded = null;
        QuillFader.FadeIn(FadeTime);
    }
}
