using System;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// Called when an operation suspended on a watcher goes on: whether the wait was cancelled, and
    /// the error the watcher ended with.
    /// </summary>
    public delegate void OperationResumeCallback(bool canceled, Exception exception);
}
