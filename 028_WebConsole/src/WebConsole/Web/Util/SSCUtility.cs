using System;
using System.Collections.Generic;
using System.Web;
using Spring.Context;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The pages' shared helpers: managers by interface name, error conversion for the JSON
    /// error answer.
    /// </summary>
    public static partial class SSCUtility
    {
        /// <summary>
        /// The manager the objects file defines under the interface's name (typeof(IX).Name), from
        /// the container that Application_Start stores as "AppContext".
        /// </summary>
        public static object GetManagerByType(string typeName)
        {
            IApplicationContext context = HttpContext.Current.Application["AppContext"] as IApplicationContext;
            return context.GetObject(typeName);
        }

        /// <summary>
        /// The error to show the user: an SSCException as it is, the cause of a page's wrapped
        /// exception, any other exception as an SSCException with its message.
        /// </summary>
        public static SSCException ConvertToClientException(System.Exception ex)
        {
            if (ex is HttpUnhandledException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            SSCException sscException = ex as SSCException;
            if (sscException != null)
            {
                return sscException;
            }
            return new SSCException(ex.Message, ex.InnerException);
        }
    
        /// <summary>A table row of the given cells, which it takes from the list (the pages build each row's cells in one list).</summary>
        public static SSCTableRow CreateSSCTableRow(List<SSCTableCell> cells)
        {
            SSCTableRow row = new SSCTableRow(cells.Count);
            row.cells = cells.ToArray();
            cells.Clear();
            return row;
        }
    }
}
