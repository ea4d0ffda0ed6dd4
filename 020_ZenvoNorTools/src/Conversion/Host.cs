using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Conversion
{
    /// <summary>
    /// Conversion Class with ServerDefinition
    /// </summary>
    class Host : IParameterConversion
    {

        /// <summary>
        /// This method converts ServerDefinition from Parameters with default dialog handling 
        /// when this is missing parameter.
        /// </summary>
        /// <param name="parameters">Input Parameters</param>
        /// <param name="dummy">Dummy</param>
        /// <param name="groupId">groupId</param>
        /// <returns>ServerDefinition of instances</returns>
        public object[] GetData(string[] parameters, string[] dummy, Guid groupId)
        {
            List<Model.ServerDefinition> results = new List<Model.ServerDefinition>();

            // Host names are resolved only within a group, so the group identifier must already be
            // known.
            if (groupId == Guid.Empty)
            {
                throw new SscCliExecuteException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Group Information"), null);
            }

            List<Model.ServerDefinition> hostList = new List<Model.ServerDefinition>(Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(groupId));

            foreach (string hostName in parameters)
            {
                // The first host in the group whose name matches, ignoring case, is used. A null
                // HostName in the list would throw here.
                Model.ServerDefinition result = hostList.Find(target => target.HostName.Equals(hostName, StringComparison.OrdinalIgnoreCase));
                if (result == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", hostName));
                }

                results.Add(result);
            }

            return results.ToArray();
        }
    }
}
