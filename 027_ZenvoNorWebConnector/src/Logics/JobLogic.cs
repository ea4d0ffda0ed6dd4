using ZenvoNor.Common.Messaging;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Annotation;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.Resources;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Logics.Converter.Impl.v20121020;
using ZenvoNor.WebConnector.Messages.Jobs.v20120624;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20120624;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20120624;
using ZenvoNor.WebConnector.UniversalConnector.V2;
using Job = ZenvoNor.WebConnector.Models.Responses.Jobs.v20120624.Job;
using DiskImageRestoreJob = ZenvoNor.WebConnector.Models.Responses.Jobs.v20120624.DiskImageRestoreJob;
using Schedule = ZenvoNor.Model.Schedule;

using System.ServiceModel;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// ApplyJob に関するサービスロジック群
    /// </summary>
    public class JobLogic : LogicBase, IJobLogic
    {
    }
}
