/*
 * Deletes server definitions from a general server group: either the named hosts or, when no host
 * is named, every host in the group. ParseParams stores the group path, the lower-cased host names
 * and the -i confirmation switch. Invoke optionally asks for confirmation, loads the group,
 * deletes matching definitions one by one and reports a named host that was not found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Host
{
    /// <summary>
    /// クライアント管理のコマンド実行クラスです。
    /// </summary>
    [Command("delhost", Alias = "delete host")]
    [Command("deletehost", Alias = "delete host")]
    [Command("remove host", Alias = "delete host")]
    [Command("del host", Alias = "delete host")]
    [Command("removehost", Alias = "delete host")]
    [CommandConstants(MinParamNumber = 1)]
    [Command("delete host", Help = "COMMANDDeleteHost", Description = "TargetDeleteHost")]
    internal class DeleteHost : CommandBase
    {

        /// <summary>
        /// サーバグループのパス
        /// </summary>
        private string groupPath;

        /// <summary>
        /// 削除対象のホスト名保持用バッファ
        /// </summary>
        private List<string> hostList = new List<string>();

        /// <summary>
        /// ＩＰアドレス属性値保持用配列
        /// </summary>
        string[] ipArray = new string[]{ "ipaddress", "netmask", "gateway" };

        /// <summary>
        /// 確認モード
        /// </summary>
        private bool confirm;

        /// <summary>
        /// パラメータの解析を行います。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>処理結果</returns>
        protected override bool  ParseParams(string[] args)
        {
            Logger.StartMessage();

            // サーバグループパス
            this.groupPath = "";
            this.hostList.Clear();
            this.confirm = false;

            // サーバグループパスの設定
            this.groupPath = Utility.CheckView(args[0].Replace("/", "\\"), ViewType.GroupView);

            // 必須パラメータの確認
            if (String.IsNullOrEmpty(this.groupPath))
            {
                // The path returned by CheckView must be non-empty; otherwise the group name is
                // reported as missing.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "GroupName");
                return false;
            }

            for (int i = 1; i < args.Length; i++)
            {
                // パラメータ格納用ローカル変数
                string paramLocalVariable = args[i].ToLower(CultureInfo.CurrentCulture);
                // -i turns on confirmation; every other argument is taken as a host name.
                if (paramLocalVariable.ToLower(CultureInfo.CurrentCulture) == "-i")
                {
                    Utility.CheckFlg(ref this.confirm, paramLocalVariable);
                }
                else
                {
                    // Names are stored lower-cased, so 'Web01' and 'web01' count as the same host
                    // and the second is rejected.
                    if (this.hostList.Contains(paramLocalVariable))
                    {
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterAlreadySpecify, "HostName", args[i]);
                        return false;
                    }
                    else
                    {
                        this.hostList.Add(paramLocalVariable);
                    }
                }
            }
            Logger.CompleteMessage();

            return true;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // サービスとの接続を取得します。
            UniversalConnectorServerClient client = Context.Instance.Proxy;

            //確認をとる場合
            if (this.confirm)
            {
                Console.WriteLine(Resource.Confirmation);
                string msg = Console.ReadLine();

                // Only y or Y continues. Any other answer prints the break message and deletes
                // nothing.
                if (!msg.Equals("y", StringComparison.CurrentCultureIgnoreCase))
                {
                    Console.WriteLine(Resource.Break);
                    return null;
                }

                Console.WriteLine(Resource.Continue);
            }

            ServerGroup group;
            // サーバグループ名を指定して、定義の取得を行う
            try
            {
                group = client.QueryGroupByPath(ViewType.GroupView, this.groupPath);
            }
            catch (System.Exception)
            {
                // Any failure to load the group is reported as the group not being found.
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", this.groupPath));
            }

            // 一般グループ以外が指定された場合はエラー
            if (group.Type != ServerGroupType.General)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.OnlySpecifyError, "GroupPath"));
            }

            // An empty host list means every host in the group is deleted.
            bool deleteAll = !(this.hostList.Count > 0);

            foreach (ServerDefinition m in client.EnumerateServerDefinitionOfGroup(group.Identifier))
            {
                if (!deleteAll)
                {
                    // Lower-casing matches the stored names. Each match is removed from hostList,
                    // so the names left at the end are the ones not found.
                    string hostName = m.HostName.ToLower(CultureInfo.CurrentCulture);
                    // 削除対象ホスト名リストが空でない場合は、削除対象ホスト名リストに取得したホスト名が含まれているか？
                    if (!hostList.Contains(hostName))
                    {
                        // 含まれていない場合は処理なし
                        continue;
                    }
                    else
                    {
                        // 含まれている場合はホスト名リストから削除
                        // ※全てのホスト名が削除される＝全てのホスト情報定義を取得し終わる前に処理を抜ける為
                        this.hostList.Remove(hostName);
                    }
                }

                // サーバ定義が削除される
                client.DeleteServerDefinition(m.Identifier);
                // Stops once every named host has been deleted.
                if (!deleteAll && hostList.Count == 0)
                {
                    break;
                }
            }

            foreach (string name in hostList)
            {
                // Hosts deleted before this point stay deleted. The throw ends the loop, so only
                // the first name still in the list is reported.
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound2, "HostName", name, "Group"));
            }

            Logger.CompleteMessage();

            return null;
        }
    }
}
