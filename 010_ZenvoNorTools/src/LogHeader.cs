using System;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// ログヘッダ
    /// </summary>
    enum LogHeader
    {
        /// <summary>
        /// Start
        /// </summary>
        START = 0,
        /// <summary>
        /// End
        /// </summary>
        END,
        /// <summary>
        /// Exception
        /// </summary>
        EXCEPTION,
        /// <summary>
        /// Error
        /// </summary>
        ERROR,
    }
}
