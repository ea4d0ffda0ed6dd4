// Stand-in for the management server's operation factory (ZenvoNor.Provider.OperationFactory),
// which finds the manager of each machine and has that manager's provider make the operation; the
// server and its loaded providers are not rebuilt. The report document (011) asks it only for the
// machine summary operations; this stand-in has no provider loaded, so it makes none, and the
// machines keep no summary (which the report treats as "no data").
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public static class OperationFactory
    {
        public static IGetMachineSummary[] GetMachineSummary(ICollection<Machine> machines, MachineSummaryScope scope)
        {
            return new IGetMachineSummary[0];
        }
    }
}
