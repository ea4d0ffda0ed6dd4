namespace ZenvoNor.Core
{
    /// <summary>
    /// How an action parameter's value is held: the action orders use Object, Bool and String,
    /// the policy analysis (012) the upper-case kinds read from a policy's parameters.
    /// </summary>
    public enum ActionParameterType
    {
        Object,
        Bool,
        String,
        STRING,
        BOOLEAN,
        INTEGER,
        ATTRIBUTE,
    }

    /// <summary>
    /// One parameter of an action order: its position, the name the action reads it back by,
    /// its kind and its value.
    /// </summary>
    public class ActionParameter
    {
        public ActionParameter(int index, string name, ActionParameterType type, object value)
        {
            this.Index = index;
            this.Name = name;
            this.Type = type;
            this.Value = value;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public ActionParameterType Type { get; private set; }
        public object Value { get; private set; }
    }
}
