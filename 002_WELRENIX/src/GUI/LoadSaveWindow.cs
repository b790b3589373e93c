/*
 * Shows the player's save files as selectable slots and either loads the chosen one or writes the
 * current game into it. DoAwake reads every save from SaveManager into m_saves, subscribes to
 * deletion events and builds the slots; SwitchMode flips between the load and save panels and
 * swaps the special slots. The slot hooks AddSaveSlot, RemoveSaveSlot and RepositionSlots are left
 * empty here for a subclass to fill. A slot reports a click through OnSaveSlotSelected, the one
 * place that enables the accept button; OnAcceptClick then confirms where needed and runs LoadGame
 * or SaveGame.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WELRENIX.GUI.Objects;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.EventSystem;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.GameData.Serializables;
using WELRENIX.Utility;

using Action=WELRENIX.GameData.Serializables.Action;

namespace WELRENIX.GUI
{
  public class LoadSaveWindow : DialogBase
  {
    #region DisplayMode
    /// <summary>
    /// load and save show the tab for the other mode so the player can switch; loadOnly and
    /// saveOnly hide that tab.
    /// </summary>
    public enum DisplayMode
    {
      load = 0,
      save = 1,
      loadOnly = 2,
      saveOnly = 3,
    }
    #endregion

    #region Members

    public GameObject LoadObject = null;                // the object representing the load list menu. Child of this object
    public GameObject SaveObject = null;                // the object representing the save list menu. Child of this object
    public GameObject SaveSlotPrefab = null;            // the prefab used for the save slots
    public WelrenixButton SaveTabButton = null;              // the button that switches us to save mode
    public GameObject SaveTabBg = null;                 // the background portrait behind the save button
    public WelrenixButton LoadTabButton = null;              // the button that switches us to load mode
    public GameObject LoadTabBg = null;                 // the background portrait behind the load button
    public WelrenixButton AcceptButton = null;               // the button used to activate the save or load fn
    protected DisplayMode m_currentMode = DisplayMode.load;    // the mode we're in
    protected SaveSlot m_selectedSlot = null;           // the selected save slot
    protected SaveSlot m_newSlot = null;                // the special 'new' save slot
    protected SaveSlot m_autoSlot = null;               // the autosave slot
    protected SaveSlot m_quickSlot = null;              // the quicksave slot
    List<GameSave> m_saves = new List<GameSave>();                   // a list containing all the available saves

    protected List<SaveSlot> m_saveSlots = new List<SaveSlot>();  // tracking all the save slots that we instantiate
    #endregion

    #region Base Overrides
    protected override void DoAwake()
    {
      base.DoAwake();
      AcceptButton.OnClickHandler = OnAcceptClick;
      AcceptButton.Mode = WelrenixButton.ButtonMode.Disabled;
      SaveTabButton.OnClickHandler = OnSaveTabClicked;
      LoadTabButton.OnClickHandler = OnLoadTabClicked;

      //add all the available saves
      m_saves.AddRange(SaveManager.Instance.GetSaveFiles(true));
      // Deletion events are handled from Awake until DoDestroy, which unsubscribes.
      EventManager.Instance.Subscribe<DeleteSaveFile>(OnDeleteSaveFile);

      //first set our special ones up based on mode
      SetSpecialSlots(m_currentMode == DisplayMode.save || m_currentMode == DisplayMode.saveOnly);

      //then update the rest
      PopulateSlotList(m_currentMode == DisplayMode.save || m_currentMode == DisplayMode.saveOnly);
      RepositionSlots();
    }

    protected override void DoDestroy()
    {
      base.DoDestroy();
      EventManager.Instance.Unsubscribe<DeleteSaveFile>(OnDeleteSaveFile);
    }

    protected override void HideComplete()
    {
      base.HideComplete();

      //cleanup
      foreach (GameSave save in m_saves)
      {
        // Every save is cleaned up and the window destroys itself, so a hidden window is never
        // shown again.
        save.Cleanup();
      }

      m_saves.Clear();
      Destroy(gameObject);
    }

    protected virtual SaveSlot AddSaveSlot(GameSave info, string prefix, bool allowDeletion, int slotNum = -1)
    {
      return null;
    }

    protected virtual void RemoveSaveSlot(SaveSlot slot)
    {

    }

    #endregion

    #region Methods
    public override void Show()
    {
      base.Show();
      StartShow();
    }

    public void ShowInMode(DisplayMode mode)
    {
      // Switching before Show lets the window appear already in the requested layout.
      SwitchMode(mode);
      Show();
    }

    public void SwitchMode(LoadSaveWindow.DisplayMode mode)
    {
      // Any selection from the previous mode is unchecked and cleared, and accept stays disabled
      // until OnSaveSlotSelected picks a slot again.
      AcceptButton.Mode = WelrenixButton.ButtonMode.Disabled;


      if (m_selectedSlot != null)
      {
        m_selectedSlot.CheckBox.IsChecked = false;
        m_selectedSlot = null;
      }

      m_currentMode = mode;
      switch (mode)
      {
        case DisplayMode.load:
          SaveObject.SetActive(false);
          LoadObject.SetActive(true);

          SaveTabButton.gameObject.SetActive(true);
          SaveTabBg.SetActive(true);

          AcceptButton.Text = "LOAD";
          break;
        case DisplayMode.save:
          LoadObject.SetActive(false);
          SaveObject.SetActive(true);

          LoadTabButton.gameObject.SetActive(true);
          LoadTabBg.SetActive(true);

          AcceptButton.Text = "SAVE";
          break;
        case DisplayMode.loadOnly:
          LoadObject.SetActive(true);
          SaveObject.SetActive(false);

          SaveTabButton.gameObject.SetActive(false);
          SaveTabBg.SetActive(false);

          AcceptButton.Text = "LOAD";
          break;
        case DisplayMode.saveOnly:
          SaveObject.SetActive(true);
          LoadObject.SetActive(false);

          LoadTabButton.gameObject.SetActive(false);
          LoadTabBg.SetActive(false);

          AcceptButton.Text = "SAVE";
          break;
      }

      // Special slots are swapped after the panels change: save mode gets the 'new' slot, load
      // mode the autosave and quicksave.
      SetSpecialSlots(mode == DisplayMode.save || mode == DisplayMode.saveOnly);
      RepositionSlots();
    }

    protected void PopulateSlotList(bool save)
    {
      // Regular saves are listed newest first by LastModified and all allow deletion; the two
      // reserved IDs are left to SetSpecialSlots, which puts them at fixed positions.
      foreach (GameSave s in m_saves.OrderByDescending(s => s.Info.LastModified))
      {
        //these are special, do not add them in the regular queue
        if (s.ID == "Autosave" || s.ID == "Quicksave")
          continue;

        AddSaveSlot(s, string.Empty, true);

      }
    }

    /// <summary>
    /// Add or remove the special slots
    /// </summary>
    protected void SetSpecialSlots(bool save)
    {
      if (save)
      {
        // The 'new' slot carries no GameSave, which is how OnAcceptClick and SaveGame tell it
        // apart from an existing save; it is created only once, at position 0.
        if (m_newSlot == null)
          m_newSlot = AddSaveSlot(null, string.Empty, false, 0);

        RemoveSaveSlot(m_autoSlot);
        RemoveSaveSlot(m_quickSlot);
      }
      else
      {

        RemoveSaveSlot(m_newSlot);

        // In load mode the autosave takes position 0 and the quicksave position 1, each only if a
        // save with that reserved ID exists in m_saves.
        if (m_autoSlot == null)
        {
          GameSave autoSave = m_saves.Find(s=>s.ID == "Autosave");

          if (autoSave != null)
          {
            m_autoSlot = AddSaveSlot(autoSave, "Autosave", false, 0);
          }
        }

        if (m_quickSlot == null)
        {
          GameSave quickSave = m_saves.Find(s=>s.ID == "Quicksave");

          //Quicksave needs to be after the autosave
          if (quickSave != null)
          {
            m_quickSlot = AddSaveSlot(quickSave, "QuickSave", false, 1);
          }
        }
      }
    }

    protected void ClearSlotList()
    {
      while (m_saveSlots.Count > 0)
      {
        // Each pass removes the last tracked slot; the loop relies on RemoveSaveSlot taking that
        // slot out of m_saveSlots.
        RemoveSaveSlot(m_saveSlots[m_saveSlots.Count - 1]);
      }

      RepositionSlots();
    }

    protected virtual void RepositionSlots()
    {

    }

    public void OnSaveSlotSelected(SaveSlot slot)
    {
      m_selectedSlot = slot;
      AcceptButton.Mode = WelrenixButton.ButtonMode.Enabled;
    }

    protected void OnAcceptClick()
    {
      // Loading warns about unsaved progress; saving warns only when the selected slot already
      // holds a save, since the 'new' slot has null SaveInfo.
      if (m_currentMode == DisplayMode.load || m_currentMode == DisplayMode.loadOnly)
      {
        if (SaveSystem.Instance.IsSaveDirty)
        {
          DialogController.Instance.ShowMessageDialog("LOAD GAME", "Your game has not been saved and will be lost. Do you wish to continue?",
            "okcancel", null, LoadGame);
        }
        else
        {
          LoadGame();
        }
      }
      else
      {
        if (m_selectedSlot.SaveInfo != null)
        {
          DialogController.Instance.ShowMessageDialog("SAVE GAME", "You are saving over an existing game. Do you wish to continue?",
            "okcancel", null, SaveGame);
        }
        else
        {
          SaveGame();
        }
      }
    }

    protected void LoadGame()
    {
      AcceptButton.Mode = WelrenixButton.ButtonMode.Disabled;
      // Accept is disabled first against a repeat click, and GameUnloading is posted immediately
      // rather than queued so its listeners run before SaveSystem replaces the game data.
      EventManager.Instance.PostImmediately(new GameUnloading());

      SaveSystem.Instance.Load(m_selectedSlot.SaveInfo);
      // The scene to reload is read from the data just loaded, and the load is queued as an
      // action.
      EventManager.Instance.Post(new QueueActionEvent(new LoadScene(SaveSystem.Instance.Data.CurrentSceneID, "", UILoadOption.Reload, false, true), null, null, CommandType.None));

      this.Hide();
    }

    private int GetNextSaveID()
    {
      // Example: IDs "Save Slot 3", "Save Slot 7" and "Autosave" become "3", "7" and "Autosave";
      // TryParse yields 3, 7 and 0 for the one it cannot parse, the maximum is 7, so 8 is
      // returned. With no numbered saves the result is 1.
      IEnumerable<string> ids = m_saves.Select(s => s.ID.Replace("Save Slot ", string.Empty));

      int number = 0;
      int temp;

      foreach (var id in ids)
      {
        temp = 0;

        int.TryParse(id, out temp);
        if (temp > number)
        {
          number = temp;
        }
      }

      return ++number;
    }

    protected void SaveGame()
    {
      AcceptButton.Mode = WelrenixButton.ButtonMode.Disabled;

      GameSave gameSave = new GameSave();

      // Overwriting keeps the slot's ID and Player so the same save is replaced; the 'new' slot
      // gets the number after the highest existing one and the "Default" player.
      if (m_selectedSlot.SaveInfo != null)
      {
        gameSave.ID = m_selectedSlot.SaveInfo.ID;
        gameSave.Player = m_selectedSlot.SaveInfo.Player;
      }
      else
      {
        gameSave.ID = string.Format("Save Slot {0}", GetNextSaveID());
        gameSave.Player = "Default";
      }

      gameSave.Location = SceneManager.Instance.CurrentScene.Name;
      gameSave.Difficulty = SaveSystem.Instance.Data.Difficulty;
      gameSave.TotalPlayTime = SaveSystem.Instance.Data.TotalPlayTime;
      gameSave.Turns = SaveSystem.Instance.Data.NumTurns;
      gameSave.Info = new FileData();
      gameSave.Info.FileName = gameSave.ToString();
      gameSave.Info.Extension = ".welrenix";
      gameSave.Info.Directory = SaveManager.Instance.SavePath;

      List<Camera> cameras = Camera.allCameras.ToList();
      // The thumbnail is taken from the camera named "SceneCamera" at 1920x1080 RGB24, scaled by
      // 0.15 (288x162 for that size) and saved under the save's ID before the save itself is
      // written.
      Snapshot shot = new Snapshot(cameras.Find(c => c.name == "SceneCamera"));

      shot.Take(1920, 1080, TextureFormat.RGB24);
      shot.Scale(0.15f);
      shot.Save(gameSave.ID);
      shot.Cleanup();

      SaveSystem.Instance.Save(gameSave);

      // The window stays open until OnSaveComplete, passed as this message dialog's callback,
      // hides it.
      DialogController.Instance.ShowMicroMessageDialog("SAVED", "Your game was saved.", "ok", null, OnSaveComplete, "OK", "OK", true, true, false);
    }

    private void OnSaveComplete()
    {
      this.Hide();
    }

    protected void OnLoadTabClicked()
    {
      SwitchMode(DisplayMode.load);
    }

    protected void OnSaveTabClicked()
    {
      SwitchMode(DisplayMode.save);
    }

    private void OnDeleteSaveFile(DeleteSaveFile theEvent)
    {
      // The file is deleted first; the slot is then found by the same GameSave reference before
      // that save leaves m_saves.
      SaveManager.Instance.DeleteSave(theEvent.info);

      SaveSlot slot = m_saveSlots.Find(c => c.SaveInfo == theEvent.info);
      m_saves.Remove(theEvent.info);
      // A deleted selection can no longer be loaded or saved over.
      if (slot == m_selectedSlot)
      {
        m_selectedSlot = null;
        AcceptButton.Mode = WelrenixButton.ButtonMode.Disabled;
      }
      RemoveSaveSlot(slot);
      RepositionSlots();
      DialogController.Instance.ShowSmallMessageDialog("DELETED", "Your saved game has been deleted.", "ok", null, null, "", "", true, true, false);
    }
    #endregion
  }
}
