/*
 * Prints every software entry known to the server as CSV on the console: a header line, then one
 * line per entry with its name, a type label and its universal identifier, each in double quotes.
 * The type labels come from a lookup table built once before the loop; the command takes no
 * parameters and returns null.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Image
{
    [Command("showsoftware", Alias = "show software")]
    [Command("lssoftware", Alias = "show software")]
    [Command("ls software", Alias = "show software")]
    [Command("show software", Help = "COMMANDShowSoftware", Description = "TargetShowSoftware")]
    [CommandConstants(MaxParamNumber = 0)]
    class ShowSoftware : CommandBase
    {
        /// <summary>
        /// Execute
        /// </summary>
        /// <returns> Command execution result </returns>
        protected override string Invoke()
        {
            //header
            Console.WriteLine("{0},{1},{2}", "#SoftwareName", "Type", "UniversalIdentifier");

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            Dictionary<ScenarioType, string> typeList = ShowUtility.GetSoftwarteType();

            //View software information
            foreach(Scenario work in proxy.EnumerateSoftware())
            {
                Console.WriteLine("\"{0}\",\"{1}\",\"{2}\"", work.Name,
                    ShowUtility.ShowSoftWareType(work.Type, typeList), ShowUtility.GetGuidString(work.UniversalIdentifier));
            }

            return null;
        }
    }
}
