/*
 * Creates a logical machine profile for an existing host. ParseParams requires exactly three
 * command parameters: group path, host name and profile name. It also requires a -m value, which
 * becomes the computer system profile name, and a -uuid value that must pass Utility.IsUUID, and
 * it accepts an optional -force flag without a value. It then links the filled
 * ComputerSystemProfile into the MachineProfile. Invoke finds the host by group path and host name
 * and sends the profile and the force flag to the service.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Host
{
    /// <summary>
    /// クライアント管理のコマンド実行クラスです。
    /// </summary>
    [Command("lm create-profile", Alias = "logicalmachine create-profile")]
    [CommandConstants(MinParamNumber = 7, MaxParamNumber = 8, Options = new string[] { "-m", "-uuid", "-force" })]
    [Command("logicalmachine create-profile", Help = "COMMANDCreateLogicalMachineProfile", Description = "TargetCreateLogicalMachineProfile")]
    internal class CreateLogicalMachineProfile : CommandBase
    {
        private const string MANAGER = "-m";
        private const string UUID = "-uuid";
        private const string FORCE = "-force";
        private const string PARAM = "Parameter";

        private string groupPath;
        private string host;
        private bool force = false;
        // Both profile objects are created with the instance and filled in ParseParams; profile
        // carries compSysProfile to the service.
        private MachineProfile profile = new MachineProfile();
        private ComputerSystemProfile compSysProfile = new ComputerSystemProfile();
        private CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// パラメータの解析を行います。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>処理結果</returns>
        protected override bool  ParseParams(string[] args)
        {
            //起動パラメータが許される数を超えている場合は、エラー
            if (this.CommandParams.Length != 3)
            {
                // Reached for any count of command parameters other than three.
                this.ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            this.groupPath = CommandParams[0].Replace("/", "\\");
            this.host = CommandParams[1];
            this.compSysProfile.ProfileName = CommandParams[2];

            if (OptionParamTable.ContainsKey(CreateLogicalMachineProfile.MANAGER))
            {
                // -m must carry exactly one value; no value or several values are reported as
                // illegal.
                if (OptionParamTable[CreateLogicalMachineProfile.MANAGER].Length != 1)
                {
                    this.ParameterCheckErrorString = String.Format(culture, Resource.IllegalValueError, CreateLogicalMachineProfile.PARAM, CreateLogicalMachineProfile.MANAGER);
                    return false;
                }
                this.compSysProfile.Name = OptionParamTable[CreateLogicalMachineProfile.MANAGER][0];
            }
            else
            {
                // -m cannot be omitted.
                this.ParameterCheckErrorString = String.Format(culture, Resource.NotOmissible, CreateLogicalMachineProfile.MANAGER);
                return false;
            }

            if (OptionParamTable.ContainsKey(CreateLogicalMachineProfile.UUID))
            {
                if (OptionParamTable[CreateLogicalMachineProfile.UUID].Length != 1)
                {
                    this.ParameterCheckErrorString = String.Format(culture, Resource.IllegalValueError, CreateLogicalMachineProfile.PARAM, CreateLogicalMachineProfile.UUID);
                    return false;
                }
                // The value is checked with IsUUID before it reaches the Guid constructor, and a
                // rejected value is named in the error.
                if (!Utility.IsUUID(OptionParamTable[CreateLogicalMachineProfile.UUID][0]))
                {
                    this.ParameterCheckErrorString = String.Format(culture, Resource.IllegalValueError, CreateLogicalMachineProfile.PARAM, OptionParamTable[CreateLogicalMachineProfile.UUID][0]);
                    return false;
                }
                this.compSysProfile.Uuid = new Guid(OptionParamTable[CreateLogicalMachineProfile.UUID][0]);
            }
            else
            {
                // -uuid cannot be omitted either.
                this.ParameterCheckErrorString = String.Format(culture, Resource.NotOmissible, CreateLogicalMachineProfile.UUID);
                return false;
            }

            if (OptionParamTable.ContainsKey(CreateLogicalMachineProfile.FORCE))
            {
                // -force is a switch, so giving it any value is an error.
                if (OptionParamTable[CreateLogicalMachineProfile.FORCE].Length > 0 )
                {
                    this.ParameterCheckErrorString = String.Format(culture, Resource.IllegalValueError, CreateLogicalMachineProfile.PARAM, CreateLogicalMachineProfile.FORCE);
                    return false;
                }
                this.force = true;
            }

            // The machine profile takes the same profile name as the computer system profile.
            this.profile.ProfileName = this.compSysProfile.ProfileName;
            this.profile.ComputerSystemProfile = this.compSysProfile;

            return true;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke()
        {
            // 指定されたグループパス、ホスト名からホスト定義の検索を行う
            ServerDefinition serverDefinition = Utility.SearchHost(this.groupPath, this.host);

            // SearchHost resolves the host from the path and name, and the force flag is passed
            // through unchanged.
            Context.Instance.Proxy.CreateLogicalMachineProfile(serverDefinition.Identifier, this.profile, this.force);
            return null;
        }
    }
}
