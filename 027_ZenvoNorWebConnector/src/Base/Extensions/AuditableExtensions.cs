/*
 * Declares a static extension class with no members.
 */
namespace ZenvoNor.WebConnector.Base.AuditableExtensions
{
    public static class AuditableExtensions
    {
    }
}
