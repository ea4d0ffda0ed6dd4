/*
 * Holds one summary configuration: interval, retention period and table name. Set and Clone copy
 * all three fields, Equals compares all three and ToString formats them. CompareTo orders settings
 * by interval alone, so sorting a list of settings puts the shortest interval first.
 */
using System;
using System.Text;

namespace MireZa.Performance
{
    /// <summary>
    /// サマリの設定を保持するクラス。
    /// </summary>
    public class SummarySetting : ICloneable, IComparable
    {
        /// <summary>
        /// サマリ間隔。
        /// </summary>
        public TimeSpan SummaryInterval;

        /// <summary>
        /// サマリ保存期間。
        /// </summary>
        public TimeSpan SavePeriod;

        /// <summary>
        /// テーブル名。
        /// </summary>
        public string TableName;

        /// <summary>
        /// 設定項目の値をパラメータの値で置き換えます。
        /// </summary>
        /// <param name="set">設定値</param>
        public void Set(SummarySetting set)
        {
            // Copies field by field, so a null argument throws NullReferenceException. The
            // TimeSpan values are copied and the string reference is shared.
            this.SummaryInterval = set.SummaryInterval;
            this.SavePeriod = set.SavePeriod;
            this.TableName = set.TableName;
        }

        /// <summary>
        /// 指定のオブジェクトがこのオブジェクトと一致するかどうか判断します。
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public override bool Equals(object Obj)
        {
            // SummarySetting declares no == operator here, so this is a reference check that
            // short-circuits comparing an object with itself.
            if (this == Obj) return true;
            if (Obj != null && Obj is SummarySetting)
            {
                SummarySetting set;

                set = (SummarySetting)Obj;

                return (this.SavePeriod == set.SavePeriod
                    && this.SummaryInterval == set.SummaryInterval
                    && this.TableName == set.TableName);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ハッシュ値を取得します。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// オブジェクトの状態を文字列で返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A setting of 5 minutes, one day and table T prints as
            // SummarySetting-->SummaryInterval:00:05:00;SavePeriod:1.00:00:00;SummaryTable:T;
            StringBuilder builder = new StringBuilder("SummarySetting-->");

            builder.Append("SummaryInterval:").
                Append(this.SummaryInterval).
                Append(";");

            builder.Append("SavePeriod:").
                Append(this.SavePeriod).
                Append(";");

            builder.Append("SummaryTable:").
                Append(this.TableName).
                Append(";");

            return builder.ToString();
        }

        /// <summary>
        /// 自分のシャローコピーを生成します。
        /// </summary>
        /// <returns>生成したインスタンス。</returns>
        public object Clone()
        {
            SummarySetting set;

            set = new SummarySetting();

            set.Set(this);

            return set;
        }

        /// <summary>
        /// インスタンスを指定したオブジェクト（SummarySetting）とサマリ間隔で比較します。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            SummarySetting applicableTemperatureLowerLimit;

            // The argument must be a SummarySetting; any other type throws InvalidCastException.
            // Two settings with equal intervals compare as 0 even when their other fields differ.
            applicableTemperatureLowerLimit = (SummarySetting)obj;

            return TimeSpan.Compare(this.SummaryInterval, applicableTemperatureLowerLimit.SummaryInterval);

        }

    }
}
