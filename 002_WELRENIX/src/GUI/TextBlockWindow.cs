using System.Collections.Generic;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Objects;

namespace WELRENIX.GUI 
{
  /// <summary>
  /// Shows one page at a time from an XML page file, with one label per text block.
  /// </summary>
  public class TextBlockWindow : FadingWindow
  {
    /// <summary>
    /// The index of the page currently shown
    /// </summary>
    int m_currentIndex = 0;

    /// <summary>
    /// The container for the pages we will load
    /// </summary>
    PageContainer m_pages = null;

    /// <summary>
    /// The list of Labels that will show the page text
    /// </summary>
    public List<WelrenixLabel> TextBlocks = null;

    /// <summary>
    /// The page data to load
    /// </summary>
    public string FileName = "";

    /// <summary>
    /// The label that shows the current page
    /// </summary>
    public WelrenixLabel PageCounterLabel = null;

    /// <summary>
    /// Button to click to go to next page
    /// </summary>
    public WelrenixButton NextPageButton = null;

    /// <summary>
    /// button to click to go to the previous page
    /// </summary>
    public WelrenixButton PreviousPageButton = null;

    /// <summary>
    /// indicates wether the button wraps around at the end or not
    /// </summary>
    public bool AllowPageRollover = false;

    protected override void DoAwake()
    {
      base.DoAwake();

      m_pages = GameDataLoader.LoadData<PageContainer>("Data", "", FileName, ".xml");
      PreviousPageButton.OnClickHandler = OnPreviousClick;
      NextPageButton.OnClickHandler = OnNextClick;
      
      // Requires at least one loaded page, because page 0 is read at once.
      SetPage(0);
    }

    private void OnNextClick()
    {
      SetPage(m_currentIndex + 1);
    }

    private void OnPreviousClick()
    {
      SetPage(m_currentIndex - 1);
    }

    /// <summary>
    /// Validates the page number and then assigns it.
    /// </summary>
    /// <param name="index">The page to show</param>
    public void SetPage(int index)
    {

      // With rollover, -1 wraps to the last page and Count to 0; for example, 3 pages make -1
      // become 2. Without it the index is used unchecked, so the buttons must block going out of
      // range.
      if (AllowPageRollover)
      {
        if (index < 0)
          index = m_pages.Pages.Count - 1;

        if (index > (m_pages.Pages.Count - 1))
          index = 0;

      }

      m_currentIndex = index;

      int blockIndex = 0;

      foreach (WelrenixLabel label in TextBlocks)
      {
        // Each page must hold at least as many text entries as there are labels in TextBlocks.
        label.Text = m_pages.Pages[index].Text[blockIndex];
        blockIndex++;
      }

      // Rollover mode never disables either button, since both ends wrap.
      if (!AllowPageRollover)
      {
        if (index == 0)
          PreviousPageButton.Mode = WelrenixButton.ButtonMode.Disabled;
        else
          PreviousPageButton.Mode = WelrenixButton.ButtonMode.Enabled;

        if (index == m_pages.Pages.Count - 1)
          NextPageButton.Mode = WelrenixButton.ButtonMode.Disabled;
        else
          NextPageButton.Mode = WelrenixButton.ButtonMode.Enabled;
      }

      // Shown one-based; index 0 of 5 pages reads "1/5".
      PageCounterLabel.Text = (index + 1) + "/" + m_pages.Pages.Count;
    }
  }
}
