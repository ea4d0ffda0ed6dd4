using System;

namespace WebConsole.Serialize
{
    /// <summary>
    /// Marks a property that JsonSerializer writes; a type with marked properties is written with
    /// those alone.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class SerializeAttribute : Attribute
    {
        private readonly bool serialize;

        public SerializeAttribute(bool serialize)
        {
            this.serialize = serialize;
        }

        public bool Serialize
        {
            get { return serialize; }
        }
    }
}
