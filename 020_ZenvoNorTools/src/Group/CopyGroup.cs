/*
 * Copies an existing group found by its path. ParseParams takes a required source path and an
 * optional destination name. Invoke then looks the source up in the group view and checks that it
 * exists and is of the General type. If a destination name was given, the copy is made with that
 * name; otherwise only the source identifier is passed.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Encrypt;
using ZenvoNor.Model;
using ZenvoNor.Tools.Group;

namespace ZenvoNor.Tools.Group
{
    /// <summary>コマンド[CopyGroup]を表します。</summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 2)]

    internal class CopyGroup : CommandBase
    {
        private System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        private string sourceName = "";
        private string destinationName = "";

        /// <summary>
        /// パラメータを解析します。
        /// </summary>
        /// <param name="args">コマンド入力文字列。</param>
        /// <returns>処理が正常に終了した場合はtrueを返します。</returns>
        protected override bool ParseParams(string[] args)
        {
            // One or two positional parameters are allowed: the source path, and optionally a
            // destination name.
            if (this.CommandParams.Length < 1 || this.CommandParams.Length > 2)
            {
                this.ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            if (string.IsNullOrEmpty(this.CommandParams[0]))
            {
                this.ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "SourceName");
                return false;
            }
            this.sourceName = this.CommandParams[0];
            // An empty second parameter counts as omitted, so destinationName stays empty.
            if (this.CommandParams.Length == 2 && !string.IsNullOrEmpty(this.CommandParams[1]))
            {
                this.destinationName = this.CommandParams[1];
            }
            return true;
        }
        /// <summary>
        /// グループをコピーします。
        /// </summary>
        protected override string Invoke()
        {
            ServerGroup sourceSG = null;
            try
            {
                // Forward slashes are turned into backslashes before the lookup, so "a/b" is
                // looked up as "a\b".
                sourceSG = Context.Instance.Proxy.QueryGroupByPath(ViewType.GroupView, this.sourceName.Replace("/","\\"));
            }
            catch
            {
                // Any failure during the lookup is reported as not found, and the original
                // exception is discarded.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, sourceName));
            }
            if (sourceSG == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, this.sourceName));
            }
            // Groups of any type other than General are refused, and the error shows the actual
            // type.
            if (sourceSG.Type != ServerGroupType.General)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, sourceName, sourceSG.Type));
            }

            // With no destination name, the copy gets only the source identifier.
            if (!string.IsNullOrEmpty(this.destinationName))
            {
                Context.Instance.Proxy.CopyGroupWithName(sourceSG.Identifier, this.destinationName);
            }
            else
            {
                Context.Instance.Proxy.CopyGroup(sourceSG.Identifier);
            }
            return null;
        }
    }
}
