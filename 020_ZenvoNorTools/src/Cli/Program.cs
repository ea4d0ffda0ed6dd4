/*
 * Runs one command-line invocation. Help requests go to Help; anything else is matched against the
 * command table, which reports how many leading words named the command. The matched type is
 * created, given those words, and run with the remaining arguments. A false result or any of the
 * listed exceptions becomes a message on standard error and exit code 1. Once a command has been
 * found, the shared context is disconnected whatever the outcome.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// ssc: ssc &lt;command words&gt; [parameters] [options]. "ssc help" lists the commands,
    /// "ssc help &lt;command words&gt;" shows one command's help. Ends with 0 on success, 1 when the
    /// parameters are wrong or the command failed.
    /// </summary>
    internal static class Program
    {
        public const int Success = 0;
        public const int Error = 1;

        public static int Main(string[] args)
        {
            return Run(args, new CommandTable());
        }

        public static int Run(string[] args, CommandTable table)
        {
            // No arguments at all shows the command list, the same as a bare help. The help
            // keyword is matched case-insensitively.
            if (args.Length == 0 || string.Equals(args[0], "help", StringComparison.OrdinalIgnoreCase))
            {
                return Help(args.Skip(1).ToArray(), table);
            }

            int wordCount;
            Type type = table.Find(args, out wordCount);
            if (type == null)
            {
                // The not-found message echoes at most MaxWords leading arguments, so trailing
                // parameters are left out of it.
                Console.Error.WriteLine(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Command", string.Join(" ", args.Take(CommandTable.MaxWords))));
                return Error;
            }

            // The true argument lets Activator use a non-public parameterless constructor.
            var command = (CommandBase)Activator.CreateInstance(type, true);
            // For example, with args network, add-router, net1 and a word count of 2 from Find,
            // CommandWords is "network add-router" and Run receives only net1.
            command.CommandWords = string.Join(" ", args, 0, wordCount);
            Logger.DebugLogging("Command = " + command.CommandWords);
            try
            {
                // A false return means the command rejected its parameters, and its ParameterError
                // becomes the printed message.
                if (!command.Run(args.Skip(wordCount).ToArray()))
                {
                    return Fail(command.ParameterError);
                }
                return Success;
            }
            catch (SscCliExecuteException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (SscCliArgumentException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (ArgumentException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                // network add-router refuses a second router of a network so.
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (FaultException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            catch (TimeoutException ex)
            {
                Logger.DebugLogging(ex.ToString());
                return Fail(ex.Message);
            }
            finally
            {
                // Runs after success, after a handled failure and after an exception not caught
                // here. The help and not-found paths return before the try, so they never reach
                // it.
                Context.Instance.Disconnect();
            }
        }

        private static int Help(string[] words, CommandTable table)
        {
            if (words.Length == 0)
            {
                foreach (var attribute in table.Primaries)
                {
                    Console.WriteLine("{0,-40} {1}", attribute.Words, Text(attribute.Description));
                }
                return Success;
            }
            int wordCount;
            Type type = table.Find(words, out wordCount);
            // Help needs the words to name a command exactly: words left over after a command are
            // reported as not found rather than ignored.
            if (type == null || wordCount != words.Length)
            {
                Console.Error.WriteLine(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Command", string.Join(" ", words)));
                return Error;
            }
            var primary = CommandTable.Primary(type);
            // Falls back to the typed words when the type has no primary attribute. It falls back
            // to the attribute's Words when the Help key is empty or missing from the resources.
            Console.WriteLine(primary == null ? string.Join(" ", words) : Text(primary.Help) ?? primary.Words);
            return Success;
        }

        private static string Text(string key)
        {
            // An empty key yields null without a lookup, and a key missing from the resources also
            // yields null. Callers can therefore chain ?? for a fallback.
            return string.IsNullOrEmpty(key) ? null : Resource.ResourceManager.GetString(key, Resource.Culture);
        }

        private static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            // The message goes to both standard error and the debug log.
            Logger.DebugLogging(message);
            return Error;
        }
    }
}
