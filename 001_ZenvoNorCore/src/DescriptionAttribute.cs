using System;
using System.Collections.Generic;

namespace ZenvoNor.Core
{
    /// <summary>
    /// The description of an action in one culture: what it does, its parameters (names,
    /// descriptions, usage class such as "TARGET", the kinds of target they take) and the
    /// constraints of the action as a whole (its kind of operation, such as Shutdown or Startup,
    /// or NotLocked when it runs without the action-sequence lock).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class DescriptionAttribute : Attribute
    {
        public enum Constraint
        {
            None,
            NotLocked,
            AcpiShutdown,
            Assign,
            MoveVM,
            OptimizedPlacement,
            PowerCycle,
            PowerOff,
            PowerOn,
            Reboot,
            Reconfigure,
            Release,
            Reset,
            Shutdown,
            Snapshot,
            Startup,
        }

        /// <summary>
        /// An action's description as written on its ActionOrder methods; the last argument names
        /// the action's constraints, separated by commas.
        /// </summary>
        public DescriptionAttribute(string cultureName, string description, string[] parameterNames, string[] parameterDescriptions,
            string[] parameterUsages, string[] parameterConstraints, string actionSequenceConstraints)
            : this(cultureName, description, new List<string>(parameterNames), new List<string>(parameterDescriptions),
                new List<string>(parameterUsages), new List<string>(parameterConstraints))
        {
            foreach (string name in actionSequenceConstraints.Split(','))
            {
                Constraint constraint;
                if (Enum.TryParse(name.Trim(), out constraint))
                {
                    ActionSequenceConstraintList.Add(constraint);
                }
            }
        }

        /// <summary>
        /// A part's description as the action-sequence engine gives it.
        /// </summary>
        public DescriptionAttribute(string cultureName, string description, List<string> parameterNames, List<string> parameterDescriptions,
            List<string> parameterUsages, List<string> parameterConstraints)
        {
            CultureName = cultureName;
            ActionSequenceDescription = description;
            ParameterNameList = parameterNames;
            ParameterDescriptionList = parameterDescriptions;
            ParameterUsageList = parameterUsages;
            ParameterConstraintList = parameterConstraints;
            ActionSequenceConstraintList = new List<Constraint>();
        }

        public string CultureName { get; private set; }
        public string ActionSequenceDescription { get; private set; }
        public List<string> ParameterNameList { get; private set; }
        public List<string> ParameterDescriptionList { get; private set; }
        public List<string> ParameterUsageList { get; private set; }
        public List<string> ParameterConstraintList { get; private set; }
        public List<Constraint> ActionSequenceConstraintList { get; private set; }

        public bool Contains(Constraint constraint)
        {
            return ActionSequenceConstraintList.Contains(constraint);
        }
    }
}
