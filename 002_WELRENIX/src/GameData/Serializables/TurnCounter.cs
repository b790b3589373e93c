using System;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Turn counters are used for temporary effects and wait times.
    /// </summary>
    [Serializable]
    public class TurnCounter
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the current count.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Gets or sets the count value we started at.
        /// </summary>
        public int StartCount { get; set; }

        /// <summary>
        /// Gets or sets whether this turn counter repeats or not.
        /// </summary>
        public bool Repeating { get; set; }

        /// <summary>
        /// Gets or sets the caller ID.
        /// </summary>
        public string CallerID { get; set; }

        /// <summary>
        /// Gets or sets whether the counter is linked with the use count or not.  If it is linked to a use count, the count for the item it is linked to
        /// overrides the Count value we store
        /// </summary>
        public bool LinkedToUseCount { get; set; }

        /// <summary>
        /// Gets or sets the update function ID.
        /// </summary>
        public string UpdateFunctionID { get; set; }
        /// <summary>
        /// Gets or sets the expiration function ID.
        /// </summary>
        public string ExpireFunctionID { get; set; }

        /// <summary>
        /// Derived from Count with no setter, so it is left out of XML. Count can go negative when
        /// more turns are removed than remain.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Expired
        {
            get
            {
                return Count <= 0;
            }
        }

        /// <summary>
        /// Whether this counter is new or not.  This is set to true when it is created and is set to false when the turn is removed for the first time.
        /// </summary>
        public bool New { get; set; }

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public TurnCounter()
        {
        }

        public TurnCounter(string id, int count, bool repeat, string callerID, bool linkToUseCount, string updateFunction, string expireFunction)
        {
            ID = id;
            StartCount = count;
            // Reset runs before LinkedToUseCount is assigned, so construction sets only Count and
            // never writes the item's use count.
            Reset();
            Repeating = repeat;
            CallerID = callerID;
            LinkedToUseCount = linkToUseCount;
            UpdateFunctionID = updateFunction;
            ExpireFunctionID = expireFunction;
            New = true;
        }

        public void RemoveTurns(int numTurns)
        {
            // The linked item's UseCount takes precedence over the stored Count. The stored Count
            // is used when the item is not found.
            int currCount = Count;

            // Check to see if we need to remove it
            if (LinkedToUseCount)
            {
                ItemInstance item = Main.ItemManager.Instance.GetInstanceData(CallerID);
                if (item != null)
                {
                    currCount = item.UseCount;
                }
            }

            // For example, with UseCount 3 and numTurns 1, both Count and UseCount become 2.
            SetCount(currCount - numTurns);
        }

        public void Reset()
        {
            SetCount(StartCount);
        }

        private void SetCount(int count)
        {
            Count = count;
            // Keeps the stored Count and the linked item's UseCount equal after every change.
            if (LinkedToUseCount)
            {
                ItemInstance item = Main.ItemManager.Instance.GetInstanceData(CallerID);
                if (item != null)
                {
                    // Update the count here instead of the standard count, because the use count is what the caller uses
                    item.UseCount = count;
                }
            }
        }
    }
}
