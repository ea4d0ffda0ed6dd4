/*
 * Deletes one or more templates by name, optionally only among the software of a single VM server.
 * ParseParams validates the -vmserver option and builds a lowercase, duplicate-free name list.
 * Invoke loads the candidate scenarios, resolves each name to exactly one template identifier and
 * sends all identifiers in a single DeleteTemplate call. An unresolved or ambiguous name throws
 * before that call is made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [CommandConstants(MinParamNumber=1, PollingInterval=5000, Options=new string[] { "-vmserver" })]
    [Command("delete template", Help = "COMMANDDeleteTemplate", Description = "TargetDeleteTemplate")]
    class DeleteTemplate : CommandBase
    {
        #region Field
        private List<string> templateNameList = new List<string>();
        private string vmsName;
        #endregion
        #region implemented base class
        protected override bool ParseParams(string[] args)
        {
            string OPTION_VMSERVER = "-vmserver";
            if (CommandParams.Length < 1)
            {
                ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotOmissible, "TemplateName");
                return false;
            }

            bool useVmserver = OptionParamTable.ContainsKey(OPTION_VMSERVER);
            // -vmserver must carry exactly one value: none gives OptionError, and two or more give
            // NotSpecifiedTwoOrMore.
            if (useVmserver && OptionParamTable[OPTION_VMSERVER].Length == 0)
            {
                ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.OptionError, OPTION_VMSERVER);
                return false;
            }
            if (useVmserver && OptionParamTable[OPTION_VMSERVER].Length > 1)
            {
                ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, OPTION_VMSERVER);
                return false;
            }


            // Names are lowercased and duplicates dropped, so "TplA tpla" becomes the single entry
            // "tpla". Empty entries are skipped, and if nothing remains the parse fails with
            // NotOmissible.
            foreach (var tname in CommandParams)
            {
                if (string.IsNullOrEmpty(tname) == false)
                {
                    if (!this.templateNameList.Contains(tname.ToLower()))
                    {
                        this.templateNameList.Add(tname.ToLower());
                    }
                }
            }

            if (this.templateNameList.Count == 0)
            {
                ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotOmissible, "TemplateName");
                return false;
            }

            if (useVmserver)
            {
                this.vmsName = OptionParamTable[OPTION_VMSERVER][0];
            }

            // After its own checks pass, this returns the result of the base class parse.
            return base.ParseParams(args);
        }

        protected override string Invoke()
        {
            List<Guid> templateIdList = new List<Guid>();
            Guid vmsid;
            ScenarioCollection scenarios = null;

            // Without -vmserver, all software is searched. With it, the server name is resolved to
            // an identifier and only that server's software details are copied into a new
            // collection.
            if (this.vmsName == null)
            {
                scenarios = Context.Instance.Proxy.EnumerateSoftware();
            }
            else
            {
                vmsid = ManagerUtility.GetVmsIdentifier(this.vmsName);
                scenarios = new ScenarioCollection();
                scenarios.AddRange(Context.Instance.Proxy.EnumerateSoftwareDetailByVMServerId(vmsid));
            }
            foreach (var templateName in this.templateNameList)
            {
                List<Scenario> result = scenarios.FindAll((Scenario sc) =>
                {
                    // Only scenarios with the Template type flag count, and names compare
                    // case-insensitively, so the lowercasing done in ParseParams does not change
                    // which templates match.
                    return ((sc.Type & ScenarioType.Template) != 0) ? sc.Name.Equals(templateName, StringComparison.OrdinalIgnoreCase) : false;
                });
                // Zero matches throws NotFound; two or more throw DuplicateSpecify, since the name
                // cannot choose between them.
                if (result == null || result.Count == 0)
                {
                    throw new SscCliArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "TemplateName", templateName));
                }
                if (result.Count > 1)
                {
                    throw new SscCliArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "TemplateName", templateName));
                }
                templateIdList.Add(result[0].Identifier);
            }

            return Context.Instance.Proxy.DeleteTemplate(templateIdList.ToArray());

        }
        #endregion
    }
}
