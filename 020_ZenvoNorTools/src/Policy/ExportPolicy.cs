/*
 * Writes named policies, or action templates when -template is given, to an XML file through the
 * proxy. ParseParams reads the raw args: the first is the output file, and the rest are policy
 * names mixed with the flag. Invoke resolves the path and picks the export call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Policy
{
    [CommandConstants(MinParamNumber = 2)]
    [Command("export policy", Help = "COMMANDExportPolicy", Description = "TargetExportPolicy")]
    [Command("exportpolicy", Alias = "export policy")]
    class ExportPolicy : CommandBase
    {
        private string fileName;
        private List<string> policyNameList;
        private bool isActionTemplate;
        
        protected override bool ParseParams(string[] args)
        {
            fileName = args[0];
            isActionTemplate = false;

            policyNameList = new List<string>();
            
            // Example: out.xml A -template B gives file out.xml, names A and B, and a template
            // export. -template is matched ignoring case, and any other dash-prefixed word fails
            // the parse.
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i].StartsWith("-"))
                {
                    if (args[i].Equals("-template", StringComparison.CurrentCultureIgnoreCase))
                    {
                        isActionTemplate = true;
                    }
                    else
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter",args[i]);
                        return false;
                    }
                }
                else
                {
                    policyNameList.Add(args[i]);
                }
            }
            if (policyNameList.Count <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "PolicyName");
                return false;
            }
            return true;
        }

        protected override string Invoke()
        {
            // Relative paths are resolved against the process's current directory before being
            // passed on.
            string fullPath = Path.GetFullPath(fileName);

            if (this.isActionTemplate)
            {
                Context.Instance.Proxy.ExportActionTemplateToXml(this.policyNameList.ToArray(), fullPath);
            }
            else
            {
                Context.Instance.Proxy.ExportPolicyToXml(this.policyNameList.ToArray(), fullPath);
            }

            return null;
        }
    }
}
