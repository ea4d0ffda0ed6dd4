/*
 * Declares the placement restriction calls: list the hosts of a restriction group, and set a group
 * from an id, parent, name and member ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The placement restriction operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IRestrictionManager
    {
        ZenvoNor.Model.ServerDefinition[] EnumerateServerDefinitionByRestrictionGroup(System.Guid groupId);
        /// <summary>
        /// Returns object, so a caller must cast the result to the type the implementation returns.
        /// </summary>
        object SetRestrictionGroup(System.Guid id, System.Guid parentId, string name, System.Guid[] members);
    }
}
