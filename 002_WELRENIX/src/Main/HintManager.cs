using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;

namespace WELRENIX.Main
{
    /// <summary>
    /// Implements a placeholder system because it is model-specific and most likely
    /// project specific, and we won't have time to implement a system that
    /// can handle all cases.
    /// </summary>
    public sealed class HintManager
    {
        private static HintManager m_instance = null;

        public static HintManager Instance
        {
            get
            {
                // Made on first use and not thread-safe; Unity calls it from the main thread.
                if (m_instance == null)
                {
                    m_instance = new HintManager();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// true when hint data is available.
        /// </summary>
        public bool Initialized
        {
            // Always true in practice, because m_hintData starts with an empty container and
            // Initialize ignores null.
            get { return m_hintData != null; }
        }

        private HintManager()
        {
        }

        public void Initialize(HintContainer data)
        {
            if(data == null)
            {
                // Null data is logged and the previous container is kept.
                Debugger.Log(Debugger.Severity.Error, "Hint data was invalid.");
                return;
            }

            m_hintData = data;
        }

        public string GetHint()
        {
            // Returns an empty string when no hints are available.
            string hint = "";

            List<Hint> hintList = m_hintData.GetAvailableHints();

            if (hintList.Count > 0)
            {
                // Unity's integer Range leaves out the upper bound, so the index runs from 0 to
                // Count - 1.
                int index = UnityEngine.Random.Range(0, hintList.Count);
                hint = hintList[index].HintText;
            }

            return hint;
        }

        #region Private Data

        private HintContainer m_hintData = new HintContainer();

        #endregion
    }
}
