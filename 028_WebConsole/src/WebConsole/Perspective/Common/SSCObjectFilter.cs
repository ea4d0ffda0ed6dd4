/*
 * Implements IObjectFilter with a filter that reports no object as filtered: IsFiltered returns
 * false for every argument, null included, so callers applying it keep every object.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using ZenvoNor.UniversalConnector;
using WebConsole.Plugins;
using WebConsole.Web.Extension.TreeNodeProvider;
using WebConsole.Web.Util;

namespace WebConsole.Perspective.Common
{
    public class SSCObjectFilter : IObjectFilter
    {
		private static ILog logger = LogManager.GetLogger(typeof(SSCTreeNodeProvider).Name);

        #region IObjectFilter メンバ

        public bool IsFiltered(object obj)
        {
            return false;
        }
        #endregion
    }
}
