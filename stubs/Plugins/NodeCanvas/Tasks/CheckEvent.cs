// Stand-in of NodeCanvas's CheckEvent conditions: true in the graph update that follows the named event being sent.
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    public class CheckEvent : ConditionTask
    {
        [RequiredField]
        public BBParameter<string> eventName;
        public CheckEvent() { }

        public CheckEvent(string eventName)
        {
            this.eventName = eventName;
        }

        protected override string info => "[" + eventName + "]";
        protected override bool OnCheck() => Graph.current != null && Graph.current.GetReceivedEvent(eventName.value) != null;
    }

    public class CheckEvent<T> : ConditionTask
    {
        [RequiredField]
        public BBParameter<string> eventName;
        [BlackboardOnly]
        public BBParameter<T> saveEventValue;

        protected override bool OnCheck()
        {
            var received = Graph.current != null ? Graph.current.GetReceivedEvent(eventName.value) : null;
            if (received == null)
            {
                return false;
            }
            if (saveEventValue.useBlackboard)
            {
                saveEventValue.value = received.value is T value ? value : default(T);
            }
            return true;
        }
    }
}
