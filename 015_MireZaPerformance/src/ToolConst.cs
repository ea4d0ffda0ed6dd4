/*
 * Defines the event argument that carries a description string, and the fixed day counts, file
 * names and size constants used by the performance collection tool.
 */
using System;
namespace MireZa.Performance {
    /**
     * 説明イベントの引数です
     */
    public class DescribeEventArgs : EventArgs {
        public string Descripe;
        public DescribeEventArgs(string str) {
            this.Descripe = str;
        }
    }

    /**
       * ツールコンスタント
       */
    class ToolConst {
        //性能情報収集ツールのパラメータ
        public const int DaysOfWeek = 7;
        /// <summary>
        /// Periods are fixed day counts, so a month is always 30 days and a year always 365,
        /// whatever the calendar.
        /// </summary>
        public const int DaysOfMonth = 30;
        public const int DaysOfYear = 365;

        public const string InitFileName = "rm_tool.xml";
        public const string LogName = "rm_tool.log";
        public const uint DebugLogFileSize = 10;
        // 1024 x 1024 = 1048576.0
        public const float OneMega = 1048576.0f;
    }
}
