/*
 * Declares an internal enum with three members, START, END and EXCEPTION, numbered 0 to 2.
 */
using System.Data.SqlTypes;

using ConfigurationManagement = ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.DataAccess
{
    enum LogHeader
    {
        START,
        END,
        EXCEPTION,
    }
}
