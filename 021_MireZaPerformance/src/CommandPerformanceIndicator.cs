using System;
using System.Collections.Generic;

namespace MireZa.Performance
{
    /// <summary>
    /// Base of the performance indicator commands: the indicator options and the service's
    /// indicator setting.
    /// </summary>
    public abstract class CommandPerformanceIndicator : CommonCommand
    {
        /// <summary>
        /// Options of an indicator.
        /// </summary>
        protected enum ArgumentName
        {
            type,
            title,
            category,
            counter,
            instance,
            description,
            execString,
        }

        /// <summary>
        /// The options the command takes.
        /// </summary>
        protected List<string> optionKeys;

        /// <summary>
        /// The service's indicators.
        /// </summary>
        protected ClientPerformanceSetting clsetting;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p">Request parameters.</param>
        protected CommandPerformanceIndicator(Parameters p)
            : base(p)
        {
        }

        /// <summary>
        /// Send the changed setting to the service.
        /// </summary>
        protected void SavePerformanceIndicator()
        {
            Logger.TraceWriteLine(true, "SavePerformanceIndicator");
            remoteService.GetPerformanceSetting().SetSetting(this.clsetting);
            Logger.TraceWriteLine(false, "SavePerformanceIndicator");
        }
    }
}
