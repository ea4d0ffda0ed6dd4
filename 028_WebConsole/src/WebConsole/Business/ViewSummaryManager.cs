/*
 * Implements IViewSummaryManager with one method that asks the inherited WcfClient proxy for the
 * summary of a ViewType, returns the string dictionary it gets and rethrows any FaultException as
 * SSCException. The dictionary created first is always replaced or discarded.
 */
using System.Collections.Generic;
using System.Web;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;
using log4net;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    public class ViewSummaryManager : AbstractManager,IViewSummaryManager
    {
        #region IViewSummaryManager メンバ

        public Dictionary<string, string> GetViewSummary(ViewType viewType)
        {
            Dictionary<string, string> viewSummary = new Dictionary<string, string>();
            try
            {
                viewSummary = WcfClient.GetViewSummary(viewType);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new SSCException(ex);
            }
            return viewSummary;
        }

        #endregion
    }
}
