/*
 * An event that carries a key number, an item name and an item state ID, set once in the
 * constructor and read-only afterward.
 */
using WELRENIX.EventSystem;
using UnityEngine;

namespace WELRENIX.Input.QuickSelect.Events
{
    public class NewQuickSelect : EventBase
    {
        public int Key { get; private set; }
        public string ItemName { get; private set; }
        public string ItemStateID { get; private set; }

        public NewQuickSelect(int key, string name, string state)
        {
            Key = key;
            ItemName = name;
            ItemStateID = state;
        }
    }
}
