using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>The investigation of a machine: whether its manager, its OS and its disks answer.</summary>
    public interface IInvestigateMachine : IOperation
    {
        Machine Machine { get; }

        InvestigateResult Result { get; }
    }
}
