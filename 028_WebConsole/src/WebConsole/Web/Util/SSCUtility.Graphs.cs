using System.Collections;
using WebConsole.Plugins;

namespace WebConsole.Web.Util
{
    public static partial class SSCUtility
    {
        /// <summary>The detail view's kept data (the tables SaveDetailTableView keeps) as a view read by name.</summary>
        public static DefaultView GetDefaultDetailView()
        {
            DefaultView view = new DefaultView();
            foreach (DictionaryEntry entry in DetailView)
            {
                view[entry.Key] = entry.Value;
            }
            return view;
        }
    }
}
