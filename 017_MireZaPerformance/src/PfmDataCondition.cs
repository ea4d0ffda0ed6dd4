/*
 * Turns a group/server/counter filter into a "GroupID.ServerID.CounterID" string and back again.
 * Such a string serves as a key, for example in the summary writer's dictionary. Any missing ID is
 * written as -1.
 */
using System;
using System.Text;

namespace MireZa.Performance
{
    /// <summary>
    /// 性能データの取得条件（GroupID、ServerID、CounterID）を表すクラス
    /// </summary>
    public class PfmDataCondition
    {
        /// <summary>
        /// グループID
        /// </summary>
        public Nullable<int> GroupID;
        /// <summary>
        /// サーバID
        /// </summary>
        public Nullable<int> ServerID;
        /// <summary>
        /// カウンタID
        /// </summary>
        public Nullable<int> CounterID;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PfmDataCondition()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="groupID">グループID</param>
        /// <param name="serverID">サーバID</param>
        /// <param name="counterID">カウンタID</param>
        public PfmDataCondition(Nullable<int> groupID, Nullable<int> serverID, Nullable<int> counterID)
        {
            // A null argument leaves that ID unset, so the filter does not restrict on it.
            GroupID = groupID;
            ServerID = serverID;
            CounterID = counterID;
        }

        /// <summary>
        /// 条件を「GroupID.ServerID.CounterID」形式の文字列で返却
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The same formatting as the static helper, so an instance and its three separate
            // values give the same key.
            return ConditionToStr(GroupID, ServerID, CounterID);
        }

        /// <summary>
        /// 条件を「GroupID.ServerID.CounterID」形式の文字列に変換する。
        /// 値がない場合は-1とする。
        /// </summary>
        public static string ConditionToStr(Nullable<int> groupID, Nullable<int> serverID, Nullable<int> counterID)
        {
            // Each missing value becomes -1 so that the string always has three parts. For
            // example, (3, null, 7) gives "3.-1.7".
            if (!groupID.HasValue) groupID = -1;
            if (!serverID.HasValue) serverID = -1;
            if (!counterID.HasValue) counterID = -1;

            StringBuilder str = new StringBuilder();
            str.Append(groupID.Value).Append('.');
            str.Append(serverID.Value).Append('.');
            str.Append(counterID.Value);
            return str.ToString();
        }

        /// <summary>
        /// 「GroupID.ServerID.CounterID」形式の文字列から条件を生成する。
        /// </summary>
        public static PfmDataCondition StrToCondition(string str)
        {
            // RemoveEmptyEntries drops empty parts, so "3..7" gives two items and throws. A -1 in
            // the string comes back as the number -1, not as null.
            string[] items = str.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length != 3)
            {
                throw new InvalidOperationException("Performance Data Condition is unuseful.");
            }

            // Convert.ToInt32 throws for a part that is not an integer. Every field of the result
            // therefore has a value.
            return new PfmDataCondition(
                Convert.ToInt32(items[0]),
                Convert.ToInt32(items[1]),
                Convert.ToInt32(items[2]));
        }
    }
}
