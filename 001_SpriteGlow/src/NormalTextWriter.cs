using WELRENIX.Utility;

/// <summary>
/// The plain (non-retro) writer: each box-sized page of the message is put in the label at once and
/// faded in through NormalTextFader. The next page replaces it once the current one has faded out.
/// </summary>
public class NormalTextWriter : TextWriter
{
    protected override void WriteText()
    {
        WritingInProgress = true;
        // Colour tags left open by the page before carry on into this one.
        string page = GetOpenColorTags(NormalTextLabel.text);
        if (MoreTextInCurrentMessage)
        {
            page += TextData.CurrentMessage[0];
            TextData.CurrentMessage.RemoveAt(0);
        }
        NormalTextLabel.text = page;
        MoreVisible = MoreTextInCurrentMessage;
        WritingInProgress = false;
        FadeInText();
    }

    public override void WriteNextPage()
    {
        NormalTextFader.FadeEnded = WriteNextPageOnFadeComplete;
        FadeOut();
    }

    private void WriteNextPageOnFadeComplete(IFader fader)
    {
        WriteText();
    }
}
