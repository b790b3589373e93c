/*
 * Adds up total play time in the save data's PlayTime object on every frame. A new game creates
 * that object only when the save has none, and a load adopts the saved one. Either event then
 * turns UpdateTime on. Until one arrives, m_time is null and DoUpdate does nothing.
 */
using WELRENIX.EventSystem;
using WELRENIX.Save;
using UnityEngine;

namespace WELRENIX.Main
{
    public class GameTime : WelrenixBase
    {
        public bool UpdateTime
        {
            get;
            set;
        }

        #region events
        protected override void DoAwake()
        {
            EventManager.Instance.Subscribe<EventNewGameStarted>(OnNewGameStarted);
            EventManager.Instance.Subscribe<GameLoaded>(OnGameLoaded);
        }

        protected override void DoDestroy()
        {
            EventManager.Instance.Unsubscribe<EventNewGameStarted>(OnNewGameStarted);
            EventManager.Instance.Unsubscribe<GameLoaded>(OnGameLoaded);
        }

        private void OnSaveSystemInitialized(SaveSystemInitialized e)
        {

        }

        private void OnNewGameStarted(EventNewGameStarted e)
        {
            if (SaveSystem.Instance.Data.TotalPlayTime == null)
            {
                m_time = new PlayTime();
                SaveSystem.Instance.Data.TotalPlayTime = m_time;
            }


            UpdateTime = true;
        }

        private void OnGameLoaded(GameLoaded e)
        {
            m_time = SaveSystem.Instance.Data.TotalPlayTime;
            UpdateTime = true;
        }
        #endregion

        protected override void DoUpdate()
        {
            if(UpdateTime)
            {
                if(m_time != null)
                {
                    // Time.deltaTime is the number of seconds since the last frame, so setting
                    // UpdateTime to false freezes the total.
                    m_time.Update(Time.deltaTime);
                }
            }
        }

        #region Private Data
        private PlayTime m_time;
        #endregion
    }
}
