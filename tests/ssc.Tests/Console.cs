/*
 * Runs the tool's entry logic with the given arguments while capturing all it writes to the
 * console, and answers its exit code along with the captured text.
 */
using System;
using System.IO;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>Runs ssc's Main path with the console captured.</summary>
    internal static class Ssc
    {
        public static int Run(CommandTable table, out string output, out string error, params string[] args)
        {
            TextWriter oldOut = Console.Out;
            TextWriter oldError = Console.Error;
            var outWriter = new StringWriter();
            var errorWriter = new StringWriter();
            Console.SetOut(outWriter);
            Console.SetError(errorWriter);
            try
            {
                // Restoring the writers and handing out the text in finally means a throwing Run
                // still leaves the console as it was; because Console is process-wide, the tests
                // share the console collection.
                return Program.Run(args, table);
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
                output = outWriter.ToString();
                error = errorWriter.ToString();
            }
        }
    }

    /// <summary>The tests share the console; they run one at a time.</summary>
    [CollectionDefinition("console")]
    public class ConsoleCollection
    {
    }
}
