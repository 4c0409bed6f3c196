using NodeCanvas.Framework;

namespace Extensions
{
    // Blackboard writes that tolerate a missing blackboard or variable.
    public static class BlackboardHelper
    {
        public static bool SetValue<T>(IBlackboard blackboard, string name, T value)
        {
            var variable = blackboard != null ? blackboard.GetVariable(name) : null;
            if (variable == null) return false;
            variable.value = value;
            return true;
        }
    }
}
