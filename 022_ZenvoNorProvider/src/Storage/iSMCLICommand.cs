using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// One iSM CLI command run on the disk array over the SSH connection: its text, the output of
    /// its last run (RawData) and the exit statuses after which it is run again.
    /// </summary>
    public abstract class iSMCLICommand
    {
        public abstract string CommandBaseString { get; }

        public abstract string CommandString { get; }

        public iSMCLISshConnection Connection { get; private set; }

        /// <summary>The output of the last successful run, prompts included.</summary>
        public string RawData { get; protected set; }

        /// <summary>Exit statuses after which the command is run again (up to CommandRetry times).</summary>
        public List<int> RetryErrorList { get; protected set; }

        public string Name
        {
            get { return GetType().Name; }
        }

        protected iSMCLICommand(iSMCLISshConnection conn)
        {
            Connection = conn;
            RetryErrorList = new List<int>();
        }

        /// <summary>Clears the last run's output before the command runs again.</summary>
        public virtual void Preprocess()
        {
            RawData = null;
        }

        /// <summary>
        /// Runs the command; an exit status in RetryErrorList is tried again after RetryInterval
        /// seconds, any other non-zero status ends in iSMCLIExitStatusException.
        /// </summary>
        public void InvokeCommand()
        {
            Preprocess();
            for (int attempt = 0; attempt < iSMCLIEnvironmentData.CommandRetry; attempt++)
            {
                string output;
                int exitStatus;
                try
                {
                    exitStatus = Connection.Execute(CommandString, out output);
                }
                catch (iSMCLIException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new iSMCLISSHClientException(this, ex);
                }
                iSMCLILog.TraceDetail(Name, string.Format("{0}: ExitStatus {1}", CommandString, exitStatus));
                if (exitStatus == 0)
                {
                    RawData = output;
                    return;
                }
                if (!RetryErrorList.Contains(exitStatus))
                {
                    throw new iSMCLIExitStatusException(this, exitStatus);
                }
                Thread.Sleep(iSMCLIEnvironmentData.RetryInterval * 1000);
            }
            throw new iSMCLIRetryoverException(this);
        }
    }
}
