namespace ZenvoNor.Provider
{
    /// <summary>
    /// Marks a provider as a maker of operations; each I...Factory interface derived from it
    /// gives one operation, or null when the provider does not offer it.
    /// </summary>
    public interface IOperationFactory
    {
    }
}
