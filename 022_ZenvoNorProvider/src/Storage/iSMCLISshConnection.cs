using System;
using System.Text.RegularExpressions;
using System.Threading;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// The SSH session to a disk array's iSM CLI (SSH.NET): a shell on a terminal, with the
    /// account, port, code page and terminal that iSMCLISettings.xml names for the host. A command
    /// runs as one line that then prints its exit status; its output is read up to the next prompt.
    /// The session opens on the first command, trying SessionRetry times.
    /// </summary>
    public class iSMCLISshConnection : IDisposable
    {
        /// <summary>The host's prompt (the pattern's {0} is the account name).</summary>
        public readonly Regex promptReg;

        private readonly Regex exitStatusReg;
        private SshClient client;
        private ShellStream shell;

        public string Hostname { get; private set; }

        public iSMCLISshConnection(string hostname)
        {
            Hostname = hostname;
            promptReg = new Regex(string.Format(iSMCLIEnvironmentData.GetPromptRegex(hostname), Regex.Escape(iSMCLIEnvironmentData.GetUsername(hostname))));
            exitStatusReg = new Regex(iSMCLIEnvironmentData.GetExitStatusRegex(hostname));
        }

        private void Open()
        {
            var info = new PasswordConnectionInfo(Hostname, iSMCLIEnvironmentData.GetConnectionPort(Hostname),
                iSMCLIEnvironmentData.GetUsername(Hostname), iSMCLIEnvironmentData.GetPassword(Hostname));
            info.Encoding = iSMCLIEnvironmentData.GetEncoding(Hostname);
            info.Timeout = TimeSpan.FromSeconds(iSMCLIEnvironmentData.CommandTimeout);
            for (int attempt = 1; ; attempt++)
            {
                client = new SshClient(info);
                try
                {
                    client.Connect();
                    break;
                }
                catch (Exception ex)
                {
                    client.Dispose();
                    client = null;
                    iSMCLILog.TraceError(Hostname, string.Format("SSH session {0}/{1} failed", attempt, iSMCLIEnvironmentData.SessionRetry), ex);
                    if (attempt >= iSMCLIEnvironmentData.SessionRetry)
                    {
                        throw;
                    }
                    Thread.Sleep(iSMCLIEnvironmentData.RetryInterval * 1000);
                }
            }
            shell = client.CreateShellStream(iSMCLIEnvironmentData.TerminalNameDefault,
                (uint)iSMCLIEnvironmentData.GetColumns(Hostname), (uint)iSMCLIEnvironmentData.GetRows(Hostname),
                (uint)iSMCLIEnvironmentData.GetWidth(Hostname), (uint)iSMCLIEnvironmentData.GetHeight(Hostname),
                iSMCLIEnvironmentData.GetBufferSize(Hostname));
            ReadToPrompt();
        }

        private string ReadToPrompt()
        {
            string output = shell.Expect(promptReg, TimeSpan.FromSeconds(iSMCLIEnvironmentData.CommandTimeout));
            if (output == null)
            {
                throw new TimeoutException(string.Format("No prompt from {0} within {1} seconds.", Hostname, iSMCLIEnvironmentData.CommandTimeout));
            }
            return output;
        }

        /// <summary>Runs one command line; returns its exit status, its output (prompt included) in output.</summary>
        public int Execute(string command, out string output)
        {
            if (shell == null)
            {
                Open();
            }
            shell.WriteLine(command + "; echo \"ExitStatus : $?\"");
            output = ReadToPrompt();
            Match exitStatus = exitStatusReg.Match(output);
            if (!exitStatus.Success)
            {
                throw new iSMCLIException(string.Format("No exit status in the output of {0}.", command));
            }
            return int.Parse(exitStatus.Groups[1].Value);
        }

        public void Dispose()
        {
            if (shell != null)
            {
                shell.Dispose();
                shell = null;
            }
            if (client != null)
            {
                if (client.IsConnected)
                {
                    client.Disconnect();
                }
                client.Dispose();
                client = null;
            }
        }
    }
}
