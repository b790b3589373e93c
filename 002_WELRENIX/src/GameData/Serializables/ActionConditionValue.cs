using System;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Base for conditions that compare a number. Bounds are tested in order equal, less,
    /// greater, and the first bound that is set and satisfied gives true, so several bounds
    /// combine as OR. With no bound set, only the existence of the value is tested.
    /// </summary>
    public abstract class ActionConditionValue : ActionCondition
    {
        public Nullable<int> ValueEqualTo = null;
        public Nullable<int> ValueLessThan = null;
        public Nullable<int> ValueGreaterThan = null;

        protected bool Compare(int value)
        {
            if (!ValueEqualTo.HasValue && !ValueLessThan.HasValue && !ValueGreaterThan.HasValue)
                return true;
            return value == ValueEqualTo || value < ValueLessThan || value > ValueGreaterThan;
        }
    }
}
