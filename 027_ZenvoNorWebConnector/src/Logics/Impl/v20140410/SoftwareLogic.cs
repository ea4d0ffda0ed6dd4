/*
 * Declares a v20140410 software logic that adds no members to LogicBase and ILogic.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    internal class SoftwareLogic : LogicBase, ILogic
    {
    }
}
