/*
 * Coordinates a set of InventoryWindow panels, one per category, and switches between them.
 * ActiveInventory names the current panel, and the inherited m_state records whether the inventory
 * as a whole is showing or hidden. Requests arrive as GuiManager messages, EventManager events,
 * arrow keys and per-window hotkeys, and they funnel into ToggleInventory, ChangeInventory,
 * ShowInventory or HideInventory. Item messages go to the window whose InventoryCategory matches
 * the item's Category. Showing and hiding also play optional sounds, fade the background, add or
 * pop an Escape handler, and post ShowInventory or HideInventory for other GUI code.
 */
using System;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Sound;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX;
using WELRENIX.Utility;

namespace WELRENIX.GUI
{
    public class InventoryControllerWindow : GuiWindow
    {
        /// <summary>
        /// Each window's InventoryCategory is the key for every lookup below. Lookups use Find, so
        /// if two windows share a category only the first is reached.
        /// </summary>
        public List<InventoryWindow> InventoryWindows = new List<InventoryWindow>();

        /// <summary>
        /// Category of the panel last shown. It stays set while hidden, so toggling "active"
        /// reopens the same panel.
        /// </summary>
        public string ActiveInventory = "default";

        public float BgFadeDurration = 0.25f;
        public ObjectFader BgContainer = null;

        public string ShowInventorySFX = string.Empty;
        public string CloseInventorySFX = string.Empty;

        protected override void DoStart()
        {
            base.DoStart();

            // The background starts fully transparent, so the first ShowInventory fades it in from
            // zero.
            if (BgContainer != null)
                BgContainer.Alpha = 0f;
        }

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();

            GuiManager.Instance.AddHandler(GuiMessages.ForceCloseInventory, OnForceCloseInventory);
            GuiManager.Instance.AddHandler(GuiMessages.ClearInventory, OnClearInventory);
            GuiManager.Instance.AddHandler(GuiMessages.RebuildInventory, OnRebuildInventory);
            GuiManager.Instance.AddHandler(GuiMessages.AddDefaultInventoryItems, OnAddDefaultInventoryItems);
            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.InventoryItemAdded, OnInventoryItemAdded);
            // Items added at startup and during play take the same path. Whether the added sound
            // plays is decided later in InventoryWindow.AddItem.
            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.InventoryInitialItemAdded, OnInventoryItemAdded);
            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.InventoryItemRemove, OnInventoryItemRemoved);
            GuiManager.Instance.AddHandler<string>(GuiMessages.ChangeInventory, OnChangeInventory);
            GuiManager.Instance.AddHandler<string>(GuiMessages.ToggleInventory, OnToggleInventory);

            EventManager.Instance.Subscribe<EventObjectStateChanged>(OnObjectStateChanged);
            EventManager.Instance.Subscribe<SceneChangeStartedEvent>(OnSceneChangeStarted);
            
            // Arrow keys become page messages for whichever window listens. They stay registered
            // for as long as the handlers are, not only while the inventory is shown.
            KeyboardInputHandler keyboardInputHandler = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();
            keyboardInputHandler.RegisterKeyHandler(KeyCode.LeftArrow, OnLeftArrowPressed, false);
            keyboardInputHandler.RegisterKeyHandler(KeyCode.RightArrow, OnRightArrowPressed, false);

            //register hotkeys
            foreach(InventoryWindow invWindow in InventoryWindows)
            {
                // Windows without a hotkey id get no binding. Every bound id shares OnKeyPressed,
                // which maps the action back to its window.
                if(!string.IsNullOrEmpty(invWindow.HotkeyID))
                {
                    KeyConfig.Instance.AddHandler(invWindow.HotkeyID, OnKeyPressed); 
                }
            }

            // Called last, after every handler above is registered.
            InventoryManager.Instance.Init();
        }

        private void OnKeyPressed(string action, KeyCode key)
        {
            //look through the inventory windows to find the one that has this handler and toggle it
            InventoryWindow window = InventoryWindows.Find(i=> i.HotkeyID == action);

            // An action no window claims is ignored. Posting ToggleInventory, rather than calling
            // ToggleInventory directly, routes the request through OnToggleInventory, which
            // subclasses can override.
            if(window != null)
            {
                GuiManager.Instance.Post(GuiMessages.ToggleInventory, window.InventoryCategory);
            }
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();

            GuiManager.Instance.RemoveHandler(GuiMessages.ForceCloseInventory, OnForceCloseInventory);
            GuiManager.Instance.RemoveHandler(GuiMessages.ClearInventory, OnClearInventory);
            GuiManager.Instance.RemoveHandler(GuiMessages.RebuildInventory, OnRebuildInventory);
            GuiManager.Instance.RemoveHandler(GuiMessages.AddDefaultInventoryItems, OnAddDefaultInventoryItems);
            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.InventoryItemAdded, OnInventoryItemAdded);
            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.InventoryInitialItemAdded, OnInventoryItemAdded);
            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.InventoryItemRemove, OnInventoryItemRemoved);
            GuiManager.Instance.RemoveHandler<string>(GuiMessages.ChangeInventory, OnChangeInventory);
            GuiManager.Instance.RemoveHandler<string>(GuiMessages.ToggleInventory, OnToggleInventory);

            //because we are registering on scene load and only calling register once, we have to check if it is not just null
            if(EventManager.Instance != null)
            {
                EventManager.Instance.Unsubscribe<EventObjectStateChanged>(OnObjectStateChanged);
                EventManager.Instance.Unsubscribe<SceneChangeStartedEvent>(OnSceneChangeStarted);
            }
            
            KeyboardInputHandler keyboardInputHandler = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();

            // The keyboard handler can be absent at teardown, in which case unregistering the
            // arrows is skipped.
            if(keyboardInputHandler != null)
            {
                keyboardInputHandler.UnregisterKeyHandler(OnLeftArrowPressed);
                keyboardInputHandler.UnregisterKeyHandler(OnRightArrowPressed);
            }

            if (KeyConfig.Instance != null)
            { 
                //unregister hotkeys
                foreach (InventoryWindow invWindow in InventoryWindows)
                {
                    if (!string.IsNullOrEmpty(invWindow.HotkeyID))
                    {
                        // Removal is by hotkey id alone, mirroring the registration loop in
                        // AddMessageHandlers.
                        KeyConfig.Instance.RemoveHandler(invWindow.HotkeyID);
                    }
                }
            }
        }

        private void OnAddDefaultInventoryItems()
        {
            foreach (InventoryWindow window in InventoryWindows)
            {
                // Clears only the visual children of each window. The item stacks are left for the
                // windows to rebuild.
                window.DestroyInventory();
            }

            // Unity's Destroy takes effect at the end of the frame. Adding in a coroutine after a
            // fixed update keeps the new visuals from being created alongside objects still
            // pending destruction.
            StartCoroutine(AddInitialItems());
        }

        private IEnumerator AddInitialItems()
        {
            yield return new WaitForFixedUpdate();

            foreach (InventoryWindow window in InventoryWindows)
            {
                // Each window asks InventoryManager to add its own InitialItemIds under its own
                // category.
                window.AddInitialItems();
            }
        }

        private void OnRebuildInventory()
        {
            foreach (InventoryWindow window in InventoryWindows)
            {
                window.DestroyInventory();
            }

            // Same destroy-then-wait pattern. RebuildInventory then repopulates each window's
            // stacks from InventoryManager.
            StartCoroutine(Rebuild());
        }

        private IEnumerator Rebuild()
        {
            yield return new WaitForFixedUpdate();

            foreach (InventoryWindow window in InventoryWindows)
            {
                window.RebuildInventory();
            }
        }

        private void OnClearInventory()
        {
            // Unlike the rebuild path, nothing is re-added and each window's stack list is left as
            // it is.
            foreach (InventoryWindow window in InventoryWindows)
            {
                window.DestroyInventory();
            }
        }

        private void OnInventoryItemRemoved(WELRENIX.GameData.Serializables.InventoryItem item)
        {
            // Expects a window for item.Category. That window then finds the stack to remove from
            // by static id and current state.
            InventoryWindows.Find(x => x.InventoryCategory == item.Category).RemoveItem(item);
        }

        private void OnInventoryItemAdded(WELRENIX.GameData.Serializables.InventoryItem item)
        {
            // Passes only the UniqueID; the window looks the item up again in InventoryManager
            // before stacking it.
            InventoryWindows.Find(x => x.InventoryCategory == item.Category).AddItem(item.UniqueID);
        }

        private void OnChangeInventory(string category)
        {
            // Re-selecting the already active category does nothing, so its selection sound does
            // not replay.
            if(ActiveInventory != category)
            {
                ChangeInventory(category);
            }
        }

        protected virtual void OnToggleInventory(string category)
        {            
            // "active" is a reserved name for whatever ActiveInventory holds. For example, with
            // ActiveInventory "maps", posting "active" behaves like posting "maps", so one generic
            // key opens or closes the last panel.
            if (category == "active")
            {
                ToggleInventory(ActiveInventory);
            }
            else
            {
                ToggleInventory(category);
            }
        }

        private void OnForceCloseInventory()
        {
            HideInventory();
        }

        private void OnSceneChangeStarted(SceneChangeStartedEvent e)
        {
            HideInventory();
        }

        protected void ToggleInventory(string category)
        {
            // Three outcomes. When hidden, it opens the requested category. When showing the same
            // category, it closes the inventory. When showing another category, it switches panels
            // without closing, so the background and Escape handler stay in place.
            if (m_state == WindowState.Hidden)
            {
                ShowInventory(category);
            }
            else
            {
                if (ActiveInventory == category)
                {
                    HideInventory();
                }
                else
                {
                    ChangeInventory(category);
                }
            }
        }

        protected void ChangeInventory(string category)
        {
            // When already showing, only the panels are swapped. Otherwise it falls back to
            // ShowInventory, which also fades the background and registers Escape.
            if (m_state == WindowState.Showing)
            {
                //Hide current, show next.
                InventoryWindows.Find(x => x.InventoryCategory == ActiveInventory).Hide();

                // The old window is hidden before ActiveInventory changes, because the lookup just
                // above uses the previous value.
                ActiveInventory = category;
                InventoryWindow window = InventoryWindows.Find(x => x.InventoryCategory == ActiveInventory);

                if(!string.IsNullOrEmpty(window.SelectionSFX))
                    PlaySFX(window.SelectionSFX);

                window.Show();
            }
            else
            {
                //instant
                ShowInventory(category);
            }
        }

        protected virtual void ShowInventory(string category)
        {
            // The guard keeps repeated show requests from replaying the sound or adding a second
            // Escape handler.
            if (m_state != WindowState.Showing)
            {
                if (!string.IsNullOrEmpty(ShowInventorySFX))
                    PlaySFX(ShowInventorySFX);

                m_state = WindowState.Showing;

                // ActiveInventory is set before the Find so the lookup reaches the requested
                // window.
                ActiveInventory = category;
                InventoryWindows.Find(x=> x.InventoryCategory == ActiveInventory).Show();

                if (BgContainer != null)
                    BgContainer.FadeIn(BgFadeDurration);

                //handle closing with esc. --> we use the id to ensure the last thing to open is the first to close
                InputManager.Instance.GetInputHandler<Input.Keyboard.EscHandler>().AddEscHandler("inventory", OnEscPressed);

                GuiManager.Instance.Post(GuiMessages.ShowInventory);
            }
        }

        protected virtual void HideInventory()
        {
            // Mirrors the ShowInventory guard: hiding while hidden does nothing, so forced closes,
            // scene changes and Escape can all call this.
            if (m_state != WindowState.Hidden)
            {
                if (!string.IsNullOrEmpty(CloseInventorySFX))
                    PlaySFX(CloseInventorySFX);

                m_state = WindowState.Hidden;
                InventoryWindows.Find(x => x.InventoryCategory == ActiveInventory).Hide();
                
                if (BgContainer != null)
                    BgContainer.FadeOut(BgFadeDurration);

                // Uses the same "inventory" id that ShowInventory registered, pairing each show
                // with one pop.
                InputManager.Instance.GetInputHandler<Input.Keyboard.EscHandler>().PopIfLastId("inventory");
                GuiManager.Instance.Post(GuiMessages.HideInventory);
            }
        }

        private void OnObjectStateChanged(EventObjectStateChanged e)
        {
            // Only objects known to InventoryManager are handled. Any other object's state change
            // yields null and is ignored.
            InventoryItem _item = InventoryManager.Instance.GetInventoryItem(e.ObjectID);

            if (_item != null)
                InventoryWindows.Find(x => x.InventoryCategory == _item.Category).ChangeItemState(_item, e.OldState, e.NewState);
        }

        private void OnEscPressed(string id)
        {
            // Acts only on its own id.
            if (id == "inventory")
            {
                HideInventory();
            }
        }

        private void OnRightArrowPressed(KeyCode keyPressed)
        {
            GuiManager.Instance.Post(GuiMessages.PageInventoryForward);
        }

        private void OnLeftArrowPressed(KeyCode keyPressed)
        {
            GuiManager.Instance.Post(GuiMessages.PageInventoryBackward);
        }

        private void PlaySFX(string sfx)
        {
            // Two cases. A clip that is already loaded is fetched and played. Otherwise it is
            // loaded here and played only if isLoaded is true right after LoadClip returns, so a
            // clip that is not yet ready stays silent this time.
            if(!string.IsNullOrEmpty(sfx))
            {
                bool isAlreadyLoaded = SoundManager.Instance.isClipAlreadyLoaded(sfx);
                ISoundClip soundClip = null;

                if(isAlreadyLoaded)
                {
                    soundClip = SoundManager.Instance.GetLoadedClip(sfx);
                    soundClip.PlayOneShot();
                }
                else
                {
                    soundClip = SoundManager.Instance.LoadClip(sfx);

                    if (soundClip != null && soundClip.isLoaded)
                    {
                        soundClip.PlayOneShot();
                    }
                }
            }
        }
    }
}
