/*
 * Reads NetApp aggregates through the ONTAP aggr-list-info request and exposes each one as a
 * StorageProfile model. SSCObjectBase holds the model instance, and Aggregate's properties read
 * and write it, so building an Aggregate fills the profile that ToModel returns. Every lookup goes
 * through NaElementToList, which issues one request, optionally narrowed by name, and builds an
 * Aggregate for each returned element that has a uuid. EnumerateWithVolume then pairs each
 * aggregate with the volumes read through VolumeReader, matching them by name.
 */
using ZenvoNor.Model;
using ZenvoNor.Provider.Properties;
using Resources = ZenvoNor.Provider.NetApp.Properties.PlugInResources;
using NetApp.Manage;
using System;
using System.Collections.Generic;

using StorageProfile = ZenvoNor.Model.StorageProfile;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// ModelBaseをラップするオブジェクトのベース。
    /// 業務層で製造したModelBaseをラップする。
    /// </summary>
    /// <typeparam name="T">ラップするModelBaseのサブタイプ</typeparam>
    internal abstract class SSCObjectBase<T> : ObjectBase where T : ModelBase
    {
        // ラップされているModelBase
        protected T sscObj = default(T);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SSCObjectBase()
        {
            // Creates T through its public parameterless constructor at run time. Aggregate's
            // constructor calls this implicitly, so each Aggregate starts with a new
            // StorageProfile.
            sscObj = (T)System.Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">ラップするModelBaseのサブタイプ</param>
        public SSCObjectBase(T model)
        {
            // Wraps the given model instead of creating a new one.
            sscObj = model;
        }

        /// <summary>
        /// このオブジェクトがラップするModelBaseのサブタイプを返す
        /// </summary>
        /// <returns>ラップしているModelBaseのサブタイプ。</returns>
        public T ToModel()
        {
            // Returns the wrapped instance itself, so later property sets on the wrapper still
            // show in it.
            return sscObj;
        }
    }

    /// <summary>
    /// Aggregate(ストレージ上のボリュームを束ねる領域)に関して。
    /// </summary>
    internal class Aggregate : SSCObjectBase<StorageProfile>
    {
        /// <summary>
        /// このアグリゲートの名称
        /// </summary>
        public string Name
        {
            get { return sscObj.Name; }
            set { sscObj.Name = value; }
        }

        /// <summary>
        /// アグリゲートに振られているUUID
        /// </summary>
        public string Uuid
        {
            // The aggregate UUID is stored in the profile's PoolId.
            get { return sscObj.PoolId; }
            set { sscObj.PoolId = value; }
        }

        /// <summary>
        /// このアグリゲートのサイズ(MB)
        /// </summary>
        public int Size
        {
            get { return sscObj.Size; }
            set { sscObj.Size = value; }
        }

        /// <summary>
        /// このアグリゲートの割当量(MB)
        /// </summary>
        public int Usage
        {
            get { return sscObj.Usage; }
            set { sscObj.Usage = value; }
        }

        /// <summary>
        /// アグリゲート配下に入っているボリュームの名称一覧
        /// </summary>
        public List<string> ContainVolumeNames { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sess">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <param name="elm">情報収集結果を取り込むNaElementインスタンス</param>
        public Aggregate(ONTAP sess, NaElement elm)
        {
            this.session = sess;
            Name = elm.GetChildContent("name");
            Uuid = elm.GetChildContent("uuid");
            // The size-total text goes through NetAppUtility.B2M before it is stored.
            Size = NetAppUtility.B2M(elm.GetChildContent("size-total"));
            // size-used is optional; when it is absent, Usage keeps the default of the new
            // profile.
            if (elm.GetChildByName("size-used") != null)
            {
                Usage = NetAppUtility.B2M(elm.GetChildContent("size-used"));
            }
            ContainVolumeNames = new List<string>();
            // Collects the name of each child under the volumes element; EnumerateWithVolume later
            // matches volumes against these names.
            NaElement volNames = elm.GetChildByName("volumes");
            foreach (NaElement volName in volNames.GetChildren())
            {
                ContainVolumeNames.Add(volName.GetChildContent("name"));
            }
        }

        /// <summary>
        /// アグリゲートのUUIDを利用して情報収集を行う
        /// </summary>
        /// <param name="session">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <param name="uuid">取得したいアグリゲートのUUID</param>
        /// <returns>情報取得結果。見つからなかったらnullを返す</returns>
        public static Aggregate GetByUuid(ONTAP session, string uuid)
        {
            List<Aggregate> all = NaElementToList(session, null);
            // Lists every aggregate and compares UUIDs ignoring case under the current culture.
            // Find returns null when none matches.
            return all.Find(delegate(Aggregate aggr) { return aggr.Uuid.Equals(uuid, StringComparison.CurrentCultureIgnoreCase); });
        }

        /// <summary>
        /// アグリゲートの名称を利用して情報収集を行う
        /// </summary>
        /// <param name="session">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <param name="name">取得したいアグリゲートの名称</param>
        /// <returns>情報取得結果。アグリゲートが見つからなかったらnullを返す</returns>
        public static Aggregate GetByName(ONTAP session, string name)
        {
            try
            {
                // Passing the name narrows the request, and the first aggregate returned is the
                // result.
                return NaElementToList(session, name)[0];
            }
            catch (OperationException ex)
            {
                // An OperationException wrapping an NaApiFailedException with error number 13040
                // becomes a null result; any other exception is rethrown unchanged.
                if ((ex.InnerException is NaApiFailedException) && (((NaApiFailedException)ex.InnerException).ErrorNo == 13040))
                {
                    return null;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 情報収集を行う
        /// </summary>
        /// <param name="sess">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <returns>情報収集結果</returns>
        public static List<Aggregate> Enumerate(ONTAP sess)
        {
            return NaElementToList(sess, null);
        }

        /// <summary>
        /// 配下にボリュームを持ったアグリゲートリストを作る
        /// </summary>
        /// <typeparam name="T">ボリュームの型</typeparam>
        /// <param name="session">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <returns>配下にボリュームを持ったアグリゲートリスト</returns>
        public static Dictionary<Aggregate, List<T>> EnumerateWithVolume<T>(ONTAP session) where T : IVolumeMember, new()
        {
            List<Aggregate> aggregates = Enumerate(session);
            List<T> volumes = VolumeReader.Enumerate<T>(session);
			Dictionary<Aggregate, List<T>> result = new Dictionary<Aggregate, List<T>>();
            foreach (Aggregate aggr in aggregates)
            {
                // Every aggregate gets an entry, even when none of its volume names match a
                // volume.
                result.Add(aggr, new List<T>());
                foreach (string volName in aggr.ContainVolumeNames)
                {
                    // Volume names must match exactly and case-sensitively; names with no matching
                    // volume are dropped.
                    T vol = volumes.Find(delegate(T vol1) { return vol1.Name == volName; });
                    if (vol != null) result[aggr].Add(vol);
                }
            }
            return result;
        }

        /// <summary>
        /// アグリゲート情報収集のAPIリクエストを発行し、そのレスポンスを扱いやすい形に加工する
        /// </summary>
        /// <param name="sess">情報収集が発生する際に利用するONTAPセッションのインスタンス</param>
        /// <param name="name">取得したいアグリゲートの名称</param>
        /// <returns>情報収集結果</returns>
        internal static List<Aggregate> NaElementToList(ONTAP sess, string name)
        {
            NaElement req = new NaElement("aggr-list-info");
            // A null name leaves the request unfiltered, so all aggregates are returned.
            if (name != null)
            {
                req.AddNewChild("aggregate", name);
            }

            NaElement res = sess.Invoke(req);
            List<Aggregate> aggregates = new List<Aggregate>();
            // The response is read two levels deep; only second-level elements that have a uuid
            // child become Aggregates.
            foreach (NaElement aggregate in res.GetChildren())
            {
                foreach (NaElement aggr in aggregate.GetChildren())
                {
                    if (aggr.GetChildContent("uuid") != null)
                    {
                        aggregates.Add(new Aggregate(sess, aggr));
                    }
                }
            }
            return aggregates;
        }
    }
}
