/*
 * Event naming a target, a body part and, optionally, an item for an equip. All three are public
 * fields set once by the constructor.
 */
namespace WELRENIX.GameData
{
	public class EventItemEquip : EventSystem.EventBase
	{
		public string TargetID;
		public string BodyPart;
		public string ItemName;

		/// <summary>
		/// Event for when an item is equipped on a body part of a target.
		/// </summary>
		/// <param name="id">Target ID.</param>
		/// <param name="bodyPart">Body part.</param>
		/// <param name="itemName">Item name.</param>
		public EventItemEquip (string id, string bodyPart, string itemName = "")
			: base()
		{
			TargetID = id;
			BodyPart = bodyPart;
			// ItemName is an empty string, not null, when the argument is omitted.
			ItemName = itemName;
		}
	}
}
