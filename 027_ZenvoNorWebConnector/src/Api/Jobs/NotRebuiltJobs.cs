using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    // The jobs whose classes the first commit holds without their ExecuteJob: the request is
    // answered 501 Not Implemented.
    partial class CreateTemplate { protected override string ExecuteJob() { throw NotRebuilt.Job(this); } }
    partial class DeleteTemplate { protected override string ExecuteJob() { throw NotRebuilt.Job(this); } }

    internal static class NotRebuilt
    {
        public static HttpNotImplementedException Job(object operation)
        {
            return new HttpNotImplementedException(string.Format("Not implemented: {0}", operation.GetType().Name));
        }
    }
}
