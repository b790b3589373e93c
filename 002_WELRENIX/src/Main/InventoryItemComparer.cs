using System;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;

namespace WELRENIX.Main
{
    public class InventoryItemComparer : IComparer<String>
    {
        public int Compare(String item1ID, String item2ID)
        {
            ItemInstance item1 = ItemManager.Instance.GetInstanceData(item1ID);
            ItemInstance item2 = ItemManager.Instance.GetInstanceData(item2ID);

            // Items with higher UseCount sort first: a count of 5 against 2 gives -1.
            int returnValue = item2.UseCount.CompareTo(item1.UseCount);

            // Equal counts are ordered by ID, so items with the same use count are never treated as
            // duplicates, for example by a sorted collection keyed on ID; only the same ID gives 0.
            if (returnValue == 0)
                returnValue = string.CompareOrdinal(item1ID, item2ID);

            return returnValue;
        }
    }
}
