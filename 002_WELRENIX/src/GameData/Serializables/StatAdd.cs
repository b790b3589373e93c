/*
 * Adds a signed integer to a named statistic through StatManager when executed.
 */
using System;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    public class StatAdd : Action
    {
        public string Name;
        public int Value;

        public override void Execute( InteractionData interactionData )
        {
            StatManager.Instance.AddStatValue( Name, Value );
        }
    }
}
