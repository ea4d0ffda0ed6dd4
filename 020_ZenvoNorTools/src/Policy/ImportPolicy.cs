/*
 * Reads policies, or action templates when -template is given, from an XML file through the proxy.
 */
using System;
using System.IO;
using ZenvoNor.Tools.Util;
using System.Globalization;


namespace ZenvoNor.Tools.Policy
{
    [CommandAttribute("import policy", Help = "COMMANDImportPolicy", Description = "TargetImportPolicy")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 2)]
    [CommandAttribute("importpolicy", Alias = "import policy")]
    class ImportPolicy : CommandBase
    {
        private string fileName;
        private bool isActionTemplate;

        protected override bool ParseParams(string[] args)
        {
            isActionTemplate = false;
            fileName = args[0];
            // Only one optional second argument is understood, and it must be -template in any
            // letter case; anything else fails parsing.
            if (args.Length > 1)
            {
                if (args[1].Equals("-template", StringComparison.CurrentCultureIgnoreCase))
                {
                    isActionTemplate = true;
                }
                else
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", args[1]);
                    return false;
                }
            }
            return true;
        }

        protected override string Invoke()
        {
            // The path is made absolute against the current directory, and the flag set in
            // ParseParams selects which import call receives it.
            string fullPath = Path.GetFullPath(fileName);

            if (this.isActionTemplate)
            {
                Context.Instance.Proxy.ImportActionTemplateFromXml(fullPath);
            }
            else
            {
                Context.Instance.Proxy.ImportPolicyFromXml(fullPath);
            }
            return null;
        }
    }
}
