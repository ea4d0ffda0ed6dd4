using System;
namespace MireZa.Performance {
    /**
     * データベースの説明イベントを伝えるデリゲートです
     */
    public delegate void DescrebeHandle(Object obj, DescribeEventArgs args);
}
