namespace ZenvoNor.Report
{
    /// <summary>
    /// An event that carries what an investigation found: its values for the action's EventInformation
    /// parameter, and their texts for the log.
    /// </summary>
    public interface IInvestigateParameter
    {
        object[] GetExtendedParameters();

        string[] GetParameters();
    }
}
