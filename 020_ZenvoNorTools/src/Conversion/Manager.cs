/*
 * Resolves each input string to a manager from the service's manager list, in input order. A
 * string matches when it equals the name from Utility.GetManagerName, ignoring case. When
 * managerTypes is given, only managers of those types can match. One unmatched input throws
 * ArgumentException, so the caller gets a match for every input or no result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Conversion
{
    /// <summary>
    /// Provides method to convert format for argument option
    /// </summary>
    internal class Manager : IParameterConversion
    {
        /// <summary>
        /// 配列を返す
        /// </summary>
        /// <param name="parameters">入力パラメータ</param>
        /// <param name="managerTypes">選択肢</param>
        /// <param name="identifier">識別子</param>
        /// <returns>配列</returns>
        public object[] GetData(string[] parameters, string[] managerTypes, Guid identifier)
        {
            List<Model.Manager> list = new List<Model.Manager>();
            Model.Manager manager;
            foreach (string p in parameters)
            {
                // Reset for each parameter so a match found for the previous input cannot be
                // returned for this one.
                manager = null;
                // The manager list is fetched again for every parameter, and the first manager
                // that passes both checks wins.
                foreach (Model.Manager m in Context.Instance.Proxy.EnumerateManager())
                {
                    // A null managerTypes turns the type filter off. An empty array rejects every
                    // manager, because IsExistManager then finds nothing to compare and returns
                    // false.
                    if ((managerTypes == null) || (IsExistManager(m.Type.ToString(), managerTypes)))
                    {
                        if (p.Equals(Utility.GetManagerName(m), StringComparison.OrdinalIgnoreCase))
                        {
                            manager = m;
                            break;
                        }
                    }
                }
                if (manager == null)
                {
                    throw new ArgumentException(string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotFound,
                                                "Manager",
                                                p));
                }
                list.Add(manager);
            }
            return list.ToArray();
        }


        /// <summary>
        /// 対象のマネージャが判定条件テーブルの対象種別に含まれるかを判定する。
        /// </summary>
        /// <param name="targetType">マネージャ種別</param>
        /// <param name="managerTypes">判定条件テーブル</param>
        /// <returns>含まれるか否か</returns>
        private bool IsExistManager(string targetType, string[] managerTypes)
        {
            // Compares the type's ToString text with each allowed entry, ignoring case, and stops
            // at the first equal one.
            foreach (string m in managerTypes)
            {
                if (targetType.Equals(m, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
