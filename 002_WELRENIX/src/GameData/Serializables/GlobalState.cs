/*
 * Holds one id/value pair, with the id written as an XML attribute, plus an empty constructor for
 * serializers and a copy constructor.
 */
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
	[System.Serializable]
	public class GlobalState
	{
        [XmlAttribute("id")]
        public string ID { get; set; }
		public string Value { get; set; }
		
		public GlobalState()
		{
			
		}
		
		public GlobalState(string id, string value)
		{
			ID = id;
			Value = value;
		}
		
		public GlobalState(GlobalState globalState)
		{
			ID = globalState.ID;
			Value = globalState.Value;
		}
	}
}
