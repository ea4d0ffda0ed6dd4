/*
 * Picks a text encoding with an OS-dependent fallback, reads a guest script's output file as lines
 * under a size cap, and turns those lines into one string for logging. GetEncoding supplies the
 * decoder that GetScriptOutputLog needs. FormatManagementLog and FormatDebugLog each take that
 * line array and join it, the first clipping long text around the middle and the second putting
 * everything on one line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ZenvoNor.Provider.VM.VMware
{
    internal static class FileUtils
    {
        /// <summary>
        /// Any exception from resolving the requested name, such as an unknown encoding name, falls
        /// through to the encoding set for Windows or Linux guests in the custom properties. A bad
        /// name in those properties is not caught here.
        /// </summary>
        internal static System.Text.Encoding GetEncoding(string encoding, CustomPropertyUtils customProperties, bool IsWindows)
        {
            Logger.Out.Trace1("Lang : {0}", encoding);
            try
            {
                return System.Text.Encoding.GetEncoding(encoding);
            }
            catch (Exception)
            {
                // フォールバックに該当
            }
            if (IsWindows)
            {
                return System.Text.Encoding.GetEncoding(customProperties.WindowsOsEncoding());
            }
            return System.Text.Encoding.GetEncoding(customProperties.LinuxOsEncoding());
        }
        /// <summary>
        /// Returns an empty array, never null, when the file is missing, when it is larger than
        /// maxBytes, or when reading fails. Read failures are only traced.
        /// </summary>
        internal static string[] GetScriptOutputLog(string filePath, System.Text.Encoding encoding, int maxBytes)
        {
            if (File.Exists(filePath).Not())
            {
                return new string[0];
            }
            try
            {
                var ret = new List<string>();
                using (FileStream fs = File.OpenRead(filePath))
                {
                    if (fs.Length > maxBytes)
                    {
                        // バイナリの可能性が高い。
                        return new string[0];
                    }
                    // Lines are split by StreamReader.ReadLine, so CR, LF and CRLF endings all end
                    // a line and are not kept in the results.
                    using (var sr = new StreamReader(fs, encoding))
                    {
                        var line = sr.ReadLine();
                        while (line.IsNotNull())
                        {
                            ret.Add(line);
                            line = sr.ReadLine();
                        }
                    }
                }
                return ret.ToArray();
            }
            catch (Exception e)
            {
                Logger.Out.Trace1(e.Message);
            }
            return new string[0];
        }
        internal static string FormatManagementLog(string[] lines, int length)
        {
            string text = string.Join(Environment.NewLine, lines);
            // Text up to twice the limit is returned whole. Longer text keeps the first and the
            // last length characters around "...", with line breaks trimmed at the cut. Example:
            // length 5 and text "abcdefghijkl" (12 > 10) gives "abcde...hijkl".
            if (text.Length <= length * 2)
            {
                return text;
            }
            var spaces = new char[] { '\n', '\r' };
            string lead = text.Substring(0, length).TrimEnd(spaces);
            string trail = text.Substring(text.Length - length, length).TrimStart(spaces);
            return string.Format("{0}...{1}", lead, trail);
        }
        internal static string FormatDebugLog(string[] lines)
        {
            // Joins with single spaces, so multi-line output fits on one debug log line.
            string text = string.Join(" ", lines);
            return text;
        }
    }
}
