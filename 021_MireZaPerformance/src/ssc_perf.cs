/*
 * Runs the command-line tool. Main starts the log and requires the user to be in the Windows
 * Administrators role. It then parses the arguments into a Parameters object, lets CommandFactory
 * pick a command and calls its Do. Parameters turns the raw arguments into a command type, a
 * subcommand type and a table from lower-cased option key to its list of values, and falls back to
 * Help when the first two arguments are missing or not recognised. MessageDeclarer is the shared
 * console writer for user messages. ParameterException text reaches the user as it is; any other
 * exception is logged with its stack trace and replaced by a generic message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Reflection;

namespace MireZa.Performance
{
    /// <summary>
    /// The message to user for output in the command layer.
    /// </summary>
    public class MessageDeclarer
    {
        /// <summary>
        /// Private constructor.
        /// </summary>
        private MessageDeclarer() { }

        /// <summary>
        /// Instance of MessageDeclarer.
        /// </summary>
        private static MessageDeclarer instance = null;

        /// <summary>
        /// Property of "Instance".
        /// </summary>
        public static MessageDeclarer Instance
        {
            get
            {
                if (instance == null)
                    instance = new MessageDeclarer();
                return instance;
            }
        }

        /// <summary>
        /// Show the message to user.
        /// </summary>
        /// <param name="msg">message</param>
        public void Show(string msg)
        {
            Console.WriteLine(msg);
        }

        /// <summary>
        /// Show the message to user.
        /// </summary>
        /// <param name="msgId">resource Id</param>
        public void Show(int msgId)
        {
            // The number is the resource name, so Show(1000) prints the same text as
            // CommandStr.ErrHaveNoAuthority.
            string message = CommandStr.Str(msgId);
            Console.WriteLine(message);
        }

        /// <summary>
        /// Show the message to user.
        /// </summary>
        /// <param name="formater">string format</param>
        /// <param name="args">string format args</param>
        public void Show(string formater, params object[] args)
        {
            string formatMessage = null;
            // A format error, or a null format, is swallowed and nothing at all is printed.
            try
            {
                formatMessage = string.Format(formater, args);
                Console.WriteLine(formatMessage);
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Command line parameters.
    /// <para>
    ///      CommandType command;       ///command type
    ///      SubCommandType  subCommand; ///subcommand type
    ///      Dictionary{string,List{string}}   arg;        //options and params;
    /// </para>
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// Inquire command.
        /// </summary>
        public CommandType Command;
        /// <summary>
        /// Inquire subcommand.
        /// </summary>
        public SubCommandType SubCommand;
        /// <summary>
        /// Inquire the argument.
        /// </summary>
        public Dictionary<string, List<string>> ArgTable;
        /// <summary>
        /// Enum.GetNames turns these member names into the keys that GetOptionValue treats as the
        /// start of a new option; adding a member makes that word end a value list.
        /// </summary>
        private enum OptionKeyName
        {
            node,
            path,
            indicator,
            statistic,
            start,
            end,
            period,
            interval,
            server,
            port,
            user,
            password,
            tab,
            t,
            column,
            noblank,
        };

        private List<string> permissionOptionKeys = null;

        private void CreatePermissionOptionKeys()
        {
            permissionOptionKeys = new List<string>();
            string[] tmpOptionNames = Enum.GetNames(typeof(OptionKeyName));
            foreach (string optionName in tmpOptionNames)
            {
                permissionOptionKeys.Add(optionName);
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">command line args</param>
        public Parameters(string[] args)
        {
            // This must come before Init, because GetOptionValue reads permissionOptionKeys while
            // Init runs.
            CreatePermissionOptionKeys();
            Init(args);
        }

        /// <summary>
        /// Initial the paramters.
        /// </summary>
        /// <param name="args">command line args</param>
        protected void Init(string[] args)
        {
            List<string> tempSubList = null;
            string tempKey, errMsg;
            int index;

            try
            {
                Logger.TraceWriteLine(true, "Parameters");
                string tempStrArgs = "";
                bool maskNext = false;
                // The token after any -password, in any case, is logged as asterisks: "show x
                // -password secret" is logged as " show x -password ********".
                foreach (string s  in args)
                {
                    tempStrArgs += " " + (maskNext ? "********" : s);
                    maskNext = string.Compare(s, "-password", true) == 0;
                }
                Logger.TraceWriteLine(null, null, "Parameters is{0} .",tempStrArgs);

                Command = CommandType.Default;
                SubCommand = SubCommandType.Default;
                ArgTable = new Dictionary<string, List<string>>();


                // No arguments, or -h in any case as the first argument, means Help; -v means
                // Version. Any remaining arguments are ignored.
                if (args.Length == 0 || string.Compare(args[0], "-h", true) == 0)
                {
                    Command = CommandType.Help;
                    return;
                }

                if (string.Compare(args[0], "-v", true) == 0)
                {
                    Command = CommandType.Version;
                    return;
                }

                // command(1) + subcommand(1) = 2
                if (args.Length < 2)
                {
                    Command = CommandType.Help;
                    return;
                }

                // Command names match only the enum names Show, Add and Delete, ignoring case;
                // Help and Version can be reached only through -h, -v or the fallbacks.
                Command = GetCommandType(args[0]);

                SubCommand = GetSubCommandType(args[1]);

                // An unrecognised command or subcommand turns the whole call into Help, and the
                // options are never parsed.
                if (Command == CommandType.Default || SubCommand == SubCommandType.Default)
                {
                    Command = CommandType.Help;
                    return;
                }

                // Start with the option key on the third parameter.
                for (index = 2; index < args.Length; index++)
                {
                    // A token without a leading dash where a key is expected stops parsing without
                    // an error; the keys read so far remain and Command keeps its value.
                    if (!args[index].StartsWith("-"))
                    {
                        Logger.TraceWriteLine(null, null, "Parameters' format is not correct.");
                        return;
                    }

                    // Keys are stored lower-cased and without the dash, so -Node after -node is a
                    // repeat and raises ErrRepeatedKeyWord. Keys are not checked against
                    // OptionKeyName here.
                    tempKey = args[index].Substring(1).ToLower();
                    if (ArgTable.ContainsKey(tempKey))
                    {
                        Logger.TraceWriteLine(null, null, "The parameter -{0} is inputed repeatedly.", tempKey);
                        errMsg = string.Format(CommandStr.ErrRepeatedKeyWord, tempKey);
                        throw new ParameterException(errMsg);
                    }
                    // GetOptionValue leaves index on the last token it consumed; the loop's
                    // index++ then moves on to the next key.
                    tempSubList = GetOptionValue(ref index, args);
                    ArgTable.Add(tempKey, tempSubList);
                }

                

            }
            finally
            {
                // Runs on every exit path, including the early Help returns and a thrown
                // ParameterException.
                Logger.TraceWriteLine(null, null, "CommandType is {0}.", Command.ToString());
                Logger.TraceWriteLine(null, null, "SubCommandType is {0}.", SubCommand.ToString());
                Logger.TraceWriteLine(false, "Parameters");
            }
        }

        /// <summary>
        /// Get command type.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>command type</returns>
        protected CommandType GetCommandType(string command)
        {

            if (string.Compare(command, CommandType.Show.ToString(), true) == 0)
                return CommandType.Show;
            if (string.Compare(command, CommandType.Delete.ToString(), true) == 0)
                return CommandType.Delete;
            if (string.Compare(command, CommandType.Add.ToString(), true) == 0)
                return CommandType.Add;
            return CommandType.Default;
        }

        /// <summary>
        /// Get sub command type.
        /// </summary>
        /// <param name="subCommand">Sub command</param>
        /// <returns>sub command type</returns>
        protected SubCommandType GetSubCommandType(string subCommand)
        {
            if (string.Compare(subCommand, SubCommandType.PerformanceData.ToString(), true) == 0)
                return SubCommandType.PerformanceData;

            if (string.Compare(subCommand, SubCommandType.PerformanceIndicator.ToString(), true) == 0)
                return SubCommandType.PerformanceIndicator;

            return SubCommandType.Default;
        }

        /// <summary>
        /// Obtain "option" values.
        /// </summary>
        /// <param name="index">Parameter Pointer.</param>
        /// <param name="args">Information conveying from command line.</param>
        /// <returns>option values</returns>
        protected List<string> GetOptionValue(ref int index, string[] args)
        {
            string tempString = null;
            List<string> tempArrayList = new List<string>();
            // The key keeps its original case here; the node and indicator test below ignores
            // case.
            string tempKey = args[index].Substring(1);
            index++;

            for (; index < args.Length; index++)
            {
                // A token without a dash is always a value of the current option.
                if (!args[index].StartsWith("-"))
                {
                    tempArrayList.Add(args[index]);
                    continue;
                }
				
				tempString = args[index].Substring(1);
                // The lookup is case-sensitive against the lower-case enum names, so -path ends
                // the list but -Path does not.
                if (permissionOptionKeys.Contains(tempString))
                {
                    // Stepping back one leaves index on the last value, so the caller's increment
                    // lands on this key.
                    index--;
                    break;
                }

                // After -node or -indicator, a dash token that is not a known key is kept as a
                // value: "-node a -b -path c" gives node = [a, -b] and path = [c]. After any other
                // key such a token ends the list, and the caller reads it as a key of its own.
                if ((string.Compare(tempKey, OptionKeyName.node.ToString(), true) == 0) ||
                    (string.Compare(tempKey, OptionKeyName.indicator.ToString(), true) == 0)
                    )
                {
                    tempArrayList.Add(args[index]);
                }
                else
                {
                    index--;
                    break;
                }


            }

            return tempArrayList;
        }
    }

    /// <summary>
    /// SSC client-side command process main.
    /// </summary>
    public class PfmCommand
    {
        private static MessageDeclarer showMessage = null;

        static void Main(string[] args)
        {
            string initPath = CommonSettingUtility.GetLogPath();
            string initLogFilePath = initPath + "\\rm_command.log";
            // The log file rm_command.log sits under the configured path, and the backup name is
            // relative. Rotation happens above 1048576 bytes, which is 1 MiB.
            Logger.Start(initLogFilePath, "rm_command_old.log", 1048576u);
            // Logger.Start has to come before any tracing; until it succeeds every TraceWriteLine
            // is skipped.
            Logger.TraceWriteLine(true, "ssc-perf");

            showMessage = MessageDeclarer.Instance;

            try
            {
                // The admin check runs before parsing, so a non-administrator gets only the
                // authority message, even for -h.
                if (!HasAdminAuthorization()) return;
                Parameters tempParameters = new Parameters(args);
                CommandFactory tempCommandFactory = new CommandFactory();
                CommonCommand tempCommandRequest = tempCommandFactory.GetCommand(tempParameters);
                tempCommandRequest.Do();

            }
            catch (ParameterException e)
            {
                // The exception's message is shown unchanged, in place of the generic ErrCommand
                // text.
                showMessage.Show(e.Message);
            }
            catch (Exception e)
            {
                // Any other failure logs its message and stack trace, but the user sees only the
                // generic ErrCommand text.
                Logger.TraceWriteLine(e.Message,e.StackTrace);
                showMessage.Show(CommandStr.ErrCommand);
            }
            finally
            {
                Logger.TraceWriteLine(false, "ssc-perf");
                // Closes the log file on every exit path, including the early return for
                // non-administrators.
                Logger.End();
            }
        }

        private static bool HasAdminAuthorization()
        {
            Logger.TraceWriteLine(true, "HasAdminAuthorization");

            bool result = false;
            AppDomain data_AppDomain = AppDomain.CurrentDomain;
            // Without this policy, Thread.CurrentPrincipal would not be a WindowsPrincipal and the
            // cast below would throw; with it, the principal stands for the Windows user running
            // the process.
            data_AppDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

            WindowsPrincipal data_WindowsPrincipal = (WindowsPrincipal)Thread.CurrentPrincipal;
            if (data_WindowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                result = true;
            }
            else
            {
                WindowsIdentity data_WindowsIdentity = (WindowsIdentity)data_WindowsPrincipal.Identity;
                // ErrHaveNoAuthority is used as a format string with the user name as its
                // argument; if formatting fails, nothing is shown.
                showMessage.Show(CommandStr.ErrHaveNoAuthority, data_WindowsIdentity.Name);
                Logger.TraceWriteLine(null, null, "Current user {0} has no admin authorization.", data_WindowsIdentity.Name);
            }

            Logger.TraceWriteLine(false, "HasAdminAuthorization");
            return result;
        }
    }
}
