using System.Collections.Generic;

using UnityEngine;

using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Windows.Menus;
using WELRENIX.Main;

namespace WELRENIX.GUI
{
  /// <summary>
  /// Lists the achievements from the data file, placing every unlocked one ahead of the locked
  /// ones.
  /// </summary>
  public class AchievementsWindow : FadingWindow
  {

    #region Properties

    /// <summary>
    /// The name of the file holding the achievement data
    /// </summary>
    public string AchivementsFileName;

    /// <summary>
    /// The prefab that will be instantiated for each slot
    /// </summary>
    public GameObject AchievementPrefab = null;

    /// <summary>
    /// The container that contains the achievement data
    /// </summary>
    protected AchievementDataContainer m_achievementsContainer;

    /// <summary>
    /// A list of all currently unlocked achievements
    /// </summary>
    protected List<GlobalState> m_activeAchievements;

    #endregion

    #region Base Overrides
    protected override void AddMessageHandlers()
    {
      base.AddMessageHandlers();
    }

    /// <summary>
    /// Remove message handlers to the gui manager
    /// </summary>
    protected override void RemoveMessageHandlers()
    {
      base.RemoveMessageHandlers();
    }

    /// <summary>
    /// Awake called regardless if active or not
    /// </summary>
    protected override void DoAwake()
    {
      base.DoAwake();

      // The file name is taken from AchivementsFileName and loaded as XML from the Data folder.
      m_achievementsContainer = GameDataLoader.LoadData<AchievementDataContainer>("Data", "", AchivementsFileName, ".xml");

      // This may be null, and the loops below then treat every achievement as locked.
      m_activeAchievements = StatManager.Instance.GetAwardedAchievements();

      bool active;
      GlobalState data;

      //first add the active achievements
      foreach (AchievementData chievo in m_achievementsContainer.Achievements)
      {
        // Reset each pass so that a missing or non-"true" entry counts as locked.
        active = false;

        if (m_activeAchievements != null)
        {
          data = m_activeAchievements.Find(c => c.ID == chievo.ID);

          // Only the exact string "true" unlocks; "True" or "1" stays locked.
          if (data != null)
            active = data.Value == "true";
        }

        if (active)
          AddAchievement(chievo, true);
      }

      //next the inactive achievements
      foreach (AchievementData chievo in m_achievementsContainer.Achievements)
      {
        active = false;

        if (m_activeAchievements != null)
        {
          data = m_activeAchievements.Find(c => c.ID == chievo.ID);

          if (data != null)
            active = data.Value == "true";
        }

        if (!active)
          AddAchievement(chievo, false);
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Derived windows build the visible slot here; the base does nothing.
    /// </summary>
    protected virtual void AddAchievement(AchievementData data, bool active)
    {

    }

    protected virtual void RemoveSlot(AchievementSlot slot)
    {
    }

    #endregion
  }
}
