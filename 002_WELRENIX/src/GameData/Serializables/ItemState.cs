/*
 * ItemState.cs
 * GameData and GameData Container defintitions for Items
 */

using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
	/// <summary>
	/// A state of an item: an object state plus an inventory image file name, left empty unless the
	/// data sets it.
	/// </summary>
	public class ItemState : ObjectState
	{
		//<InventoryImage>rock_seeingEye_UUP.png</InventoryImage>
		public string InventoryImage = "";
    }
		
	/// <summary>
	/// XML root of the item instances, one ItemInstance element for each.
	/// </summary>
	[XmlRoot]
    public class ItemInstanceContainer : IContainer
    {
        [XmlElement("ItemInstance")]
        public List<ItemInstance> ItemInstances = new List<ItemInstance>();
    }
}
