using System.Xml.Serialization;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Compares the turns left on a running turn counter; a counter that is not running gives
    /// false, so with no bound set this tests whether the counter runs.
    /// </summary>
    public class ActionConditionTurnCounter : ActionConditionValue
    {
        [XmlElement("ID")]
        public string CounterID = "";

        public override bool Evaluate(InteractionData interactionData)
        {
            TurnCounter counter = TurnManager.Instance.GetTurnCounter(CounterID);
            return counter != null && Compare(counter.Count);
        }
    }
}
