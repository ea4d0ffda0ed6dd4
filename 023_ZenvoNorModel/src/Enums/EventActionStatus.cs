namespace ZenvoNor
{
    /// <summary>
    /// The states of a job's action, as EventAction.ActionStatus (an int) holds them (011, 028).
    /// </summary>
    public static class EventActionStatus
    {
        public const int Unexcuted = 0;
        public const int InProcess = 1;
        public const int Success = 2;
        public const int Completed = 3;
        public const int CompletedWithErrors = 4;
        public const int Failure = 5;
        public const int QueueError = 6;
        public const int Cancel = 7;
    }
}
