using System;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// A Navisphere CLI call that failed: ErrId is its exit code and Output (also the message) its
    /// output, or ErrId 0 and no Output, with the reason, when the CLI could not be run at all.
    /// </summary>
    public class CliErrorException : Exception
    {
        private int errId;

        public int ErrId
        {
            get { return this.errId; }
        }

        private string output;

        public string Output
        {
            get { return this.output; }
        }

        public CliErrorException(string msg)
            : base(msg)
        {
        }

        public CliErrorException(int errId, string output)
            : base(output)
        {
            this.errId = errId;
            this.output = output;
        }
    }
}
