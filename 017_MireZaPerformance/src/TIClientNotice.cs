/*
 * Task information whose constructor tags each new instance with the client-notice task type.
 */
using System;

namespace MireZa.Performance
{
    public class TIClientNotice :TaskInformation
    {
        public TIClientNotice() : base()
        {
            // Runs after the base constructor, so this value replaces any Type set there.
            Type = TaskType.ClientNotice;
        }
    }
}
