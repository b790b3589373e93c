/*
 * Saved per-instance record that links a unique ID to a static item ID and a state ID, plus alpha,
 * use count and an optional clickable override. SanityCheck checks those links against ItemManager
 * and returns readable error strings; an empty list means no problems were found.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    [System.Serializable]
    public class ItemInstance
    {
        [XmlAttribute("unique")]
        public string UniqueID { get; set; }
        public string StaticID { get; set; }
        public string StateID { get; set; }
        public float Alpha = 1f;
        public int UseCount = 0;
        public bool? Clickable = null;
        /// <summary>
        /// Runtime-only flag; XmlIgnore keeps it out of the serialized save data.
        /// </summary>
        [XmlIgnore]
        public bool RemovedFromScene { get; set; }

        public List<string> SanityCheck()
        {
            var returnValue = new List<string>();
            var item = ItemManager.Instance.GetItem( StaticID );
            // At most one lookup error is reported: when the static item is missing, the state
            // check is skipped because there is no item to ask.
            if ( item == null )
                returnValue.Add( "ItemInstance - " + UniqueID + " - Item " + StaticID + " not found." );
            else if (item.GetState(StateID) == null)
                returnValue.Add( "ItemInstance - " + UniqueID + " - State " + StateID + " not found." );

            // Valid alpha is the inclusive range 0 to 1, so both 0 and 1 pass.
            if ( Alpha < 0 || Alpha > 1 )
                returnValue.Add( "ItemInstance - " + UniqueID + " - Alpha value not valid." );

            return returnValue;
        }
    }
}
