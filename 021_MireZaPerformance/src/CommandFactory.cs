/*
 * Maps a parsed command and sub-command pair to the object that carries it out, which the caller
 * then runs through CommonCommand. Show and Delete of a performance indicator share one class,
 * while Add has its own. Any pair without a matching case falls back to help, so a command object
 * is always returned.
 */
using System;

namespace MireZa.Performance
{
    /// <summary>
    /// create class of command
    /// </summary>
    public class CommandFactory
    {
        /// <summary>
        /// Instantiate Command class of a parameter that can be specified.
        /// </summary>
        /// <param name="parameter">Specified parameter information.</param>
        /// <returns>CommonCommand abstract class.</returns>
        public CommonCommand GetCommand(Parameters parameter)
        {
            CommonCommand commonCommand = null;
            switch (parameter.Command)
            {
                // Show is the only command with two sub-commands. Any other sub-command under Show
                // gets the help object.
                case CommandType.Show: //show performance data, show performance indicator.
                    switch (parameter.SubCommand)
                    {
                        case SubCommandType.PerformanceData:
                            commonCommand = new CommandShowPerfData(parameter);
                            break;
                        case SubCommandType.PerformanceIndicator:
                            // The same class serves both show and delete. It receives the whole
                            // parameter, so Command stays available to it.
                            commonCommand = new CommandPerformanceIndicatorShowOrDelete(parameter);
                            break;
                        default:
                            // Help is built with a null parameter rather than the one passed in,
                            // and the help text written by CommandHelp.Do does not read it.
                            commonCommand = new CommandHelp(null);
                            break;
                    }
                    break;

                case CommandType.Delete: //delete performance indicator.
                    switch (parameter.SubCommand)
                    {
                        case SubCommandType.PerformanceIndicator:
                            commonCommand = new CommandPerformanceIndicatorShowOrDelete(parameter);
                            break;
                        default:
                            commonCommand = new CommandHelp(null);
                            break;
                    }
                    break;

                case CommandType.Add: //add performance indicator.
                    switch (parameter.SubCommand)
                    {
                        case SubCommandType.PerformanceIndicator:
                            commonCommand = new CommandPerformanceIndicatorAdd(parameter);
                            break;
                        default:
                            commonCommand = new CommandHelp(null);
                            break;
                    }
                    break;

                case CommandType.Version: // Display version information.
                    // Version is likewise built with a null parameter.
                    commonCommand = new CommandVersion(null);
                    break;

                // Help and every command not listed above share this branch.
                case CommandType.Help:
                default: //help.
                    commonCommand = new CommandHelp(null);
                    break;
            }

            // Every branch above assigns a new object, so the null initializer is never what gets
            // returned.
            return commonCommand;
        }
    }
}
