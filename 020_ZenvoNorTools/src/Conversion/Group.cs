using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Conversion
{
    /// <summary>
    /// Conversion Class for ServerGroup
    /// </summary>
    class Group : IParameterConversion
    {
        /// <summary>
        /// This method converts Group from Parameters with default dialog handling 
        /// when this is missing parameter.
        /// </summary>
        /// <param name="parameters">Input Parameters</param>
        /// <param name="groupType">Group type list to search. Null is none filter</param>
        /// <param name="identifier">identifier</param>
        /// <returns>The ServerGroup instances</returns>
        public object[] GetData(string[] parameters, string[] groupType, Guid identifier)
        {
            List<Model.ServerGroup> results = new List<Model.ServerGroup>();

            Model.ServerGroup result = null;

            foreach (string arg in parameters)
            {
                result = null;
                try
                {
                    // Forward slashes are accepted as path separators and converted to backslashes
                    // before lookup.
                    string groupPath = arg.Replace("/", "\\");
                    result = Utility.GetGroupFromPath(groupPath);
                }
                catch // Not found group by group path
                {
                    // Continue 
                }

                if (result == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", arg));
                }

                // Each path must resolve to a group, and when a type filter is given the group
                // must match it. The first failure aborts the whole conversion.
                if (groupType != null && !this.IsTargetGroupType(result.Type, groupType))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupName", arg));
                }

                results.Add(result);
            }

            return results.ToArray();
        }

        private bool IsTargetGroupType(ServerGroupType targetType, string[] searchType)
        {
            // A null or empty filter accepts every type. Matching compares the enum name
            // case-insensitively.
            if (searchType == null || searchType.Length == 0)
            {
                return true;
            }

            foreach (string type in searchType)
            {
                if (type != null && type.Equals(targetType.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
