using System;
using System.Collections;

namespace WebConsole.Web.Util
{
    /// <summary>Orders a table column by time spans (uptimes), shortest first; a value that is no time span comes after them.</summary>
    public class TimeSpanCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is TimeSpan && y is TimeSpan)
            {
                return ((TimeSpan)x).CompareTo((TimeSpan)y);
            }
            if (x is TimeSpan || y is TimeSpan)
            {
                return x is TimeSpan ? -1 : 1;
            }
            return 0;
        }
    }
}
