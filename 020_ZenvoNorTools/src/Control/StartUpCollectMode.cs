/*
 * Stores the startup collect mode chosen on the command line in the configuration database.
 * ParseParams turns the single on/off parameter into the value kept in startupMode. Invoke writes
 * that value under the Startup_Collect_Mode key of the GeneralParameter table inside one
 * transaction, creating the row when it is absent and updating it otherwise. ParseParams must run
 * before Invoke, since Invoke only reads the field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.ConfigurationManagement.Dao;
using ConfigurationManagement = ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Tools.Control
{
    [CommandAttribute("startup-collect-mode", Help = "COMMANDStartUpCollectMode",
         Description = "TargetStartUpCollectMode")]
    [CommandAttribute("startup collect mode", Alias = "startup-collect-mode")]
    [CommandConstantsAttribute(MinParamNumber = 1, MaxParamNumber = 2, PollingInterval = 3000)]
    [UcConnection(Inhibit = true)]
    class StartUpCollectMode : CommandBase
    {
        /// <summary>
        /// Value to store: CollectAll for on, false for off; it is reset to empty at the start of
        /// each parse.
        /// </summary>
        private string startupMode;
        
        #region Override Method
        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args">引数 List<string></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            startupMode = String.Empty;
            // Exactly one parameter is accepted here; any other count throws ArgumentException
            // with the parameter-count message.
            if (CommandParams.Length != 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError));
            }

            // Matching ignores case, so ON or Off are accepted; any other word throws with the
            // unknown-value message naming the word.
            if( CommandParams[0].ToLower() == "on" )
            {
                startupMode = "CollectAll";
            }
            else if( CommandParams[0].ToLower() == "off" )
            {
                startupMode = "false";
            }
            else
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", CommandParams[0]));
            }
            return true;
        }

        /// <summary>
        /// Commandボディの実装
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // DBに値を書き込む
            using (ConfigurationManagement.Transaction con = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                GeneralParameter dao = con.GetDao<GeneralParameter>();
                // Read returns null when the key has never been stored, which selects the create
                // branch below.
                ZenvoNor.Model.GeneralParameter dataEntity = dao.Read("Startup_Collect_Mode");

                if (dataEntity == null)
                {
                    dataEntity = new ZenvoNor.Model.GeneralParameter();
                    dataEntity.ParameterKey = "Startup_Collect_Mode";
                    dataEntity.Value = this.startupMode;

                    dao.Create(dataEntity);
                }
                else
                {
                    dataEntity.Value = this.startupMode;
                    dao.Update(dataEntity);
                }

                // The Create or Update is committed only here; an exception before this line
                // leaves the using block without a commit.
                con.Commit();
            }

            Logger.CompleteMessage();

            return null;
        }
        #endregion
    }
}
