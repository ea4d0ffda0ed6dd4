/*
 * Base class for serializable model objects that keeps a per-object record of changed columns and
 * turns it into the assignment list of a SQL UPDATE. Subclass setters call AddDiff with a column
 * name, a type name and the new value. GetSqlValue turns the value into a SQL literal, and the
 * latest literal for each column is kept in m_ValueDiff. GetUpdateString joins those entries, can
 * leave out password columns, and appends ThreadId and LastUpdateDate. ResetDiff empties the
 * record, SetIgnoreDiff(true) stops new entries, and the Copy methods copy property values through
 * Cloneable and can also carry over the source's change record.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.Serialization;

    /// <summary>
    /// Model class
    /// </summary>
    [DataContract]
    public abstract class ModelBase : IExtendedParameters, IModelSerializable
    {
        #region membar fileds
        /// <summary>
        /// Maps a column name to its SQL literal, such as Name to 'O''Neil'; there is one entry per
        /// column, holding the most recent value.
        /// </summary>
        private Dictionary<String, String> m_ValueDiff = new Dictionary<String, String>();
        #endregion

        #region public properties
        /// <summary>
        /// モデルの識別ID
        /// </summary>
        [DataMember]
        public abstract Guid ElementId { get; set; }

        /// <summary>
        /// Not created up front; the getter below builds it on first read.
        /// </summary>
        private Dictionary<String, String> m_dicExtPara;
        	
        /// <summary>
        /// 拡張属性 Threadセーフ
        /// </summary>
        [DataMember]
        public Dictionary<String, String> ExtendedParameters
        {
            get
            {
                // Checked again inside the lock, so two threads that pass the outer test together
                // still create only one dictionary.
                if (m_dicExtPara == null)
                {
                    // Locks on the model instance itself, so any other code that locks the same
                    // object waits on the same monitor.
                    lock (this)
                    {
                        try
                        {
                            if (m_dicExtPara == null) m_dicExtPara = new Dictionary<string, string>();
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged and not rethrown, and the getter then
                            // returns whatever the field holds, which can still be null.
                            LogWriter.Error(Utility.GetCallerMethodName(), Utility.GetMethodName(), "Error lock()");
                            LogWriter.Exception(Utility.GetCallerMethodName(), Utility.GetMethodName(), ex);
                        }
                    }
                }
                return m_dicExtPara;
            }
            set
            {
                // Replaces the dictionary outright, null included; a later get on null creates a
                // new empty one.
                m_dicExtPara = value;
            }
        }
        #endregion

        #region constructor
        protected ModelBase()
        {

        }
        #endregion

        #region public methods

        /// <summary>
        /// 等値性を判定します。
        /// これは、参照アドレスの等値性を判定するため、プロパティの値は無視します。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>参照アドレスが同じときはtrue</returns>
        public override bool Equals(object obj)
        {
            // The base here is System.Object, so two models are equal only when they are the same
            // instance, whatever their property values.
            return base.Equals(obj);
        }

        /// <summary>
        /// オブジェクトのパス文字列を返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Object.ToString gives the runtime type's full name, for example
            // ZenvoNor.Model.AclRelation.
            return base.ToString();
        }

        /// <summary>
        /// ハッシュコードを返します。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Paired with reference Equals, so the hash follows the instance rather than its
            // values.
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// 最新属性を差分管理から中すフラグ取得
        /// </summary>
        protected Boolean IgnoreDiffFlag
        {
            get
            {
                return this.m_IgnoreDiffFlag;
            }
        }

        /// <summary>
        /// Defaults to false, so change recording is on for a new object.
        /// </summary>
        protected Boolean m_IgnoreDiffFlag;
        /// <summary>
        /// 最新属性を差分管理から中すフラグ
        /// </summary>
        /// <param name="flag"></param>
        public void SetIgnoreDiff(Boolean flag)
        {
            // Affects only later assignments; entries already recorded stay until ResetDiff.
            this.m_IgnoreDiffFlag = flag;
        }

        /// <summary>
        /// Update文用文字列を取得
        /// </summary>
        /// <param name="updatePassword"></param>
        /// <returns></returns>
        public string GetUpdateString(bool updatePassword)
        {
            // 更新対象が無ければ、空文字を返す
            if (this.m_ValueDiff.Count == 0)
                return String.Empty;

            // 更新文
            StringBuilder updateSql = new StringBuilder();

            // 差分文字列生成
            foreach (KeyValuePair<string, string> kvp in this.m_ValueDiff)
            {
                // Any key containing "Password" is left out unless updatePassword is true; with
                // Name and Password both changed and updatePassword false, only Name=... is
                // written.
                if (updatePassword ||
                    !(kvp.Key.Contains("Password")))
                {
                    // The first entry gets no leading comma and every later one does, giving for
                    // example Name='a',Builtin=1.
                    if (updateSql.Length == 0)
                        updateSql.AppendFormat("{0}={1}", kvp.Key, kvp.Value);
                    else
                        updateSql.AppendFormat(",{0}={1}", kvp.Key, kvp.Value);
                }
            }

            // パスワード以外が無ければ空文字を返す
            if (updateSql.Length == 0)
                return String.Empty;

            // ThreadId 追加
            updateSql.AppendFormat(",ThreadId='{0}'", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // TimeFormat　誤差対応
            System.DateTime convertingTime = Utility.ConvertDate(System.DateTime.Now);
            // The date is built from its parts without zero padding, so 5 March 2014 09:07:03.040
            // becomes '2014/3/5 9:7:3.040'. The Millisecond part is always printed with three digits.
            updateSql.AppendFormat(",LastUpdateDate='{0}/{1}/{2} {3}:{4}:{5}.{6:000}'", convertingTime.Year, convertingTime.Month, convertingTime.Day, convertingTime.Hour, convertingTime.Minute, convertingTime.Second, convertingTime.Millisecond);

            // Returns only the assignment list, such as
            // Name='a',ThreadId='7',LastUpdateDate='...', with no UPDATE keyword, table or WHERE
            // clause. The record is not cleared here, so ResetDiff must follow a successful write
            // or the same columns appear again.
            return updateSql.ToString();
        }

        /// <summary>
        /// 差分管理配列をクリアする
        /// （Insert、Selectなどの処理を行ったとき）
        /// </summary>
        public void ResetDiff()
        {
            // Leaves m_IgnoreDiffFlag and ExtendedParameters as they are.
            this.m_ValueDiff.Clear();
        }

        /// <summary>
        /// 差分管理配列を追加する
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected void AddDiff(string columnName, string typeName, object value)
        {
            // Repeats the setters' own check, so a subclass that calls AddDiff without testing
            // IgnoreDiffFlag is also muted.
            if (this.IgnoreDiffFlag == true) return;

            // Converted before it is stored, so the record holds ready SQL text rather than the
            // raw value.
            string sqlvalue = this.GetSqlValue(typeName, value);

            // DataContractSerializer creates objects without running field initializers, so a
            // deserialized model can reach this point with a null dictionary.
            if (this.m_ValueDiff == null)
            {
                this.m_ValueDiff = new Dictionary<string, string>();
            }

            //既に配列にあれば更新する(Addだとエラー判定できるが、いちいちtryをするのでTryGetValueを使用する
            string tmp = "";
            // A second assignment to the same column overwrites the first, so Name = "a" followed
            // by Name = "b" leaves only Name='b'.
            if (this.m_ValueDiff.TryGetValue(columnName, out tmp) == true)
            {
                // 差分管理要素を更新
                this.m_ValueDiff[columnName] = sqlvalue;
                return;
            }

            // 差分管理要素を追加
            this.m_ValueDiff.Add(columnName, sqlvalue);
        }

        /// <summary>
        /// 差分管理配列をコピーする
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected void CopyDiff(ModelBase source)
        {
            // The target's own record is discarded first, so afterwards it holds exactly the
            // source's entries.
            this.ResetDiff();
            foreach (var valueDiff in source.m_ValueDiff)
            {
                // Add cannot hit a duplicate key here, because ResetDiff has just emptied the
                // dictionary.
                this.m_ValueDiff.Add(valueDiff.Key, valueDiff.Value);
            }
        }


        /// <summary>
        /// Sql内に設定する値を返す
        /// </summary>
        /// <param name="value"></param>
        private string GetSqlValue(String typeName, object value)
        {
            // A null value gives the bare keyword NULL, never a quoted string, whatever the type
            // name.
            if (value == null)
                return "NULL";

            string ret;

            switch (typeName)
            {
                case "System.String":
                    // Single quotes are doubled, so O'Neil becomes 'O''Neil'.
                    ret = String.Format("'{0}'", ((String)value).Replace("'", "''").ToString());
                    break;
                case "System.DateTime":
                    // TimeFormat　誤差対応
                    System.DateTime convertingTime = ZenvoNor.Utility.ConvertDate((DateTime)value);
                    // Passes the value through Utility.ConvertDate and then uses the same unpadded
                    // layout as LastUpdateDate.
                    ret = String.Format("'{0}/{1}/{2} {3}:{4}:{5}.{6:000}'", convertingTime.Year, convertingTime.Month, convertingTime.Day, convertingTime.Hour, convertingTime.Minute, convertingTime.Second, convertingTime.Millisecond);
                    break;
                case "System.DateTime?":
                    // The value is not null here, because null returned above; a boxed Nullable
                    // that has a value unboxes back to DateTime?.
                    System.Nullable<System.DateTime> convertingTime_n = (System.Nullable<System.DateTime>)value;
                    System.DateTime convertingTime_n2 = ZenvoNor.Utility.ConvertDate(convertingTime_n.Value);
                    ret = String.Format("'{0}/{1}/{2} {3}:{4}:{5}.{6:000}'", convertingTime_n2.Year, convertingTime_n2.Month, convertingTime_n2.Day, convertingTime_n2.Hour, convertingTime_n2.Minute, convertingTime_n2.Second, convertingTime_n2.Millisecond);
                    break;
                case "System.Uri":
                    ret = String.Format("'{0}'", value.ToString().Replace("'", "''"));
                    break;
                // #854
                case "System.Guid":
                    ret = String.Format("'{0}'", value.ToString());
                    break;
                case "System.Boolean":
                    // Booleans become 1 or 0, unquoted.
                    ret = (((Boolean)value) ? "1" : "0");
                    break;
                case "System.Int32":
                    ret = ((Int32)value).ToString();
                    break;
                case "System.Int64":
                    ret = ((Int64)value).ToString();
                    break;
                case "System.Single":
                    ret = ((Single)value).ToString();
                    break;
                case "System.Net.IPAddress":
                    // #854
                    ret = String.Format("'{0}'", value.ToString());
                    break;
                default:
                    // Every type name not listed, including enum names such as "OsType", lands
                    // here. The value must be a boxed Int32 or an enum based on int, or the
                    // unboxing throws InvalidCastException.
                    ret = ((Int32)value).ToString();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// モデルの指定された ModelBase 子クラス型を新たしく生成し
        /// 自分自身と同じ値の入ったオブジェクトを生成します。
        /// 大量に存在モデルクラスのプロパティを
        /// 地道にコピーしなくても 1 行で対応できるように作られています。
        /// </summary>
        /// <typeparam name="T">生成するモデルクラスのジェネリックカッコ内型名</typeparam>
        private T Clone<T>() where T : ModelBase, new()
        {
            // The new() constraint is what lets the empty copy be built here.
            T ret = new T();

            // The cast (T)this throws InvalidCastException if this object is not a T.
            Cloneable.CopyModel<T>((T)this, ret, false);

            return ret;
        }
        #region MyRegion
        /// <summary>
        /// source で指定したオブジェクトの全プロパティ値を自分自身にコピーします。
        /// </summary>
        /// <typeparam name="T">コピーするオブジェクトのジェネリックカッコ内型名</typeparam>
        /// <param name="source">コピー元オブジェクト</param>
        public void Copy<T>(T source) where T : ModelBase
        {
            // Delegates with copyDiffFlag false, so this method itself does not replace this
            // object's change record.
            this.Copy(source, false);
        }

        /// <summary>
        /// source で指定したオブジェクトの全プロパティ値を自分自身にコピーします。
        /// copyDiffFlag が指定された場合ソースオブジェクトの差分更新情報もコピーするしこのオブジェクトの差分情報を消去します。
        /// </summary>
        /// <typeparam name="T">コピーするオブジェクトのジェネリックカッコ内型名</typeparam>
        /// <param name="source">コピー元オブジェクト</param>
        /// <param name="copyDiffFlag">差分コピーフラグ</param>
        public void Copy<T>(T source, Boolean copyDiffFlag) where T : ModelBase
        {
            // Validates source through Utility.ThrowNullException before anything is copied.
            Utility.ThrowNullException(Utility.GetMethodName(), "source", new object[] { source });
            // Both casts require instances of T; if this object is not a T, the cast throws
            // InvalidCastException.
            Cloneable.CopyModel<T>((T)source, (T)this, copyDiffFlag);
            if (copyDiffFlag)
            {
                // Replaces this object's change record with a copy of the source's, so a following
                // GetUpdateString writes the source's pending columns.
                this.CopyDiff(source);
            }
        }
        #endregion

        /// <summary>
        /// destination で指定したオブジェクトの全プロパティ値を source で指定したオブジェクトの
        /// 全プロパティ値を上書きします。
        /// copyDiffFlag が指定された場合ソースオブジェクトの差分更新情報もコピーするしこのオブジェクトの差分情報を消去します。
        /// </summary>
        /// <typeparam name="T">コピーするオブジェクトのジェネリックカッコ内型名</typeparam>
        /// <param name="destination">上書き先のオブジェクト</param>
        /// <param name="source">コピー用オブジェクト</param>
        /// <param name="copyDiffFlag">差分コピーフラグ</param>
        [Obsolete( "このメソッドは廃止されます。Copy<T>( T source )を使ってください。" )]
        public void Copy<T>(T destination, T source, Boolean copyDiffFlag) where T : ModelBase
        {
            Utility.ThrowNullException(Utility.GetMethodName(), "destination", new object[] { destination });
            Utility.ThrowNullException(Utility.GetMethodName(), "source", new object[] { source });
            // Unlike the two-argument Copy, this one never calls CopyDiff; copyDiffFlag only
            // reaches Cloneable.CopyModel, and the copy acts on destination, not on this object.
            Cloneable.CopyModel<T>((T)source, (T)destination, copyDiffFlag);
        }
    }
}
