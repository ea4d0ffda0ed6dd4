/*
 * Fixed English texts the report document fills with String.Format: messages about definition and
 * template files, and patterns for resource amounts, durations and machine specs. Each getter
 * returns a literal, so the texts do not change with the current culture.
 */
namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// The report document's texts: its messages ({0}, {1}: file, directory, type or culture) and
    /// the forms of the values it writes (time spans, resource amounts, machine specs).
    /// </summary>
    internal static class Resource
    {
        internal static string CreatedReportFile { get { return "Created the report file {0}."; } }
        /// <summary>
        /// {1} takes the reason after the file name, so this message needs both arguments.
        /// </summary>
        internal static string FailedToReadDefinitionFile { get { return "Could not read the report definition file {0}: {1}"; } }
        internal static string NotFoundAvailableDefinitionFiles { get { return "No report definition file for the target is found in {0}."; } }
        internal static string NotFoundDefinitionFile { get { return "The report definition file {0} is not found."; } }
        internal static string NotFoundTemplateFile { get { return "The template file {0} is not found."; } }
        internal static string NotMatchDefinitionFileCulture { get { return "The culture of the report definition file {0} ({1}) does not match the current culture."; } }
        internal static string NotMatchDefinitionFileType { get { return "The report definition file {0} is for another type of target ({1})."; } }
        internal static string NotSpecifiedTemplateFile { get { return "The report definition file {0} names no template file."; } }
        /// <summary>
        /// The 0.# pattern prints at most one decimal and drops a zero one: 2.0 gives "2 MHz" and
        /// 1536.26 gives "1536.3 MHz". The GB and MB patterns below work the same way.
        /// </summary>
        internal static string FormatResourceCpuMHz { get { return "{0:0.#} MHz"; } }
        internal static string FormatResourceDatastoreGB { get { return "{0:0.#} GB"; } }
        internal static string FormatResourceMemoryMB { get { return "{0:0.#} MB"; } }
        /// <summary>
        /// The seconds forms drop leading units in turn. Form 1 takes days, hours, minutes and
        /// seconds as {0} to {3}, form 2 starts at hours, and form 3 at minutes.
        /// </summary>
        internal static string FormatTimeSpanSeconds1 { get { return "{0}d {1}h {2}m {3}s"; } }
        internal static string FormatTimeSpanSeconds2 { get { return "{0}h {1}m {2}s"; } }
        internal static string FormatTimeSpanSeconds3 { get { return "{0}m {1}s"; } }
        internal static string FormatTimeSpanMinutes1 { get { return "{0}d {1}h {2}m"; } }
        internal static string FormatTimeSpanMinutes2 { get { return "{0}h {1}m"; } }
        internal static string FormatTimeSpanMinutes3 { get { return "{0}m"; } }
        /// <summary>
        /// {1} holds the GHz value here, so memory and disk move to {2} and {3}. The profile form
        /// below has no clock value and puts them at {1} and {2}.
        /// </summary>
        internal static string FormatVMSpec { get { return "{0} vCPU ({1} GHz), {2} GB memory, {3} GB disk"; } }
        internal static string FormatVMProfile { get { return "{0} vCPU, {1} GB memory, {2} GB disk"; } }
    }
}
