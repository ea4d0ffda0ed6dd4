using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>The configuration of a VM from its machine profile and the customization of its guest from a custom profile.</summary>
    public interface ISysprepVM : IOperation
    {
        Machine VM { get; }

        CustomProfile CustomProfile { get; }

        MachineProfile MachineProfile { get; }
    }
}
