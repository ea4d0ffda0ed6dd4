/*
 * Shared base for provider operations that run a storage array's command-line tool, parse its text
 * output with regular expressions, and bring the configuration database in line with it through
 * the DAOs of a Transaction. ExecuteCmd runs the tool and returns its standard output. The parsers
 * (AnalyzeSPData, AnalyzePortListData, GetSGData, GetLUNData, GetThinLUNData, GetRGData,
 * GetStoragePoolData) turn that text into the small structs below or into StorageProfile lists.
 * The session-taking Analyze*Data methods then create, update, connect or disconnect DiskArray,
 * DevicePort, DiskController, Parts and DiskVolume records, and return the names or numbers they
 * saw. The Delete* methods use those returned lists to remove records, or mark them
 * delete-pending. CreateHbaInfo collects delete-pending HBAs and volumes into two instance lists,
 * which the message builders read afterwards.
 */
using System;
using System.Linq;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
  /// <summary>
  /// Worker does nothing here, so the work of this class is in its protected helpers. Most helpers
  /// are static and take the Transaction as a parameter. The ones that are instance methods
  /// (ExecuteCmd, CreateHbaInfo, ConvertedStorage, the storage pool and thin LUN collectors, and
  /// the message builders) either run the command-line tool or use the two delete-pending lists.
  /// </summary>
  public class ClarixProviderBase :  OperationBase
  {
    //--------------------------------------------------------------------------
    //  Class Constants
    //--------------------------------------------------------------------------
    #region
    private const int FAILOVERMODE_DEFAULT = 4;
    /// <summary>
    /// ExecuteCmd puts a nonzero exit code into CliErrorException, and callers compare the
    /// exception's ErrId with this value. When they match, the command is treated as unavailable
    /// and the caller skips it or tries another command.
    /// </summary>
    private const int CLI_ERROR_COMMAND_NOT_SUPPORTED = 19920;
    /// <summary>
    /// Written as a decimal string into DiskArray.Manufacturer by AnalyzeArrayData, and only when
    /// that field is null or empty.
    /// </summary>
    private const int MANUFACTURER_EMC = 1139;
    /// <summary>
    /// One storage group parsed by GetSGData. The HBAs logged into the group are in hba and its LUN
    /// mappings are in lun. Both lists are always created, even when the group has neither.
    /// </summary>
    protected struct sgInfo
    {
        public String sg;
        public List<hbaInfo> hba;
        public List<lunInfo> lun;
    }
    /// <summary>
    /// One HBA line of a storage group. wwnn and wwpn are already in hyphen form from ToHyphen.
    /// storageProcessor holds "SP A" or "SP B", and portnum holds one or two digits, both taken
    /// straight from the regex.
    /// </summary>
    protected struct hbaInfo
    {
        public String wwnn;
        public String wwpn;
        public String storageProcessor;
        public String portnum;
    }
    /// <summary>
    /// A pair of array LUN number (alu) and host LUN number (hlu), kept as text. In the instance
    /// overload of AnalyzeSGData, each field instead holds a comma-joined list for a whole storage
    /// group, and the two lists are in matching order.
    /// </summary>
    protected struct lunInfo
    {
        public String alu;
        public String hlu;
    }
    /// <summary>
    /// One HBA block from the port listing, produced by AnalyzePortListData. hostname keeps only
    /// the text before the first dot of the server name.
    /// </summary>
    protected struct portListInfo
    {
        public String wwnn;
        public String wwpn;
        public String hostname;
        public String sg;
    }

    /// <summary>
    /// Pairs a database volume with the LUN number that CreateHbaInfo copied from
    /// StorageProfile.IndexId. When no volume matched the profile, diskVolume is null.
    /// </summary>
    protected struct diskVolumeInfo
    {
        public DiskVolume diskVolume;
        public int lun;
    }

    // CreateHbaInfoメソッドで削除中のDisk Volumeが見つかったときにここに追加される
    protected List<DiskVolume> DiskVolumeIsDeletePendingList { get; private set; }

    // CreateHbaInfoメソッドで削除中のHBAが見つかったときにここに追加される
    protected List<Parts> HBAIsDeletePendingList { get; private set; }
    #endregion

    //--------------------------------------------------------------------------
    //  Basic methods of the class
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// クラスのコンストラクタです。
    /// </summary>
    /// <param name="manager">Clarix OperationBaseのマネージャ</param>
    /// <param name="cancelSupported">Clarix Operationの中断の指示のサポートの有無</param>
    protected ClarixProviderBase(Manager manager, bool cancelSupported)
      : base(manager, cancelSupported)
    {
        // Both lists are created here, so CreateHbaInfo and the message builders can use them
        // without null checks.
        DiskVolumeIsDeletePendingList = new List<DiskVolume>();
        HBAIsDeletePendingList = new List<Parts>();
    }
    #endregion

    //--------------------------------------------------------------------------
    //  Worker method of the class
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// Operationで定義されたところの一連の処理を行います。
    /// 
    /// ここでは何も行いません。
    /// </summary>
    protected override void Worker()
    {
    }
    #endregion

    //--------------------------------------------------------------------------
    //  Utility methods of the class
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// レジストリの存在チェック
    /// HKEY_LOCAL_MACHINE/SOFTWARE/EMCのレジストリを参照して、正常にCLIがインストールされているか確認する
    /// </summary>
    protected static void ExistRegistry()
    {
      // Only checks that the key exists; no value under it is read. The key is closed at once
      // because it is used only as a presence test.
      RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\EMC\Navisphere CLI");
      if (key == null)
      {
        // 必要なソフトウェアがインストールされていないのでエラーを返す
        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorManagerNotFound);
        throw new OperationException(Resources.ErrorManagerNotFound);
      }
      key.Close();
    }

    /// <summary>
    /// Clarixストレージ装置の登録処理で
    /// Clarixのマネージャが可用性のため複数登録できないのでチェック
    /// </summary>
    /// <param name="manager">Managerオブジェクト</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>結果</returns>
    protected static void DuplicateManager(Manager manager, Transaction session)
    {
      // Refuses a new registration whenever any stored manager already has the ClarixStorage type,
      // whichever manager that is. The error message is formatted with the type of the manager
      // being registered.
      ZenvoNor.ConfigurationManagement.Dao.Manager managerDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
      IEnumerable<Manager> managers = managerDao.Enumerate();
      foreach (Manager El in managers)
      {
        if (ManagerType.ClarixStorage == El.Type)
        {
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
          throw new OperationException(string.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
        }
      }
    }
    
    /// <summary>
    /// CLIコマンド実行
    /// </summary>
    /// <param name="name">CLIコマンド名</param>
    /// <param name="arguments">CLI引数</param>
    /// <param name="argumentmessage">出力用CLI引数</param>
    /// <returns>結果</returns>
    protected string ExecuteCmd(String name, String arguments, String argumentmessage)
    {
      int exitCode;
      string output;

      // A failure to start the process or to read its output is turned into a CliErrorException
      // that carries only the exception's message. Callers therefore catch one exception type for
      // both launch failures and nonzero exit codes.
      try
      {
        // The trace uses argumentmessage and never arguments, so callers can pass a masked copy of
        // the command line (ConvertedStorage replaces the password with asterisks) while the real
        // one is sent to the process.
        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceExecuteCmd, name, argumentmessage));
        ProcessStartInfo psi = new ProcessStartInfo();
        psi.FileName = name;
        // Standard error is redirected and drained in the background, then discarded. Only standard
        // output is returned or passed to CliErrorException.
        psi.RedirectStandardInput = false; // 重定向が不要な場合は、設定しない。
        psi.RedirectStandardError = true; // Errorの出力をストリームで取得する。
        psi.RedirectStandardOutput = true; // WriteLine()の出力をストリームで取得する。
        psi.UseShellExecute = false; // シェル機能を使用しないなら、falseにして直接起動する。
        psi.CreateNoWindow = true; // コンソール・アプリケーションのとき、新しいウィンドウを開かない。
        psi.Arguments = arguments;
        Process cmd = Process.Start(psi);
        cmd.BeginErrorReadLine();
        // Standard output is read to the end before WaitForExit. A child that writes more than the
        // pipe buffer holds would otherwise stay blocked on its write while this thread waits for
        // it to exit.
        output = cmd.StandardOutput.ReadToEnd();
        cmd.WaitForExit();
        exitCode = cmd.ExitCode;
      }
      catch (Exception e)
      {
        throw new CliErrorException(e.Message);
      }

      // A nonzero exit code is reported together with the captured standard output, so callers can
      // inspect both. When the exit code is zero, the output is returned as is, even if it is
      // empty.
      if (exitCode != 0)
      {
        throw new CliErrorException(exitCode, output);
      }
      return output;
    }

    /// <summary>
    /// コマンドライン引数を1つの引数として引用符で囲む
    /// </summary>
    /// <param name="value">引数の値</param>
    /// <returns>引用符で囲んだ引数</returns>
    protected static string QuoteArgument(string value)
    {
      // Escapes the value for Windows command-line parsing. Any run of backslashes right before a
      // double quote is doubled, and the quote becomes \". For example, a"b becomes a\"b and a\"b
      // becomes a\\\"b. A null value is treated as empty, so the result is "".
      string escaped = Regex.Replace(value ?? "", @"(\\*)""", @"$1$1\""");
      // Trailing backslashes are doubled because a closing quote is appended next. Without this,
      // that quote would be read as escaped: c:\dir\ becomes "c:\dir\\", which parses back to
      // c:\dir\.
      escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
      return "\"" + escaped + "\"";
    }

    /// <summary>
    /// Hba取得処理
    /// </summary>
    /// <param name="hbaWwpn">HBAと同名の文字列</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>Partsオブジェクト</returns>
    protected static Parts GetPartsByName(string hbaWwpn, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.Parts parts = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>();
      // Scans every HBA-type Parts record in the database on each call, with no caching. The
      // search is a case-sensitive Equals on Address, so callers must pass the WWPN in the same
      // hyphen form that is stored.
      IEnumerable<Parts> partsList = parts.Enumerate(PartsType.Hba);

      foreach (Parts partsModel in partsList)
      {
        if (hbaWwpn.Equals(partsModel.Address))
        {
          return partsModel;
        }
      }
      return null;
    }

    /// <summary>
    /// DiskArrayオブジェクト同一検索
    /// </summary>
    /// <param name="diskArrayList">DiskArrayオブジェクトリスト</param>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <returns>true:  DiskArrayオブジェクトと同名のDiskArrayオブジェクトあり</returns>
    ///          false:  DiskArrayオブジェクトと同名のDiskArrayオブジェクトなし</param>
    protected static bool IsDiskArrayByName(List<DiskArray> diskArrayList, DiskArray diskArray)
    {
      // Name equality is exact and case-sensitive. DeleteDiskArray uses this check to decide which
      // stored arrays to keep.
      foreach (DiskArray diskArrayModel in diskArrayList)
      {
        if (diskArrayModel.Name.Equals(diskArray.Name))
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DevicePortオブジェクト名検索
    /// </summary>
    /// <param name="portName">Port名</param>
    /// <param name="devicePortDBList">DevicePortオブジェクト名リスト</param>
    protected static DevicePort GeDevicePortByName(string portName, List<DevicePort> devicePortDBList)
    {
      // The name match is case-insensitive under the current culture, so "SP A:0" finds "sp a:0".
      // The first match is returned, or null when there is none.
      return devicePortDBList.Find(delegate(DevicePort devicePortModel) {
        return devicePortModel.Name.Equals(portName, StringComparison.CurrentCultureIgnoreCase);
      });
    }

    /// <summary>
    /// Port検索
    /// </summary>
    /// <param name="spPortNameList">Port名リスト</param>
    /// <param name="diskControllerModel">DevicePortオブジェクト</param>
    /// <returns>true:  Port名からDevicePortオブジェクトを検索して一致する名称あり</returns>
    ///         false:  Port名からDevicePortオブジェクトを検索して一致する名称なし</param>
    protected static bool IsDevicePortByName(List<string> spPortNameList, DevicePort devicePortModel)
    {
      // Used by DeleteDevicePort to keep a stored port when its name appears in the list, compared
      // the same case-insensitive way as GeDevicePortByName.
      return (spPortNameList.Any<string>(x => x.Equals(devicePortModel.Name, StringComparison.CurrentCultureIgnoreCase)));
    }

    /// <summary>
    /// DiskControllerオブジェクト名検索
    /// </summary>
    /// <param name="diskController">DiskControllerオブジェクト</param>
    /// <param name="diskControllerDBList">DiskControllerオブジェクト名リスト</param>
    protected static DiskController GetDiskControllerByName(DiskController diskController, List<DiskController> diskControllerDBList)
    {
      // The case-sensitive comparison expects controller names built the way AnalyzeSGData builds
      // them: group(arrayName/SP name/port), for example SG1(ARR1/SP A/0).
      foreach (DiskController diskDBController in diskControllerDBList)
      {
        if (diskController.Name.Equals(diskDBController.Name))
        {
          return (diskDBController);
        }
      }
      return (null);
    }

    /// <summary>
    /// SG検索
    /// </summary>
    /// <param name="diskControllerNameList">SG名リスト</param>
    /// <param name="diskControllerModel">DiskControllerオブジェクト</param>
    /// <returns>true:  SG名からDiskControllerオブジェクトを検索して一致する名称あり</returns>
    ///         false:  SG名からDiskControllerオブジェクトを検索して一致する名称なし</param>
    protected static bool IsDiskControllerByName(List<string> diskControllerNameList, DiskController diskController)
    {
      // DeleteDiskController uses this check to keep a controller when its exact name is in the
      // list that AnalyzeSGData returned.
      foreach (string sgName in diskControllerNameList)
      {
        if (sgName.Equals(diskController.Name))
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskVolumeオブジェクト名検索
    /// </summary>
    /// <param name="diskVolumeNumber">Diskボリューム番号</param>
    /// <param name="diskVolumeDBList">DiskVolumeオブジェクト名リスト</param>
    protected static DiskVolume GetDiskVolumeByNumber(int diskVolumeNumber, List<DiskVolume> diskVolumeDBList)
    {
      // Linear search on Number that returns the first match or null. Numbers are expected to be
      // unique within one array's volume list.
      foreach (DiskVolume diskVolume in diskVolumeDBList)
      {
        if (diskVolumeNumber == diskVolume.Number)
        {
          return (diskVolume);
        }
      }
      return (null);
    }

    /// <summary>
    /// Diskボリューム番号検索
    /// </summary>
    /// <param name="diskVolumeNumber">Diskボリューム番号</param>
    /// <param name="lunInfo">LunInfoオブジェクトのリスト</param>
    /// <returns>true:  Diskボリューム番号からLunInfoオブジェクトのリストを検索して一致する番号あり</returns>
    ///         false:  Diskボリューム番号からLunInfoオブジェクトのリストを検索して一致する番号なし</param>
    protected static StorageProfile GetDiskVolumeByNumber(int diskVolumeNumber, List<StorageProfile> lunInfoList)
    {
      // Same linear search as the overload above, but over parsed StorageProfile entries. It
      // returns the first profile whose Number equals the given one.
      foreach (StorageProfile lunInfo in lunInfoList)
      {
        if (diskVolumeNumber == lunInfo.Number)
        {
          return (lunInfo);
        }
      }
      return (null);
    }

    /// <summary>
    /// DiskVolumeオブジェクト名検索
    /// </summary>
    /// <param name="diskVolumeNumber">Diskボリューム番号</param>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>DiskVolumeオブジェクト</returns>
    protected static DiskVolume GetDiskVolumeToConvert(int diskVolumeNumber, DiskArray diskArray, Transaction session)
    {
      // Looks only at volumes of this array whose Name is empty. ConvertedStorage creates its
      // replacement volumes with an empty name, so a later storage group that lists the same array
      // LUN reuses that volume instead of making another.
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolume = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
      IEnumerable<DiskVolume> diskVolumeList = diskVolume.Enumerate(diskArray);
      foreach (DiskVolume diskVolumeModel in diskVolumeList)
      {
        if (diskVolumeNumber == diskVolumeModel.Number && diskVolumeModel.Name.Equals(""))
        {
          return (diskVolumeModel);
        }
      }
      return (null);
    }

    /// <summary>
    /// DiskVolumeオブジェクト名検索
    /// </summary>
    /// <param name="diskVolumeNumberList">Diskボリューム番号リスト</param>
    /// <param name="diskVolume">DiskVolumeオブジェクト</param>
    /// <returns>true:  Diskボリューム番号からDiskVolumeオブジェクトを検索して一致する番号あり</returns>
    ///         false:  Diskボリューム番号からDiskVolumeオブジェクトを検索して一致する番号なし</param>
    protected static bool IsDiskVolumeByNumber(List<int> diskVolumeNumberList, DiskVolume diskVolume)
    {
      // DeleteDiskVolume uses this check to decide whether a stored volume still appears among the
      // LUN numbers that AnalyzeLUNData returned.
      foreach (int diskVolumeNumber in diskVolumeNumberList)
      {
        if (diskVolumeNumber == diskVolume.Number)
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskController - HBA 関連検索
    /// </summary>
    /// <param name="diskController">DiskControllerオブジェクト</param>
    /// <param name="parts">Partsオブジェクト</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>true:  関連あり</returns>
    ///         false:  関連なし</param>
    protected static bool IsDiskControllerRelation(DiskController diskController, Parts parts, Transaction session)
    {
      // A relation counts only when the HBA is linked to a controller with the same name and also
      // the same DiskArrayId. A controller of the same name on another array does not count.
      ZenvoNor.ConfigurationManagement.Dao.DiskController diskDBController = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskController>();
      IEnumerable<DiskController> diskControllerDBList = diskDBController.Enumerate(parts);
      foreach (DiskController diskDBControllerModel in diskControllerDBList)
      {
        if ((diskController.Name.Equals(diskDBControllerModel.Name)) && (diskController.DiskArrayId == diskDBControllerModel.DiskArrayId))
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskVolume - DiskController 関連検索
    /// </summary>
    /// <param name="diskVolume">DiskVolumeオブジェクト</param>
    /// <param name="diskController">DiskControllerオブジェクト</param>
    /// <param name="hluNumber">Host Logical Unit Number</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>true:  関連あり</returns>
    ///         false:  関連なし</param>
    protected static bool IsDiskVolumeRelation(DiskVolume diskVolume, DiskController diskController, int hluNumber, Transaction session)
    {
      // Looks for the volume among those connected to this controller, matching on Number. It
      // returns true when the volume is connected at all. As a side effect, the stored host LUN is
      // corrected when it differs from hluNumber.
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVol = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
      ZenvoNor.ConfigurationManagement.Dao.DiskVolumeRelation diskVolumeRelationDBList = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolumeRelation>();

      IEnumerable<DiskVolume> diskVolumeList = diskVol.Enumerate(diskController);
      foreach (DiskVolume diskVolumeDBModel in diskVolumeList)
      {
        if (diskVolume.Number.Equals(diskVolumeDBModel.Number))
        {
          DiskVolumeRelation relation = diskVolumeRelationDBList.Read(diskVolumeDBModel.Identifier, diskController.Identifier);
          // The relation's LUN cannot be changed in place here, so the volume is disconnected and
          // then connected again with the new host LUN. For example, a volume stored with Lun 3
          // and now reported at HLU 5 is reconnected at 5.
          if (hluNumber != relation.Lun)
          {
            // delete
            List<DiskVolume> dVList = new List<DiskVolume>();
            dVList.Add(diskVolume);
            diskVol.Disconnect(diskController, dVList);

            // insert
            diskVol.Connect(diskController, diskVolume, hluNumber);

            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceUpdateLun, hluNumber, diskController.Name, diskVolume.Name));
          }
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskVolume - DiskController 関連検索
    /// </summary>
    /// <param name="diskVolume">DiskVolumeオブジェクト</param>
    /// <param name="diskController">DiskControllerオブジェクト</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>true:  関連あり</returns>
    ///         false:  関連なし</param>
    protected static bool IsDiskVolumeRelation(DiskVolume diskVolume, DiskController diskController, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVol = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();

      IEnumerable<DiskVolume> diskVolumeList = diskVol.Enumerate(diskController);
      foreach (DiskVolume diskVolumeDBModel in diskVolumeList)
      {
        // Unlike the overload above, this one matches on Name, not Number, and it never changes
        // the relation.
        if (diskVolume.Name.Equals(diskVolumeDBModel.Name))
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// SPポート情報解析
    /// </summary>
    /// <param name="textData">SPポート情報</param>
    /// <returns>SP名,SPポート番号リスト</returns>
    protected static Dictionary<string, List<string>> AnalyzeSPData(string textData)
    {
      Dictionary<string, List<string>> spPortDictionary = new Dictionary<string, List<string>>();

      // Only ports whose Port Status is Online are collected. Each match needs the SP name, port
      // ID, SP UID, link status and port status lines in that order, each ending in CRLF. Two
      // online ports 0 and 1 on SP A and port 0 on SP B give {"SP A": ["0","1"], "SP B": ["0"]}.
      Regex regex = new Regex(@"SP Name: *(SP A|SP B) *\r\nSP Port ID: *(\S*) *\r\nSP UID: *\S* *\r\nLink Status: *\S* *\r\nPort Status: *Online");
      foreach (Match match in regex.Matches(textData))
      {
        String spName = match.Groups[1].Value;
        String portNumber = match.Groups[2].Value;

        // The first port seen for an SP name creates its list, and each later port of that SP is
        // appended in the order it appears in the output.
        if (spPortDictionary.ContainsKey(spName))
        {
          spPortDictionary[spName].Add(portNumber);
        }
        else
        {
          spPortDictionary.Add(spName, new List<string>());
          spPortDictionary[spName].Add(portNumber);
        }
      }
      return spPortDictionary;
    }

    /// <summary>
    /// ポートリスト情報解析
    /// </summary>
    /// <param name="textData">ポートリスト情報</param>
    /// <returns>HBA情報リスト</returns>
    protected static List<portListInfo> AnalyzePortListData(string textData)
    {

        List<portListInfo> portListInfoList = new List<portListInfo>();

        //port -listのレスポンスデータの分割
        string[] hbasinformation = textData.Split(new string[]{"Information about each HBA:"}, StringSplitOptions.RemoveEmptyEntries);

        // The 16-byte HBA UID is split into two 8-byte halves, WWNN and WWPN. The lazy
        // (?:.*\r\n)*? groups skip any lines between HBA UID, Server Name and StorageGroup Name,
        // so only the first of each within a block is captured.
        Regex regex = new Regex(@"HBA UID: *(..:..:..:..:..:..:..:..):(..:..:..:..:..:..:..:..)\r\n(?:.*\r\n)*?Server Name: *([\S ]*)\r\n(?:.*\r\n)*? *StorageGroup Name: *([\S ]*)\r\n");
        
        foreach( string output in hbasinformation )
        {
            //改行コードのみの行でない場合はマッチング対象とする
            if((output.Equals("\r\n")) == false)
            {
                Match match = regex.Match(output);
                if (match.Success == false)
                {
                    ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, string.Format("port -list analyze error ({0})", output));
                    continue;
                }

                portListInfo proinfo = new portListInfo();
                proinfo.wwnn = ToHyphen(match.Groups[1].Value);  // WWNN
                proinfo.wwpn = ToHyphen(match.Groups[2].Value);  // WWPN
                // Keeps only the host part of the server name: host01.example.local becomes
                // host01. A name with no dot is kept whole.
                proinfo.hostname = match.Groups[3].Value.Split(new Char[]{'.'})[0];   // Server Name:
                proinfo.sg = match.Groups[4].Value;  // StorageGroup Name:
                portListInfoList.Add(proinfo);
            }
        }
      return portListInfoList;
    }
    /// <summary>
    /// アレイ情報解析
    /// </summary>
    /// <param name="textData">アレイ情報</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>DiskArrayオブジェクト</returns>
    protected static DiskArray AnalyzeArrayData(string textData, DiskArray diskArray, Transaction session)
    {
      string arrayNameData = string.Empty;
      string arrayUIDData = string.Empty;

      // The first layout has Array Name and Array UID as labelled lines with at least one line
      // between them. The second layout, tried only when the first fails, takes the last 8-byte
      // colon value after a "Hostname Array UID" table header.
      Regex regex = new Regex(@"Array Name: *(\S*) *\r\n(?:.*\r\n)+ *Array UID: *(\S*) *\r\n");
      Match match = regex.Match(textData);
      if (match.Success)
      {
        arrayNameData = match.Groups[1].Value;
        arrayUIDData = match.Groups[2].Value;
      }
      else
      {
        regex = new Regex(@"Array Name: *(\S*) *\r\n(?:.*\r\n)*Hostname *Array UID(?:.*\r\n)+.*(\S\S:\S\S:\S\S:\S\S:\S\S:\S\S:\S\S:\S\S)");
        match = regex.Match(textData);
        if (match.Success)
        {
          arrayNameData = match.Groups[1].Value;
          arrayUIDData = match.Groups[2].Value;
        }
      }
      // Nothing is changed or saved unless both the name and the UID were captured as non-empty.
      // The DiskArray passed in is then returned unchanged.
      if (arrayNameData != string.Empty && arrayUIDData != string.Empty)
      {
        bool updatedDiskArray = false;
        ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
        
        // A change in either the name or the UID rewrites Name, Number, SerialNumber and Type
        // together. Update is called only when at least one field actually changed, which avoids a
        // database write on every rescan.
        if (diskArray.Name != arrayNameData || diskArray.Number != arrayUIDData)
        {
          diskArray.Name = arrayNameData;
          diskArray.Number = arrayUIDData;
          diskArray.SerialNumber = arrayUIDData;
          diskArray.Type = Resources.Clarix;
          updatedDiskArray = true;
        }
        if (string.IsNullOrEmpty(diskArray.Manufacturer))
        {
          diskArray.Manufacturer = MANUFACTURER_EMC.ToString();
          updatedDiskArray = true;
        }
        if (updatedDiskArray)
        {
          diskArrayDao.Update(diskArray, false);
        }
      }
      return diskArray;
    }

    /// <summary>
    /// SPポート情報解析
    /// </summary>
    /// <param name="textData">SPポート情報</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>SP名,SPポート番号リスト</returns>
    protected static Dictionary<string, string> AnalyzeSPPortData(string textData, DiskArray diskArray, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DevicePort devicePortDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DevicePort>();

      // Like AnalyzeSPData, but it accepts any Port Status and also captures the SP UID as two
      // halves. Only the second half (group 4) is kept, converted to hyphen form and uppercased,
      // as the port's permanent address.
      Regex regex = new Regex(@"SP Name: *(SP A|SP B) *\r\nSP Port ID: *(\S*) *\r\nSP UID: *(..:..:..:..:..:..:..:..):(..:..:..:..:..:..:..:..) *\r\nLink Status: *\S* *\r\nPort Status: *\S*");
      Dictionary<string, string> networkPortDictionary = new Dictionary<string, string>();
      foreach (Match match in regex.Matches(textData))
      {
        String spName = match.Groups[1].Value;
        String portNumber = match.Groups[2].Value;
        // The key has the form SP A:0. It is also the DevicePort name, which DeleteDevicePort
        // later matches case-insensitively. A repeated key overwrites the earlier address instead
        // of throwing.
        String key = string.Format("{0}:{1}", spName, portNumber);
        networkPortDictionary[key] = ToHyphen(match.Groups[4].Value).ToUpper();
      }

      // The stored ports are loaded once. Newly created ports are appended to this local list, so
      // a repeated name within this loop finds the port already created.
      List<DevicePort> devicePortDBList = new List<DevicePort>(devicePortDao.Enumerate(diskArray));
      foreach (KeyValuePair<string, string> kvp in networkPortDictionary)
      {
        DevicePort devicePortModel = GeDevicePortByName(kvp.Key, devicePortDBList);
        if (devicePortModel == null)
        {
          devicePortModel = new DevicePort();
          devicePortModel.ParentId = diskArray.Identifier;
          devicePortModel.Name = kvp.Key;
          devicePortModel.Type = PortType.ScsiInitiatorPort;
          devicePortModel.PermanentAddress = kvp.Value;
          devicePortDao.Create(devicePortModel);
          devicePortDBList.Add (devicePortModel);
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceAddDevicePort, devicePortModel.PermanentAddress));
        }
        else
        {
          bool updatedDevicePort = false;
          // An existing port is updated only when its permanent address changed, and its name and
          // type are left as they are.
          if (devicePortModel.PermanentAddress != kvp.Value)
          {
            devicePortModel.PermanentAddress = kvp.Value;
            updatedDevicePort = true;
          }
          if (updatedDevicePort)
          {
            devicePortDao.Update(devicePortModel);
          }
        }
      }
      return networkPortDictionary;
    }

    /// <summary>
    /// SG情報解析
    /// </summary>
    /// <param name="textData">SG情報</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <param name="spData">SP情報</param>
    /// <param name="session">Transactionオブジェクト</param>
    protected static List<string> AnalyzeSGData(string textData, DiskArray diskArray, Dictionary<string, List<string>> spData, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskController diskDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskController>();
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolume = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
      ZenvoNor.ConfigurationManagement.Dao.Parts partsDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>();

      // These lists are snapshots taken before any controller is created. The controller list is
      // reloaded after the first pass so that the second pass can find the controllers created in
      // the first.
      IEnumerable<DiskController> diskControllerDBList = diskDao.Enumerate(diskArray);
      List<DiskController> diskControllerList = new List<DiskController>(diskControllerDBList);
      IEnumerable<DiskVolume> diskVolumeDBList = diskVolume.Enumerate(diskArray);
      List<DiskVolume> diskVolumeList = new List<DiskVolume>(diskVolumeDBList);

      List<sgInfo> sgInfolist = new List<sgInfo>();
      Dictionary<string, List<DiskVolume>> removeDiskVolumeToDictionary = new Dictionary<string, List<DiskVolume>>();
      List<string> sgNameList = new List<string>();

      sgInfolist = GetSGData(textData);
      // First pass: every storage group gets one controller per online SP port reported by
      // AnalyzeSPData, named group(array/SP/port). Every name goes into sgNameList, whether it
      // existed or not, and only the missing ones are created. For example, group SG1 on array
      // ARR1 with ports SP A:0 and SP B:0 gives SG1(ARR1/SP A/0) and SG1(ARR1/SP B/0).
      foreach (sgInfo info in sgInfolist)
      {
        foreach (string spName in spData.Keys)
        {
          foreach (string page in spData[spName])
          {
            DiskController diskController = new DiskController();
            diskController.ExtendedParameters.Add("STO_SPNAME", spName);
            diskController.ExtendedParameters.Add("STO_PORTNUM", page);
            string diskControllerName = diskArray.Name + "/";
            diskControllerName += diskController.ExtendedParameters["STO_SPNAME"] + "/";
            diskControllerName += diskController.ExtendedParameters["STO_PORTNUM"];
            diskController.Name = info.sg + "(" + diskControllerName + ")";
            sgNameList.Add(diskController.Name);
            DiskController diskDBController = GetDiskControllerByName(diskController, diskControllerList);
            if (diskDBController == null)
            {
              diskController.DiskArrayId = diskArray.ElementId;
              diskDao.Create(diskController);
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceAddDiskController, diskController.Name));
            }
          }
        }
      }

      diskControllerDBList = diskDao.Enumerate(diskArray);
      diskControllerList = new List<DiskController>(diskControllerDBList);
      // Second pass: each HBA of each group is found or created by WWPN, linked to the controller
      // for its own SP and port, and that controller's LUNs are connected at their host LUN
      // numbers. An HBA whose SP port has no controller, because the port was not online, is still
      // created but left unlinked.
      foreach (sgInfo info in sgInfolist)
      {
        foreach (hbaInfo hba in info.hba)
        {
          Parts partsModel = GetPartsByName(hba.wwpn, session);
          if (partsModel == null)
          {
            partsModel = new Parts();
            partsModel.ExpandedAddress = hba.wwnn;
            partsModel.Address = hba.wwpn;
            partsModel.Name = "WWN";
            partsModel.Type = PartsType.Hba;
            // A newly seen HBA is saved as unplatformed, with the fixed name "WWN", its WWNN as
            // ExpandedAddress and its WWPN as Address.
            partsModel.ManagedStatus = ManagedStatus.UnPlatformed;
            partsDao.Create(partsModel);
            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceAddHba, partsModel.ExpandedAddress + "/" + partsModel.Address));
          }
          else
          {
            bool updatedParts = false;
            if (string.IsNullOrEmpty(partsModel.ExpandedAddress))
            {
              partsModel.ExpandedAddress = hba.wwnn;
              updatedParts = true;
            }
            // An HBA that this rescan reports again has its DeletePending bit cleared with XOR.
            // The XOR runs only after the check confirms the bit is set, so it cannot set the bit
            // by mistake.
            if ((partsModel.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
            {
              // 削除中empty状態から、正常なリスキャン結果が返ってきた場合、正常状態に戻す
              partsModel.ManagedSubStatus ^= ManagedSubStatus.DeletePending;
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceChangeManagedHba, partsModel.Address));
              updatedParts = true;
            }
            if (updatedParts)
            {
              partsDao.Update(partsModel);
            }
          }

          // The controller name is rebuilt from the HBA's own SP and port, in the same format as
          // the first pass, so that it matches one of the controllers created there.
          DiskController removeDiskControllerModel = new DiskController();
          string diskControllerName = diskArray.Name + "/";
          diskControllerName += hba.storageProcessor + "/";
          diskControllerName += hba.portnum;
          removeDiskControllerModel.Name = info.sg + "(" + diskControllerName + ")";
          DiskController diskDBController = GetDiskControllerByName(removeDiskControllerModel, diskControllerList);

          if (diskDBController != null)
          {
            PartsCollection partsCollection = new PartsCollection();
            partsCollection.Add(partsModel);
            if (IsDiskControllerRelation(diskDBController, partsModel, session) == false)
            {
              partsDao.Connect(diskDBController, partsCollection);
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceConnectedHBA, diskDBController.Name, partsModel.Address));
            }

            // The LUNs of a controller are processed only once, even when several HBAs of the same
            // group log in through the same SP port. The dictionary entry records which volumes
            // the storage group currently maps to that controller.
            if (removeDiskVolumeToDictionary.ContainsKey(diskDBController.Name) == false)
            {
              removeDiskVolumeToDictionary.Add(diskDBController.Name, new List<DiskVolume>());

              foreach (lunInfo lun in info.lun)
              {
                // Convert.ToInt32 throws on text that is not a number. GetSGData's LUN regex
                // captures digits only. A LUN number with no stored volume is skipped; it is
                // expected to be created by AnalyzeLUNData.
                int diskVolumeNumber = System.Convert.ToInt32(lun.alu);
                int hluNumber = System.Convert.ToInt32(lun.hlu);
                DiskVolume diskVolumeModel = GetDiskVolumeByNumber(diskVolumeNumber, diskVolumeList);
                if (diskVolumeModel != null)
                {
                  removeDiskVolumeToDictionary[diskDBController.Name].Add(diskVolumeModel);

                  // IsDiskVolumeRelation returns false when the volume is not yet connected, and
                  // then it is connected here. When the volume is connected but under a different
                  // host LUN, IsDiskVolumeRelation itself reconnects it.
                  if (IsDiskVolumeRelation(diskVolumeModel, diskDBController, hluNumber, session) == false)
                  {
                    diskVolume.Connect(diskDBController, diskVolumeModel, hluNumber);
                    ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceConnectedDiskVolumeWithLun, diskVolumeModel.Name, diskDBController.Name, hluNumber));
                  }
                }
              }
            }
          }
        }
      }

      // Third pass: every controller named in the first pass drops the volumes that the second
      // pass did not record for it, compared by Number. A controller that no HBA reached has all
      // of its volumes disconnected.
      foreach (string sgName in sgNameList)
      {
        DiskController diskControllerCompare = new DiskController();
        diskControllerCompare.Name = sgName;
        DiskController diskDBController = GetDiskControllerByName(diskControllerCompare, diskControllerList);

        if (diskDBController != null)
        {
          List<DiskVolume> removeDiskVolumeList = new List<DiskVolume>();

          if (removeDiskVolumeToDictionary.ContainsKey(sgName))
          {
            IEnumerable<DiskVolume> wDiskVolumeList = diskVolume.Enumerate(diskDBController);
            foreach (DiskVolume wDiskVolume in wDiskVolumeList)
            {
              if (IsDiskVolumeByNumber(wDiskVolume, removeDiskVolumeToDictionary[sgName]) == false)
              {
                removeDiskVolumeList.Add(wDiskVolume);
                diskVolume.Disconnect(diskDBController, removeDiskVolumeList);
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDisconnectedDiskVolume, wDiskVolume.Name, diskDBController.Name));
              }
            }
          }
          else
          {
            IEnumerable<DiskVolume> wDiskVolumeList = diskVolume.Enumerate(diskDBController);
            foreach (DiskVolume wDiskVolume in wDiskVolumeList)
            {
              removeDiskVolumeList.Add(wDiskVolume);
              diskVolume.Disconnect(diskDBController, removeDiskVolumeList);
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDisconnectedDiskVolume, wDiskVolume.Name, diskDBController.Name));
            }
          }
        }
      }
      // The returned names are those of every controller that should exist. DeleteDiskController
      // removes the array's other controllers.
      return sgNameList;
    }

    /// <summary>
    /// SG情報解析
    /// </summary>
    /// <param name="textData">SG情報</param>
    /// <returns>SG名，HBAリスト</returns>
    protected static List<sgInfo> GetSGData(string textData)
    {
      List<sgInfo> sgInfolist = new List<sgInfo>();

      // The output is cut at each occurrence of the word Shareable, and each resulting piece is
      // parsed as one storage group when it contains a Storage Group Name line. Pieces without
      // that line, for example the trailing text, are ignored.
      Regex regexSplit = new Regex(@"Shareable");
      string[] sgData = regexSplit.Split(textData);

      Regex regexSgName = new Regex(@"Storage Group Name: *([\S ]*)");
      // Matches lines that give the 16-byte HBA UID, then SP A or SP B, then a one- or two-digit
      // port number. The UID halves become the WWNN and the WWPN.
      Regex regexHba = new Regex(@"(..:..:..:..:..:..:..:..):(..:..:..:..:..:..:..:..) *(SP A|SP B) *(\d{1,2})");
      // Each line with two whitespace-separated numbers is read as host LUN and then array LUN.
      // For example, "    2    17" gives hlu 2 and alu 17.
      Regex regexLun = new Regex(@" {1,}(\d{1,}) {1,}(\d{1,})");
      foreach (string eachData in sgData)
      {
        Match matchSg = regexSgName.Match(eachData);
        if (matchSg.Success)
        {
          sgInfo info = new sgInfo();
          info.sg = matchSg.Groups[1].Value;
          info.hba = new List<hbaInfo>();
          info.lun = new List<lunInfo>();

          foreach (Match match in regexHba.Matches(eachData))
          {
            hbaInfo hba = new hbaInfo();
            hba.wwnn = ToHyphen(match.Groups[1].Value);  // WWNN
            hba.wwpn = ToHyphen(match.Groups[2].Value);  // WWPN
            hba.storageProcessor = match.Groups[3].Value;
            hba.portnum = match.Groups[4].Value;
            info.hba.Add(hba);
          }
          foreach (Match match in regexLun.Matches(eachData))
          {
            lunInfo lun = new lunInfo();
            lun.hlu = match.Groups[1].Value;
            lun.alu = match.Groups[2].Value;
            info.lun.Add(lun);
          }
          sgInfolist.Add(info);
        }
      }
      return sgInfolist;
    }

    /// <summary>
    /// SG情報解析
    /// Device Maskingを取得する。
    /// HBA側から取得可能なターゲット番号はわからないので
    /// Diskの存在リストをターゲット番号にも存在するものと
    /// 考え取得する。
    /// 
    /// </summary>
    /// <param name="textData">文字列</param>
    protected Dictionary<string, lunInfo> AnalyzeSGData(string textData)
    {
      // Builds, for each storage group name, its host LUN and array LUN numbers as two comma lists
      // sorted by host LUN. The two lists keep the same positions, so the nth entries of both
      // belong to the same mapping. ConvertedStorage reads only the alu list.
      Dictionary<string, lunInfo> resultSgDictionary = new Dictionary<string, lunInfo>();
      Dictionary<string, lunInfo> tempDictionary = new Dictionary<string, lunInfo>();

      Regex regex1 = new Regex(@"Shareable");
      string[] sgGetAllData = regex1.Split(textData);

      Regex regex2 = new Regex(@"Storage Group Name: *([\S ]*)");
      Regex regex3 = new Regex(@" {1,}(\d{1,}) {1,}(\d{1,})");
      foreach (string eachData in sgGetAllData)
      {
        Match match = regex2.Match(eachData);
        if (match.Success)
        {
          // DeviceMaskingName
          string sgName = match.Groups[1].Value;
          lunInfo lun = new lunInfo();
          lun.alu = "";
          lun.hlu = "";
          // Dictionary.Add throws if the same storage group name appears twice in the output.
          tempDictionary.Add(sgName, lun);

          foreach (Match eachMatch in regex3.Matches(eachData))
          {
            // Because lunInfo is a struct, lun here is a local copy. It is written back into
            // tempDictionary after every append, so the stored entry keeps up with the accumulated
            // lists.
            if (String.IsNullOrEmpty(lun.hlu))
            {
              lun.hlu = lun.hlu + eachMatch.Groups[1].Value;
              lun.alu = lun.alu + eachMatch.Groups[2].Value;
              tempDictionary[sgName] = lun;
            }
            else
            {
              lun.hlu = lun.hlu + "," + eachMatch.Groups[1].Value;
              lun.alu = lun.alu + "," + eachMatch.Groups[2].Value;
              tempDictionary[sgName] = lun;
            }
          }
        }
      }

      string[] tempHlus;
      string[] tempAlus;
      foreach (string entKey in tempDictionary.Keys)
      {
        tempHlus = tempDictionary[entKey].hlu.Split(new Char[] { ',' });
        tempAlus = tempDictionary[entKey].alu.Split(new Char[] { ',' });
        // Exchange sort on the numeric host LUN that swaps the array LUN alongside it. For
        // example, hlu "3,1,2" with alu "30,10,20" becomes "1,2,3" and "10,20,30". A group with no
        // LUNs splits into one empty string, the loop body never runs, and both results stay
        // empty.
        for (int i = 0; i < tempHlus.Length - 1; i++)
        {
          for (int j = (i + 1); j < tempHlus.Length; j++)
          {
            if (Convert.ToInt32(tempHlus[i]) > Convert.ToInt32(tempHlus[j]))
            {
              string tempHlu = tempHlus[i];
              string tempAlu = tempAlus[i];
              tempHlus[i] = tempHlus[j];
              tempAlus[i] = tempAlus[j];
              tempHlus[j] = tempHlu;
              tempAlus[j] = tempAlu;
            }
          }
        }
        lunInfo lunsortInfo = new lunInfo();
        foreach (string data in tempHlus)
        {
          if (String.IsNullOrEmpty(lunsortInfo.hlu))
          {
            lunsortInfo.hlu = data;
          }
          else
          {
            lunsortInfo.hlu = lunsortInfo.hlu + "," + data;
          }
        }
        foreach (string data in tempAlus)
        {
          if (String.IsNullOrEmpty(lunsortInfo.alu))
          {
            lunsortInfo.alu = data;
          }
          else
          {
            lunsortInfo.alu = lunsortInfo.alu + "," + data;
          }
        }
        resultSgDictionary.Add(entKey, lunsortInfo);
      }
      return resultSgDictionary;
    }

    /// <summary>
    /// LUN情報解析
    /// </summary>
    /// <param name="textData">LUN情報</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>Diskボリューム番号，HLUNリスト</returns>
    protected static List<int> AnalyzeLUNData(string textData, DiskArray diskArray, Transaction session, List<ZenvoNor.Model.StoragePool> poolList, List<StorageProfile> thinLunList)
    {
      // Returns every LUN number reported, each once. DeleteDiskVolume removes, or marks
      // delete-pending, any stored volume of the array whose number is not in this list.
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
      ZenvoNor.ConfigurationManagement.Dao.DiskPartition diskPartitionDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartition>();
      ZenvoNor.ConfigurationManagement.Dao.Tag tagDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Tag>();

      IEnumerable<DiskVolume> diskVolumeDBList = diskVolumeDao.Enumerate(diskArray);
      List<DiskVolume> diskVolumeList = new List<DiskVolume>(diskVolumeDBList);
      List<int> lunIDDictionary = new List<int>();

      List<StorageProfile> sAList = new List<StorageProfile>();
      sAList = GetLUNData(textData);

      // LUNs from the RAID group listing are tagged as RaidGroup and thin LUNs as StoragePool. The
      // pool lookup below matches on both PoolId and type, so a RAID group and a storage pool with
      // the same ID text stay separate.
      foreach (StorageProfile storageProfile in sAList)
      {
          storageProfile.PoolType = StoragePoolType.RaidGroup;
      }

      if (thinLunList != null)
      {
        foreach (StorageProfile storageProfile in thinLunList)
        {
          storageProfile.PoolType = StoragePoolType.StoragePool;
        }
        sAList.AddRange(thinLunList);
      }

      foreach (StorageProfile storageProfile in sAList)
      {
        if (lunIDDictionary.Contains(storageProfile.Number) == false)
        {
          lunIDDictionary.Add(storageProfile.Number);
        }
        // The search list includes volumes created earlier in this loop, because each new volume
        // is appended to diskVolumeList. A LUN number reported in both listings is therefore
        // created once and updated on its second appearance.
        DiskVolume diskVolumeModel = GetDiskVolumeByNumber(storageProfile.Number, diskVolumeList);
        if (diskVolumeModel == null)
        {
          DiskPartition diskPartitionModel = new DiskPartition();
          diskVolumeModel = new DiskVolume();
          diskVolumeModel.DiskArrayId = diskArray.ElementId;
          diskVolumeModel.Name = storageProfile.Name;
          diskVolumeModel.Number = storageProfile.Number;
          diskVolumeModel.Size = storageProfile.Size;
          diskVolumeModel.UniqueId = storageProfile.UniqueId;
          diskVolumeModel.ManagedStatus = ManagedStatus.UnPlatformed;
          diskVolumeModel.ManagedSubStatus = ManagedSubStatus.None;
          diskVolumeModel.Type = DiskVolumeType.Raw;

          string tagNames = "";

          if (poolList != null)
          {
            foreach (ZenvoNor.Model.StoragePool pool in poolList)
            {
              // New volumes take their pool's identifier and the pool's tags. ConsumedSize is
              // copied only for StoragePool pools. When no pool matches, StoragePoolId is left
              // unset and no tags are added.
              if (pool.PoolId.Equals(storageProfile.PoolId) && pool.Type == storageProfile.PoolType)
              {
                diskVolumeModel.StoragePoolId = pool.Identifier;

                tagNames = Tag.ToKeywords(tagDao.Enumerate(pool.Identifier));
                if (pool.Type == StoragePoolType.StoragePool)
                {
                  diskVolumeModel.ConsumedSize = storageProfile.ConsumedSize;
                }
                break;
              }
            }
          }
          diskVolumeDao.Create(diskVolumeModel);
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceAddDiskVolume, diskVolumeModel.Name));

          // 新規登録の場合のタグ情報更新
          if (String.IsNullOrEmpty(tagNames) == false)
          {
              IEnumerable<Tag> tags = Tag.CreateFromKeywords(tagNames, diskVolumeModel.ElementId, ElementType.DiskVolume);
              foreach (Tag tag in tags)
              {
                  tagDao.Create(tag);
              }
          }
          // Each new volume gets one empty DiskPartition, which is created after the volume so
          // that it can point to the volume's ElementId.
          diskPartitionModel.DiskVolumeId = diskVolumeModel.ElementId;
          diskPartitionDao.Create(diskPartitionModel);
          diskVolumeList.Add(diskVolumeModel);

          StorageUtility.SpreadTagToVmsLun(session, tagNames, diskVolumeModel);
        }
        else
        {
          bool updatedDiskVolume = false;
          if (diskVolumeModel.Name.Equals(storageProfile.Name) == false)
          {
            diskVolumeModel.Name = storageProfile.Name;
            updatedDiskVolume = true;
          }

          if (diskVolumeModel.Size != storageProfile.Size)
          {
            diskVolumeModel.Size = storageProfile.Size;
            updatedDiskVolume = true;
          }

          if (diskVolumeModel.UniqueId != storageProfile.UniqueId)
          {
              diskVolumeModel.UniqueId = storageProfile.UniqueId;
            updatedDiskVolume = true;
          }

          // A LUN reported again clears the DeletePending bit that DeleteDiskVolume may have set
          // on an earlier scan. XOR is safe because the bit has just been checked and is set.
          if ((diskVolumeModel.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
          {
            // 削除中empty状態から、正常なリスキャン結果が返ってきた場合、正常状態に戻す
            diskVolumeModel.ManagedSubStatus ^= ManagedSubStatus.DeletePending;
            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceChangeManagedDiskVolume, diskVolumeModel.Name));
            updatedDiskVolume = true;
          }

          if (poolList != null)
          {
            bool isPoolFund = false;
            foreach (ZenvoNor.Model.StoragePool pool in poolList)
            {
              if (pool.PoolId.Equals(storageProfile.PoolId) && pool.Type == storageProfile.PoolType)
              {
                if (diskVolumeModel.StoragePoolId != pool.Identifier)
                {
                  diskVolumeModel.StoragePoolId = pool.Identifier;
                  updatedDiskVolume = true;
                }

                // Only StoragePool LUNs keep a consumed size. A volume now in a RAID group has any
                // old consumed size reset to zero.
                if (pool.Type == StoragePoolType.StoragePool)
                {
                  if (diskVolumeModel.ConsumedSize != storageProfile.ConsumedSize)
                  {
                    diskVolumeModel.ConsumedSize = storageProfile.ConsumedSize;
                    updatedDiskVolume = true;
                  }
                }
                else if (diskVolumeModel.ConsumedSize != 0)
                {
                  diskVolumeModel.ConsumedSize = 0;
                  updatedDiskVolume = true;
                }
                isPoolFund = true;
                break;
              }
            }

            // When a pool list was supplied but none of its pools matches, the volume is detached
            // from its pool and its consumed size is zeroed. This always counts as an update, even
            // when those values were already empty.
            if (isPoolFund == false)
            {
              diskVolumeModel.StoragePoolId = Guid.Empty;
              diskVolumeModel.ConsumedSize = 0;
              updatedDiskVolume = true;
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, String.Format("Parent storagepool is not found. [{0}].", storageProfile.Name));
            }
          }

          if (updatedDiskVolume)
          {
            diskVolumeDao.Update(diskVolumeModel);
          }
        }
      }
      return lunIDDictionary;
    }

    /// <summary>
    /// LUN情報解析
    /// </summary>
    /// <param name="textData">LUN情報</param>
    /// <returns>LUN名，Diskボリューム番号,RaidgroupID</returns>
    protected static List<StorageProfile> GetLUNData(string textData)
    {
      List<StorageProfile> sAList = new List<StorageProfile>();

      // The lazy skips let other lines appear between the labelled fields, but the fields must
      // come in this order: LUN number, Name, RAIDGroup ID, capacity, UID. A LUN block that lacks
      // any one of them is not matched and its values may be taken from the next block.
      Regex regex = new Regex(@"LOGICAL UNIT NUMBER *(\S*) *\r\n(?:.*\r\n)*?Name *([\S ]*) *\r\n(?:.*\r\n)*?RAIDGroup ID: *(\S*) *\r\n(?:.*\r\n)*?LUN Capacity\(Megabytes\): *(\S*) *\r\n(?:.*\r\n)*?UID: *(\S*)");
      foreach (Match match in regex.Matches(textData))
      {
        StorageProfile storageProfile = new StorageProfile();
        storageProfile.Name = match.Groups[2].Value;
        storageProfile.Number = Convert.ToInt32(match.Groups[1].Value);
        storageProfile.PoolId = match.Groups[3].Value;
        // Convert.ToInt32 throws FormatException on capacity text that is not a whole number, so
        // one such LUN aborts the whole parse.
        storageProfile.Size = Convert.ToInt32(match.Groups[4].Value);

        // The UID is stored lowercase without colons when it has exactly 16 colon-separated pairs.
        // Otherwise only the case changes, because DeleteColon returns any other input unchanged.
        storageProfile.UniqueId = DeleteColon(match.Groups[5].Value).ToLower();
        sAList.Add(storageProfile);
      }
      return sAList;
    }

    /// <summary>
    /// LUN情報解析
    /// </summary>
    /// <param name="textData">LUN情報</param>
    /// <returns>LUN名，Diskボリューム番号,RaidgroupID</returns>
    protected static List<StorageProfile> GetThinLUNData(string textData)
    {
      return GetThinLUNData(textData, false);
    }

    protected static List<StorageProfile> GetThinLUNData(string textData, bool onlyThin)
    {
      List<StorageProfile> sAList = new List<StorageProfile>();

      // With onlyThin set, the "Is Thin LUN" part is left out of the pattern, so group 7 is not
      // captured and every match counts as thin. Group 6, the pool name, is stored in PoolId here;
      // GetThinLUNList later replaces it with the database pool ID.
      Regex regex = new Regex(@"LOGICAL UNIT NUMBER *(\S*) *\r\n(?:.*\r\n)*?Name: *([\S ]*) *\r\n(?:.*\r\n)*?UID: *(\S*) *\r\n(?:.*\r\n)*?User Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?Consumed Capacity \(Blocks\): *(\S*) *\r\n(?:.*\r\n)?[\S ]*Pool Name: *([\S ]*)" + (onlyThin ? "" : @" *\r\n(?:.*\r\n)*?Is Thin LUN: *(\S*)"));
      foreach (Match match in regex.Matches(textData))
      {
        StorageProfile storageProfile = new StorageProfile();
        storageProfile.Name = match.Groups[2].Value;
        storageProfile.Number = Convert.ToInt32(match.Groups[1].Value);
        storageProfile.PoolId = match.Groups[6].Value;
        // Block counts are divided by 2048 with integer division, so the remainder is dropped:
        // 4096000 blocks give 2000 and 4097000 also give 2000.
        storageProfile.Size = Convert.ToInt32((Convert.ToInt64(match.Groups[4].Value)) / 2048);
        long consumedSize = 0x00L;
        // When consumed capacity is not a number, TryParse leaves the value at zero, so the LUN is
        // still added with ConsumedSize 0 instead of failing the whole parse.
        long.TryParse(match.Groups[5].Value, out consumedSize);
        storageProfile.ConsumedSize = Convert.ToInt64(consumedSize / 2048);
        storageProfile.UniqueId = DeleteColon(match.Groups[3].Value).ToLower();

        // A YES or NO answer (in any case) sets the disk type. Any other text leaves DiskType at
        // the StorageProfile default.
        if (onlyThin)
        {
          storageProfile.DiskType = ZenvoNor.DiskType.UserDefined;
        }
        else if (match.Groups[7].Value.ToUpper().Equals("YES"))
        {
          storageProfile.DiskType = ZenvoNor.DiskType.UserDefined;
        }
        else if (match.Groups[7].Value.ToUpper().Equals("NO"))
        {
          storageProfile.DiskType = ZenvoNor.DiskType.System;
        }

        sAList.Add(storageProfile);
      }
      return sAList;
    }

    protected static List<StorageProfile> GetRGData(string textData)
    {
      List<StorageProfile> poolList = new List<StorageProfile>();

      // Each match needs RaidGroup ID, type, logical capacity and non-contiguous free capacity, in
      // that order. The type is kept twice: in RaidType and in ExtendedParameters under RAIDTYPE.
      Regex regexSplit = new Regex(@"RaidGroup ID: *(\d*) *\r\n(?:.*\r\n)*?RaidGroup Type: *(\S*) *\r\n(?:.*\r\n)*?Logical Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?Free Capacity \(Blocks,non-contiguous\): *(\d*)");
      foreach (Match match in regexSplit.Matches(textData))
      {
        StorageProfile pool = new StorageProfile();

        pool.PoolId = match.Groups[1].Value;
        pool.ExtendedParameters.Add("RAIDTYPE", match.Groups[2].Value);

        // With logical capacity 409600 blocks and free 102400 blocks, Size is 200 and Usage is 200
        // - 50 = 150. When the logical capacity is 0, Size is taken from the free capacity and
        // Usage is 0.
        if (Convert.ToInt64(match.Groups[3].Value) != 0)
        {
          pool.Size = Convert.ToInt32((Convert.ToInt64(match.Groups[3].Value)) / 2048);
          pool.Usage = pool.Size - Convert.ToInt32((Convert.ToInt64(match.Groups[4].Value)) / 2048);
        }
        else
        {
          pool.Size = Convert.ToInt32((Convert.ToInt64(match.Groups[4].Value)) / 2048);
          pool.Usage = 0;
        }
        // RAID groups have no name, so the pool is later matched by PoolId and type only, and
        // ConsumedSize is set to equal Usage.
        pool.Name = "";
        pool.PoolType = StoragePoolType.RaidGroup;
        pool.PhysicalSize = pool.Size;
        pool.ConsumedSize = pool.Usage;
        pool.RaidType = match.Groups[2].Value;
        pool.DiskStandardType = "";

        poolList.Add(pool);
      }
      return poolList;
    }

    protected static List<StorageProfile> GetStoragePoolData(string textData)
    {
      List<StorageProfile> poolList = new List<StorageProfile>();

      // All nine labelled fields must appear in this order within one pool block for it to match.
      // Lines between them are skipped lazily.
      Regex regexSplit = new Regex(@"[\S ]*Pool Name: *([\S ]*) *\r\n(?:.*\r\n)*?[\S ]*Pool ID: *(\d*) *\r\n(?:.*\r\n)*?Raid Type: *([\S ]*) *\r\n(?:.*\r\n)*?Disk Type: *([\S ]*) *\r\n(?:.*\r\n)*?Raw Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?User Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?Consumed Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?Total Subscribed Capacity \(Blocks\): *(\d*) *\r\n(?:.*\r\n)*?LUNs: *([\S ]*)");
      foreach (Match match in regexSplit.Matches(textData))
      {
        StorageProfile pool = new StorageProfile();

        pool.PoolType = StoragePoolType.StoragePool;

        pool.Name = match.Groups[1].Value;
        pool.PoolId = match.Groups[2].Value;
        pool.RaidType = match.Groups[3].Value;
        pool.DiskStandardType = match.Groups[4].Value;
        // Size stays 0 for storage pools. UpdateStoragePool takes the stored Size from
        // PhysicalSize for this pool type, so the 0 never reaches the database. Usage holds the
        // total subscribed capacity, divided by 2048 like the other block counts.
        pool.Size = 0;
        pool.Usage = Convert.ToInt32((Convert.ToInt64(match.Groups[8].Value)) / 2048);
        pool.PhysicalSize = Convert.ToInt32((Convert.ToInt64(match.Groups[6].Value)) / 2048);
        pool.ConsumedSize = Convert.ToInt32((Convert.ToInt64(match.Groups[7].Value)) / 2048);

        poolList.Add(pool);

      }

      return poolList;
    }

    #endregion

    //--------------------------------------------------------------------------
    //  Class Methods 
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// デバイス情報取得処理
    /// </summary>
    /// <param name="manager">「Managerのオブジェクト」</param>
    /// <param name="machineProfile">「異動したMachine構成」</param>
    /// <param name="bootDiskArrays">null</param>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「結果」</returns>
    protected Dictionary<Parts, List<diskVolumeInfo>> CreateHbaInfo(Manager manager, MachineProfile machineProfile, ref List<DiskArray> bootDiskArrays, Transaction session)
    {
      // Returns, for each usable HBA, the volumes that the machine's storage profiles place on
      // arrays of this manager, with the LUN number of each. HBAs and volumes found delete-pending
      // are left out of the result and added to the two instance lists instead.
      Dictionary<Parts, List<diskVolumeInfo>> hbaInfos = new Dictionary<Parts, List<diskVolumeInfo>>();
      Dictionary<DiskArray, List<DiskVolume>> diskDBVolumeInfos = new Dictionary<DiskArray, List<DiskVolume>>();
      List<Parts> partsDBList = new List<Parts>();

      ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
      ZenvoNor.ConfigurationManagement.Dao.Parts partsDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>();

      // The arrays and their volumes are loaded once up front. Each storage profile is then
      // resolved against these snapshots instead of with new queries.
      foreach (DiskArray diskArray in diskArrayDao.Enumerate(manager))
      {
        diskDBVolumeInfos.Add(diskArray, new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray)));
      }
      foreach (Parts partsModel in partsDao.Enumerate(PartsType.Hba))
      {
        partsDBList.Add(partsModel);
      }
      foreach (StorageProfile storageProfile in machineProfile.StorageProfiles)
      {
        // Profiles without an HBA address or a name are skipped, as are profiles whose target
        // array belongs to a different manager.
        if ((storageProfile.Address != null) && (storageProfile.Name != null))
        {

          DiskArray diskArrayModel = GetDiskArrayByIdentifre(storageProfile.TargetGuid, diskDBVolumeInfos);
          if (diskArrayModel != null)
          {
            // Adds the array to the caller's list only if an entry with the same ElementId is not
            // already there, so the list holds each target array once.
            if (GetDiskArrayInfo(diskArrayModel, bootDiskArrays) == null)
            {
              bootDiskArrays.Add(diskArrayModel);
            }

            diskVolumeInfo DiskVolumeIsDeletePendingModel = GetDiskVolumeByNumber(storageProfile, diskDBVolumeInfos[diskArrayModel]);
            // A profile whose volume number is not stored on that array gets a null diskVolume and
            // is skipped without any message.
            if (DiskVolumeIsDeletePendingModel.diskVolume != null)
            {
              if ((DiskVolumeIsDeletePendingModel.diskVolume.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
              {
                if (IsDiskVolumeByNumber(DiskVolumeIsDeletePendingModel.diskVolume, DiskVolumeIsDeletePendingList) == false)
                {
                  DiskVolumeIsDeletePendingList.Add(DiskVolumeIsDeletePendingModel.diskVolume);
                  ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletePendingDiskVolume, DiskVolumeIsDeletePendingModel.diskVolume.Name));
                }
              }

              // DBにDiskVolumeが存在している場合は、スキャン用Hba情報を作る。
              else
              {
                Parts partsModel = GetPartsByName(storageProfile, partsDBList);
                if (partsModel != null)
                {
                  if ((partsModel.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
                  {
                    if (IsPartsByName(partsModel, HBAIsDeletePendingList) == false)
                    {
                      HBAIsDeletePendingList.Add(partsModel);
                      ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletePendingHba, partsModel.Address));
                    }
                  }
                  else
                  {
                    // HBA keys are compared by ElementId, so two Parts objects for the same record
                    // share one list entry. Several profiles on the same HBA each add a volume
                    // entry to it.
                    Parts hbaInfoModel = GetHbaInfo(partsModel, hbaInfos);
                    if (hbaInfoModel != null)
                    {
                      hbaInfos[hbaInfoModel].Add(DiskVolumeIsDeletePendingModel);
                    }
                    else
                    {
                      hbaInfos.Add(partsModel, new List<diskVolumeInfo>());
                      hbaInfos[partsModel].Add(DiskVolumeIsDeletePendingModel);
                    }
                  }
                }
              }
            }
          }
        }
      }
      return hbaInfos;
    }
    #endregion

    //--------------------------------------------------------------------------
    //  Class Methods ( for CloseConfiguration )
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// HBA情報変換処理
    /// </summary>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「HBAアドレス,SG名リスト」</returns>
    private static Dictionary<string, List<string>> ConvertCreateHbaInfo(Transaction session)
    {
        // Maps each HBA address to the storage group names of the Clarix-typed volumes assigned to
        // running servers. ConvertedStorage uses this map to decide which HBAs to link to the
        // controllers it recreates.
        Dictionary<string, List<string>> convertCreateHba = new Dictionary<string, List<string>>();
        string diskControllerName;

        IEnumerable<Parts> partsDBList = null;

        ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDB = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
        ZenvoNor.ConfigurationManagement.Dao.Parts partsDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>();
        ZenvoNor.ConfigurationManagement.Dao.PartsGroup wPartsGroup = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.PartsGroup>();
        ZenvoNor.ConfigurationManagement.Dao.ServerDefinition wServerDefinition = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>();
        ZenvoNor.ConfigurationManagement.Dao.Machine wMachine = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>();
        ZenvoNor.ConfigurationManagement.Dao.DiskVolume wDiskVolume = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
        ZenvoNor.ConfigurationManagement.Dao.DiskPartition diskPartition = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartition>();
        ZenvoNor.ConfigurationManagement.Dao.LogicalDiskRelation logicalDiskRelationDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.LogicalDiskRelation>();
        
        foreach (ServerDefinition wServer in wServerDefinition.EnumerateRunning())
        {
            // wServerが保持するパーツグループオブジェクトを取得
            IEnumerable<PartsGroup> wPartsGroupEnumerate = wPartsGroup.Enumerate(wMachine.Read(wServer));
            foreach (PartsGroup record in wPartsGroupEnumerate)
            {
                partsDBList = partsDao.Enumerate(record, PartsType.Hba);

                // wServer(OSが稼動しているサーバ）に割り当てられているDiskVolumeの取得
                IEnumerable<DiskVolume> wDiskVolumeList = wDiskVolume.Enumerate(wServer);
                foreach (DiskVolume wDiskVol in wDiskVolumeList)
                {
                    // Volumes on arrays whose Type is not the Clarix resource string are skipped.
                    // diskArrayDB.Read is called once for every volume of every parts group.
                    if (Resources.Clarix != diskArrayDB.Read(wDiskVol).Type)
                    {
                        continue;
                    }
                    // The volume name is expected to contain "(", because the group name is the
                    // text before the last one. A name without "(" gives index -1, and Substring
                    // then throws.
                    int index = wDiskVol.Name.LastIndexOf("(");
                    diskControllerName = wDiskVol.Name.Substring(0, index);
                    
                    // 当該DiskVolumeが割り当てられているHBAの取得
                    IEnumerable<DiskPartition> wDPart = diskPartition.Enumerate(wDiskVol);
                    foreach (DiskPartition wDP in wDPart)
                    {
                        LogicalDiskRelation LDR = logicalDiskRelationDao.Read(wServer.ElementId, wDP.ElementId);
                        
                        foreach (Parts partsModel in partsDBList)
                        {
                            // An empty HbaNumber counts as "every HBA": the group name is recorded
                            // for every HBA in the parts group. Otherwise HbaNumber is a comma
                            // list of HBA Location values, and only the HBAs whose Location is
                            // listed get the name. The same name can be recorded more than once
                            // for an address.
                            if (LDR.HbaNumber == "")
                            {
                                if (convertCreateHba.ContainsKey(partsModel.Address))
                                {
                                    convertCreateHba[partsModel.Address].Add(diskControllerName);
                                }
                                else
                                {
                                    convertCreateHba.Add(partsModel.Address, new List<string>());
                                    convertCreateHba[partsModel.Address].Add(diskControllerName);
                                }
                            }
                            else
                            {
                                string[] LDRs = LDR.HbaNumber.Split(new Char[] { ',' });

                                foreach (string LDRsValue in LDRs)
                                {
                                    if (LDRsValue.Equals(partsModel.Location))
                                    {
                                        if (convertCreateHba.ContainsKey(partsModel.Address))
                                        {
                                            convertCreateHba[partsModel.Address].Add(diskControllerName);
                                        }
                                        else
                                        {
                                            convertCreateHba.Add(partsModel.Address, new List<string>());
                                            convertCreateHba[partsModel.Address].Add(diskControllerName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return convertCreateHba;
    }

    /// <summary>
    /// DiskController削除処理
    /// </summary>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <param name="sgNameList">SG名リスト</param>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「結果」</returns>
    protected static void DeleteDiskController(DiskArray diskArray, List<string> sgNameList, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskController diskDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskController>();

      // Deletes every controller of the array whose exact name is missing from sgNameList. Calling
      // it with an empty list deletes all of the array's controllers.
      foreach (DiskController diskModel in diskDao.Enumerate(diskArray))
      {
        if (IsDiskControllerByName(sgNameList, diskModel) == false)
        {
          diskDao.Delete(diskModel);
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletedDiskController, diskModel.Name, diskArray.Name, ZenvoNor.Provider.Clarix.Resources.Clarix));
        }
      }
    }

    /// <summary>
    /// DiskVolume削除処理
    /// </summary>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <param name="lunIDList">DiskVolume番号リスト</param>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「結果」</returns>
    protected static void DeleteDiskVolume(DiskArray diskArray, List<int> lunIDList, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();

      foreach (DiskVolume diskModel in diskDao.Enumerate(diskArray))
      {
        if (IsDiskVolumeByNumber(lunIDList, diskModel) == false)
        {
          // A volume no longer reported is deleted outright only while it is unplatformed. A
          // managed volume is kept and marked DeletePending instead. Volumes already marked, or in
          // any other status, are left alone.
          if (diskModel.ManagedStatus == ManagedStatus.UnPlatformed)
          {
            diskDao.Delete(diskModel);
            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletedDiskVolumeInDiskArray, diskModel.Name, diskArray.Name, ZenvoNor.Provider.Clarix.Resources.Clarix));
          }
          else if ((diskModel.ManagedSubStatus & ManagedSubStatus.DeletePending) != ManagedSubStatus.DeletePending && diskModel.ManagedStatus == ManagedStatus.Managed)
          {
            // The bit is set with OR, so other ManagedSubStatus flags are kept. AnalyzeLUNData
            // clears it again if the LUN is reported on a later scan.
            diskModel.ManagedSubStatus |= ManagedSubStatus.DeletePending;
            diskDao.Update(diskModel);
            ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceChangeDeletePendingDiskVolume, diskModel.Name));
          }
        }
      }
    }

    /// <summary>
    /// DevicePort削除処理
    /// </summary>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <param name="spPortNameList">Port名リスト</param>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「結果」</returns>
    protected static void DeleteDevicePort(DiskArray diskArray, List<String> spPortNameList, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DevicePort devicePortDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DevicePort>();

      foreach (DevicePort devicePortDBModel in devicePortDao.Enumerate(diskArray))
      {
        // Ports are kept by case-insensitive name. The names passed in are expected to be keys
        // such as "SP A:0", as built by AnalyzeSPPortData.
        if (IsDevicePortByName(spPortNameList, devicePortDBModel) == false)
        {
          devicePortDao.Delete(devicePortDBModel);
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletedDevicePort, devicePortDBModel.PermanentAddress, diskArray.Name, ZenvoNor.Provider.Clarix.Resources.Clarix));
        }
      }
    }

    /// <summary>
    /// DiskArray削除処理
    /// </summary>
    /// <param name="manager">Managerオブジェクト</param>
    /// <param name="diskArrayList">DiskArrayオブジェクトリスト</param>
    /// <param name="session">「CMDBのTransactionのオブジェクト」</param>
    /// <returns>「結果」</returns>
    protected static void DeleteDiskArray(Manager manager, List<DiskArray> diskArrayList, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();

      foreach (DiskArray diskArrayDBModel in diskArrayDao.Enumerate(manager))
      {
        // Arrays under this manager are kept only when a listed array has the same name, so
        // renaming an array on the device causes the old record to be deleted.
        if (IsDiskArrayByName(diskArrayList, diskArrayDBModel) == false)
        {
          diskArrayDao.Delete(diskArrayDBModel);
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletedDiskArray, diskArrayDBModel.Name, ZenvoNor.Provider.Clarix.Resources.Clarix));
        }
      }
    }

    /// <summary>
    /// HyphenをColonに変更させる
    /// </summary>
    /// <param name="wwn">WWN</param>
    /// <returns>変換済WWN</returns>
    protected static String ToColon(String wwn)
    {
      // Changes only an exact 8-byte hyphen form back to colons: aabb-ccdd-eeff-0011 becomes
      // aa:bb:cc:dd:ee:ff:00:11. Any other text is returned unchanged.
      return Regex.Replace(wwn, @"^(..)(..)-(..)(..)-(..)(..)-(..)(..)$", "$1:$2:$3:$4:$5:$6:$7:$8");
    }

    /// <summary>
    /// ColonをHyphenに変更させる
    /// </summary>
    /// <param name="wwn">WWN</param>
    /// <returns>変換済WWN</returns>
    protected static String ToHyphen(String wwn)
    {
      // Groups the eight colon-separated bytes into pairs: aa:bb:cc:dd:ee:ff:00:11 becomes
      // aabb-ccdd-eeff-0011. Input of any other shape, including a full 16-byte UID, is returned
      // unchanged.
      return Regex.Replace(wwn, @"^(..):(..):(..):(..):(..):(..):(..):(..)$", "$1$2-$3$4-$5$6-$7$8");
    }

    /// <summary>
    /// Colonを削除する
    /// </summary>
    /// <param name="naa">NAA</param>
    /// <returns>変換済NAA</returns>
    protected static String DeleteColon(String naa)
    {
      // Removes the colons only from text of exactly 16 two-character groups, joining them into 32
      // characters. Text with any other number of groups is returned unchanged.
      return Regex.Replace(naa, @"^(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..):(..)$", "$1$2$3$4$5$6$7$8$9$10$11$12$13$14$15$16");
    }

    /// <summary>
    /// naviseccli使用判定（User,Password,Scopeのいずれも未設定の場合はnavicli、User,Passwordが設定されScopeが0～2の場合はnaviseccli、それ以外はエラー）
    /// </summary>
    /// <param name="diskArray">DiskArrayオブジェクト</param>
    /// <returns>true が naviseccli.exe false が navicli.exe</returns>
    protected static Boolean IsNaviseccli(DiskArray diskArray)
    {
        // There are three outcomes. No user, no password and Scope 0 give false. A user and a
        // password with Scope 0, 1 or 2 give true. Any other combination, such as a user without a
        // password or Scope 3, is logged and throws OperationException.
        if (string.IsNullOrEmpty(diskArray.UserId) && string.IsNullOrEmpty(diskArray.Password) && diskArray.Scope == 0)
        {
            return (false);
        }

        if (!string.IsNullOrEmpty(diskArray.UserId) && !string.IsNullOrEmpty(diskArray.Password))
        {
            if ((diskArray.Scope == 0) || (diskArray.Scope == 1) || (diskArray.Scope == 2))
            {
                return (true);
            }
        }
        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.naviseccli));
        throw new OperationException(Resources.naviseccli);
    }

    /// <summary>
    /// 装置のIPアドレスの書き換えチェック
    /// </summary>
    /// <param name="manager">Managerオブジェクト</param>
    protected void ConvertedStorage(Manager manager)
    {
      // isConvertFlag makes ConvertCreateHbaInfo run at most once, and only when at least one
      // array needs converting. The same map is then reused for every array that follows.
      bool isConvertFlag = true;
      string output = null;
      Dictionary<string, List<string>> convertCreateHba = new Dictionary<string, List<string>>();

      // Everything below runs in one transaction and is committed only after all arrays have been
      // processed. The two CLI-free phases and the command-driven phase therefore commit together.
      using (Transaction session = Cmdb.Default.GetTransaction())
      {
        ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
        ZenvoNor.ConfigurationManagement.Dao.Manager managerDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
        ZenvoNor.ConfigurationManagement.Dao.Parts partsDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Parts>();
        ZenvoNor.ConfigurationManagement.Dao.PartsGroup partsGroupDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.PartsGroup>();
        ZenvoNor.ConfigurationManagement.Dao.DiskController diskDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskController>();
        ZenvoNor.ConfigurationManagement.Dao.DiskVolume diskVolumeDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskVolume>();
        ZenvoNor.ConfigurationManagement.Dao.DiskPartition diskPartitionDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartition>();
        ZenvoNor.ConfigurationManagement.Dao.LogicalDiskRelation logicalDiskRelationDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.LogicalDiskRelation>();
        ZenvoNor.ConfigurationManagement.Dao.ServerDefinition serverDefinitionDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerDefinition>();
        
        // The one-time migration runs only while the manager still has a host name or an IP
        // address. Both are cleared at the end of this block, so the next call skips it.
        if (("" != manager.HostName) || (null != manager.IpAddress))
        {
            foreach (DiskArray diskArrayModel in diskArrayDao.Enumerate(manager))
            {
                // An ARRAY_UID extended parameter is moved into Number and removed. The IP address
                // comes from the STO_SPADDRESS of the last controller of that array that has one,
                // so with several controllers the last one enumerated wins.
                if (diskArrayModel.ExtendedParameters.ContainsKey("ARRAY_UID") == true)
                {
                    diskArrayModel.Number = diskArrayModel.ExtendedParameters["ARRAY_UID"];
                    diskArrayModel.ExtendedParameters.Remove("ARRAY_UID");
                    foreach (DiskController diskControllerModel in diskDao.Enumerate(diskArrayModel))
                    {
                        if (diskControllerModel.ExtendedParameters.ContainsKey("STO_SPADDRESS") == true)
                        {
                            diskArrayModel.IpAddress = IPAddress.Parse(diskControllerModel.ExtendedParameters["STO_SPADDRESS"]);
                        }
                    }
                    diskArrayDao.Update(diskArrayModel);
                }
            }

            foreach (Parts partsModel in partsDao.Enumerate(PartsType.Hba))
            {
                // HBAs that keep their addresses in WWNN and WWPN extended parameters are
                // migrated. If no record has that WWPN as its Address yet, the addresses are moved
                // into this record. Otherwise the existing record takes the WWNN, inherits this
                // record's controller and parts group links, and this record is deleted.
                if (partsModel.ExtendedParameters.ContainsKey("WWNN") == true && partsModel.ExtendedParameters.ContainsKey("WWPN") == true)
                {
                    Parts partsDBModel = GetPartsByName(partsModel.ExtendedParameters["WWPN"], session);
                    if (partsDBModel == null)
                    {
                        partsModel.ExpandedAddress = partsModel.ExtendedParameters["WWNN"];
                        partsModel.Address = partsModel.ExtendedParameters["WWPN"];
                        partsModel.ExtendedParameters.Remove("WWNN");
                        partsModel.ExtendedParameters.Remove("WWPN");
                        partsDao.Update(partsModel);
                    }
                    else
                    {
                        partsDBModel.ExpandedAddress = partsModel.ExtendedParameters["WWNN"];
                        partsDao.Update(partsDBModel);
                        List<Parts> records = new List<Parts>();
                        records.Add(partsDBModel);

                        foreach (DiskController diskControllerModel in diskDao.Enumerate(partsModel))
                        {
                            partsDao.Connect(diskControllerModel, records);
                        }

                        foreach (PartsGroup partsGroupModel in partsGroupDao.Enumerate(partsModel))
                        {
                            partsDao.Connect(partsGroupModel, records);
                        }
                        partsDao.Delete(partsModel);
                    }
                }
            }
            manager.HostName = "";
            manager.IpAddress = null;
            managerDao.Update(manager);
        }

        foreach (DiskArray diskArrayModel in diskArrayDao.Enumerate(manager))
        {
          string sgCmd = null;
          string sgOption = null;
          string sgOptionMessage = null;
          Dictionary<string, lunInfo> sgInfos = new Dictionary<string, lunInfo>();

          // Only arrays whose OperationalStatus is NotFound are converted. Each of them has its
          // statuses reset to OK and its SerialNumber copied from Number before the storage group
          // output is fetched.
          if (diskArrayModel.OperationalStatus == HardwareStatus.NotFound)
          {
             diskArrayModel.HardwareStatus = HardwareStatus.OK;  // 正常状態だが切り替えが存在している時は未設定
             diskArrayModel.OperationalStatus = HardwareStatus.OK;  // 正常状態だが切り替えが存在している時は未設定
             diskArrayModel.SerialNumber = diskArrayModel.Number;
            diskArrayDao.Update(diskArrayModel);

            if (isConvertFlag == true)
            {
              convertCreateHba = ConvertCreateHbaInfo(session);
              isConvertFlag = false;
            }

            string cmd;
            string cliId;
            string cliPwd;
            if (IsNaviseccli(diskArrayModel) == true)
            {
              cmd = "naviseccli.exe";
              // The decoded password is quoted and passed only to the process. cliPwd is the
              // masked copy given to ExecuteCmd for its trace, so the password is never written to
              // the log.
              cliId = "-User " + QuoteArgument(diskArrayModel.UserId) + " -Password " + QuoteArgument(ZenvoNor.Encoding.Decode(diskArrayModel.Password)) + " -Scope " + diskArrayModel.Scope;
              cliPwd = "-User " + diskArrayModel.UserId + " -Password ******** -Scope " + diskArrayModel.Scope;
            }
            else
            {
              cmd = "navicli.exe";
              cliId = "";
              cliPwd = "";
            }
            sgCmd = cmd;
            sgOption = cliId + " -h " + diskArrayModel.IpAddress + " getall -sg";
            sgOptionMessage = cliPwd + " -h " + diskArrayModel.IpAddress + " getall -sg";

            output = ExecuteCmd(sgCmd, sgOption, sgOptionMessage);
            // sgInfos maps each storage group name to its comma-joined array LUN list, sorted by
            // host LUN, as built by the instance overload of AnalyzeSGData.
            sgInfos = AnalyzeSGData(output);

            foreach (DiskController diskDBController in diskDao.Enumerate(diskArrayModel))
            {
              IEnumerable<Parts> partsDBList = partsDao.Enumerate(diskDBController);
              foreach (DiskVolume diskDBVolume in diskVolumeDao.EnumerateBelong(diskDBController))
              {
                // Each old volume's group name is the text before the last "(" of its name, and
                // the volume is rebuilt only when the array still reports that group. Every old
                // volume is deleted at the end of its iteration, whether or not it was rebuilt.
                int index = diskDBVolume.Name.LastIndexOf("(");
                string diskControllerName = diskDBVolume.Name.Substring(0, index);
                if (sgInfos.ContainsKey(diskControllerName))
                {
                  // DiskControllerに新IPアドレスをもったDiskControllerを作りDBに登録する]
                  // DBにあるDiskControllerにDiskVolumeを付け変える
                  DiskController tempDiskController = new DiskController();
                  string diskControllerValue = diskArrayDao.Read(diskDBController.DiskArrayId).Name + "/";
                  diskControllerValue = diskControllerValue + diskDBController.ExtendedParameters["STO_SPNAME"] + "/";
                  diskControllerValue += diskDBController.ExtendedParameters["STO_PORTNUM"];
                  tempDiskController.Name = diskControllerName + "(" + diskControllerValue + ")";
                  tempDiskController.DiskArrayId = diskDBController.DiskArrayId;
                  tempDiskController.ExtendedParameters.Add("STO_SPNAME", diskDBController.ExtendedParameters["STO_SPNAME"]);
                  tempDiskController.ExtendedParameters.Add("STO_PORTNUM", diskDBController.ExtendedParameters["STO_PORTNUM"]);
                  diskDao.Create(tempDiskController);

                  bool isPartsFund = false;
                  // 引数のパーツ情報がマージHBA情報に含まれているかどうか?
                  // 見つからない時はなにもしない
                  foreach (Parts partsModel in partsDBList)
                  {
                    // An HBA of the old controller is linked only when the HBA map built from
                    // running servers lists this group for its address. If no HBA qualifies, the
                    // volumes are still created or updated but are not connected, and the server
                    // relations are not moved.
                    if ((convertCreateHba.ContainsKey(partsModel.Address)) && (convertCreateHba[partsModel.Address].Contains(diskControllerName)))
                    {
                      PartsCollection records = new PartsCollection();
                      records.Add(partsModel);
                      partsDao.Connect(tempDiskController, records);
                      isPartsFund = true;
                    }
                  }
                  string[] sgLuns = sgInfos[diskControllerName].alu.Split(new Char[] { ',' });
                  List<DiskPartition> diskPartitions = new List<DiskPartition>();
                  int lunCount = 0;
                  foreach (string lun in sgLuns)
                  {
                    if (string.IsNullOrEmpty(lun) == false)
                    {
                      // Looks for a nameless volume with this array LUN number, created by an
                      // earlier group, and creates one otherwise. A new volume copies its type,
                      // managed status, shared flag and array from the old volume being replaced.
                      DiskVolume diskDBVol = GetDiskVolumeToConvert(System.Convert.ToInt32(lun), diskArrayModel, session);
                      if (diskDBVol == null)
                      {
                        // DBのDiskVolumeに存在しないNumberのDiskVolumeを新規作成する
                        diskDBVol = new DiskVolume();
                        diskDBVol.Name = "";
                        diskDBVol.Number = System.Convert.ToInt32(lun);
                        diskDBVol.Type = diskDBVolume.Type;
                        diskDBVol.ManagedStatus = diskDBVolume.ManagedStatus;
                        diskDBVol.ManagedSubStatus = ManagedSubStatus.None;
                        diskDBVol.DiskArrayId = diskDBVolume.DiskArrayId;
                        diskDBVol.SharedFlag = diskDBVolume.SharedFlag;
                        diskVolumeDao.Create(diskDBVol);

                        // 新規作成のDiskVolumeを新IPアドレスをもつDiskControllerに設定する
                        DiskPartition newVolPartition = new DiskPartition();
                        newVolPartition.DiskVolumeId = diskDBVol.ElementId;
                        diskPartitionDao.Create(newVolPartition);
                      }
                      else
                      {
                        bool updatedDiskVolume = false;
                        // An existing replacement volume only gains status: it takes the old
                        // volume's ManagedStatus when the old one has the Managed bit and it does
                        // not, and its shared flag is set when the old volume was shared. Neither
                        // is ever downgraded.
                        if ((((int)diskDBVol.ManagedStatus & (int)ManagedStatus.Managed) != (int)ManagedStatus.Managed) && (((int)diskDBVolume.ManagedStatus & (int)ManagedStatus.Managed) == (int)ManagedStatus.Managed))
                        {
                          diskDBVol.ManagedStatus = diskDBVolume.ManagedStatus;
                          updatedDiskVolume = true;
                        }

                        if (diskDBVol.SharedFlag == false && diskDBVolume.SharedFlag == true)
                        {
                          diskDBVol.SharedFlag = diskDBVolume.SharedFlag;
                          updatedDiskVolume = true;
                        }

                        if (updatedDiskVolume)
                        {
                          diskVolumeDao.Update(diskDBVol);
                        }
                      }

                      // 引数のパーツ情報がDiskController-パーツ情報に含まれていた時
                      // 引数のDiskVolumeに生成したDiskControllerを追加する
                      if (isPartsFund == true)
                      {
                        // The host LUN used for the connection is the volume's own Number, that
                        // is, the array LUN. The partitions of every connected volume are
                        // collected in order so that the server relations below can be spread
                        // across them.
                        diskVolumeDao.Connect(tempDiskController, diskDBVol, diskDBVol.Number);

                        // Connect済みのDiskVolumeのdiskControllerから有効なDiskPartitionを取得する。
                        foreach (DiskPartition dp in diskPartitionDao.Enumerate(diskDBVol))
                        {
                          diskPartitions.Add(dp);
                        }
                      }
                      lunCount++;
                    }
                  }
                  // diskDBVolumeとtempDiskControllerが関連付けられている時にだけ以下の処理は流れる
                  if (isPartsFund == true)
                  {
                    // 新DiskControllerとDiskPartition(旧DiskControllerに属する)に関連するLogicalDiskRelationを取得し、
                    // 1つのDiskPartitionに対し複数のLogicalDiskRelationのパターンの場合も考慮して、入れ替えた複数のDiskPartitionと結びつける
                    IEnumerable<LogicalDiskRelation> LogicalDiskRelationDBList = logicalDiskRelationDao.Enumerate();
                    // Every LogicalDiskRelation that points at a partition of the old volume is
                    // copied once per collected partition, at consecutive disk indexes starting
                    // from the old index. For example, an old relation at DiskIndex 2 with three
                    // new partitions produces relations at 2, 3 and 4.
                    foreach (LogicalDiskRelation LDRModel in LogicalDiskRelationDBList)
                    {
                      IEnumerable<DiskPartition> diskPDBList = diskPartitionDao.Enumerate(diskDBVolume);
                      foreach (DiskPartition diskPModel in diskPDBList)
                      {
                        if (LDRModel.DiskPartitionId.Equals(diskPModel.ElementId))
                        {
                          int diskStartIndex = 0;
                          foreach (DiskPartition diskPatitionModel in diskPartitions)
                          {
                            LogicalDiskRelation LogicalDiskRelationTempModel = new LogicalDiskRelation(LDRModel.ParentId, diskPatitionModel.ElementId, LDRModel.DiskIndex + diskStartIndex++, LDRModel.HbaNumber, false, -1);
                            try
                            {
                              // ServerDefinition - DiskPartition(新DiskController)の関連付け
                              diskPartitionDao.Connect(serverDefinitionDao.Read(LDRModel.ElementId), diskPatitionModel, LogicalDiskRelationTempModel);
                            }
                            catch (DataAccessException e)
                            {
                              // A DataAccessException whose message matches this pattern is
                              // treated as a relation that already exists. It is logged as a
                              // warning and diskStartIndex is stepped back, so the next partition
                              // reuses that index. Any other data error is rethrown.
                              Regex regex = new Regex(@"2627");
                              Match match = regex.Match(e.Message);
                              if (match.Success)
                              {
                                diskStartIndex--;
                                DiskVolume diskmodel = diskVolumeDao.Read(diskPatitionModel.DiskVolumeId);
                                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, string.Format(Resources.WarningDuplicateLogicalDiskRelation, diskmodel.Number));
                              }
                              else
                              {
                                throw e;
                              }
                            }
                          }
                          // Diskを取得し、取得したDisk<DiskIndex以上のDiskIndexを持っているDiskをDisk再生した数だけ
                          // +して再登録する
                          if (diskStartIndex == 0)
                          {
                            foreach (LogicalDiskRelation LogicalDiskRelationUpdateModel in LogicalDiskRelationDBList)
                            {
                              if ((LDRModel.ParentId.Equals(LogicalDiskRelationUpdateModel.ParentId)) && (LogicalDiskRelationUpdateModel.DiskIndex > LDRModel.DiskIndex))
                              {
                                LogicalDiskRelationUpdateModel.DiskIndex--;
                                logicalDiskRelationDao.Update(LogicalDiskRelationUpdateModel);
                              }
                            }
                          }
                          else
                          {
                            foreach (LogicalDiskRelation LogicalDiskRelationUpdateModel in LogicalDiskRelationDBList)
                            {
                              if ((LDRModel.ParentId.Equals(LogicalDiskRelationUpdateModel.ParentId)) && (LogicalDiskRelationUpdateModel.DiskIndex > LDRModel.DiskIndex))
                              {
                                LogicalDiskRelationUpdateModel.DiskIndex = LogicalDiskRelationUpdateModel.DiskIndex + diskStartIndex - 1;
                                logicalDiskRelationDao.Update(LogicalDiskRelationUpdateModel);
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
                // 既存のDBにあるDiskVolumeを削除する。
                diskVolumeDao.Delete(diskDBVolume);
              }
              // Each old controller is deleted after all of its volumes. The relations and HBA
              // links needed later were moved to the new controllers above.
              diskDao.Delete(diskDBController);
            }
            // After an array is converted, every HBA in the database that has no controller left
            // is deleted, including HBAs that belong to other arrays.
            foreach (Parts partsDBModel in partsDao.Enumerate(PartsType.Hba))
            {
              IEnumerable<DiskController> diskControllerDBList = diskDao.Enumerate(partsDBModel);
              List<DiskController> diskControllerList = new List<DiskController>(diskControllerDBList);

              if (diskControllerList.Count == 0)
              {
                partsDao.Delete(partsDBModel);
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceDeletedHBA, partsDBModel.Address));
              }
            }
          }
          // 管理対象のDiskArrayが見つからない時はなにもしない
        }
        session.Commit();
      }
    }

    /// <summary>
    /// マネージャの接続状態を更新します
    /// </summary>
    /// <param name="manager">装置管理ソフトウェアのマネージャ</param>
    /// <param name="managerstate">設定する接続状態</param>
    protected static void ManagerStateUpdate(Manager manager ,ConnectionStatus managerstate)
    {
      // Opens its own transaction and writes only when the status actually changes, so repeated
      // calls with the same status cost no database access.
      if (manager.ConnectionStatus != managerstate)
      {
        using (Transaction session = Cmdb.Default.GetTransaction())
        {
          ZenvoNor.ConfigurationManagement.Dao.Manager managerDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();
          manager.ConnectionStatus = managerstate;
          managerDao.Update(manager);

          session.Commit();
        }
      }
    }

    /// <summary>
    /// HBAとDiskVolumeのマウント状態をクリアできなかった時の処理
    /// </summary>
    /// <param name="output">戻り値</param>
    protected static Boolean CheckAgentNotRunnning(String output)
    {
        // A plain substring test on the tool's output. It returns true when the text contains
        // "Agent not running" anywhere.
        Regex regex = new Regex(@"Agent not running");
        Match match = regex.Match(output);
        if (match.Success)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// HBAとDiskVolumeのマウント状態をクリアできなかった時の処理
    /// </summary>
    /// <param name="output">戻り値</param>
    protected static Boolean CheckLunAlreadyRemove(String output)
    {
        // Returns true when the output says the host LUN is not in the storage group. A caller can
        // use this to treat a removal as already done.
        Regex regex = new Regex(@"No such Host LUN in this Storage Group");
        Match match = regex.Match(output);
        if (match.Success)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// DiskController削除時にDBのDiskControllerからDiskArrayを取り出す
    /// </summary>
    /// <param name="diskArrayModel">アレイ情報</param>
    /// <param name="diskArrayList">アレイ情報リスト</param>
    protected static DiskArray GetDiskArrayInfo(DiskArray diskArrayModel, List<DiskArray> diskArrayList)
    {
      // Compares by ElementId, not by reference, so a DiskArray loaded in another query still
      // counts as the same array.
      foreach (DiskArray diskArray in diskArrayList)
      {
        if (diskArray.ElementId == diskArrayModel.ElementId)
        {
          return diskArray;
        }
      }
      return null;
    }

    /// <summary>
    /// アレイ情報解析（リスキャン、ターゲット依存情報はDBを正とする）
    /// </summary>
    /// <param name="output">アレイ情報</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <returns></returns>
    protected static void AnalyzeArrayData(string output, DiskArray diskArray)
    {

      // for VNX
      Regex regex = new Regex(@"Array Name: *(\S*) *\r\n(?:.*\r\n)+ *Array UID: *(\S*) *\r\n");
      // Same two layouts as the session overload, but only the in-memory fields are set and
      // nothing is saved. When neither layout matches, diskArray is left unchanged.
      Match match = regex.Match(output);
      if (match.Success)
      {
          diskArray.Name = match.Groups[1].Value;
          diskArray.Number = match.Groups[2].Value;
          diskArray.SerialNumber = match.Groups[2].Value;
      }
      else
      {
        // for VMWareESXi
        regex = new Regex(@"Array Name: *(\S*) *\r\n(?:.*\r\n)*Hostname *Array UID(?:.*\r\n)+.*(\S\S:\S\S:\S\S:\S\S:\S\S:\S\S:\S\S:\S\S)");
        match = regex.Match(output);
        if (match.Success)
        {
            diskArray.Name = match.Groups[1].Value;
            diskArray.Number = match.Groups[2].Value;
            diskArray.SerialNumber = match.Groups[2].Value;
        }
      }
    }

    /// <summary>
    /// DiskArray重複検証処理
    /// </summary>
    /// <param name="manager">Managerオブジェクト</param>
    /// <param name="diskArray">アレイ情報</param>
    /// <param name="session">Transactionオブジェクト</param>
    /// <returns>結果</returns>
    protected static void DuplicateDiskArray(Manager manager, DiskArray diskArray, Transaction session)
    {
      ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
      IEnumerable<DiskArray> diskArrayDBList = diskArrayDao.Enumerate(manager);
      // Any array under this manager with an equal IpAddress causes a logged OperationException.
      // The new array's IpAddress must not be null, because Equals is called on it.
      foreach (DiskArray diskArrayModel in diskArrayDBList)
      {
        if (diskArray.IpAddress.Equals(diskArrayModel.IpAddress))
        {
          ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorDiskArrayAlreadyExist, diskArray.IpAddress));
          throw new OperationException(string.Format(Resources.ErrorDiskArrayAlreadyExist, diskArray.IpAddress));
        }
      }
    }

    /// <summary>
    /// 削除中HBAのメッセージ作成処理
    /// </summary>
    /// <returns>「結果」</returns>
    protected string CreateHBADeletePendingMsg()
    {
      string deleteHBAMessage = "";

      // Produces the HBA addresses joined by commas, such as
      // aabb-ccdd-eeff-0011,1122-3344-5566-7788. The list must not be empty, because removing the
      // last character of an empty string throws ArgumentOutOfRangeException.
      foreach (Parts partsModel in HBAIsDeletePendingList)
      {
        deleteHBAMessage = deleteHBAMessage + partsModel.Address + ",";
      }
      deleteHBAMessage = deleteHBAMessage.Remove(deleteHBAMessage.Length - 1);
      return deleteHBAMessage;
    }

    /// <summary>
    /// 削除中Diskボリュームのメッセージ作成処理
    /// </summary>
    /// <returns>「結果」</returns>
    protected string CreateDiskVolumeDeletePendingMsg()
    {
      string deleteDiskVolumeMessage = "";

      // Builds the same comma list from volume names. As with the HBA version, callers need at
      // least one delete-pending volume, or Remove(-1) throws.
      foreach (DiskVolume diskVolumeModel in DiskVolumeIsDeletePendingList)
      {
        deleteDiskVolumeMessage = deleteDiskVolumeMessage + diskVolumeModel.Name + ",";
      }
      deleteDiskVolumeMessage = deleteDiskVolumeMessage.Remove(deleteDiskVolumeMessage.Length - 1);
      return deleteDiskVolumeMessage;
    }
    #endregion

    //--------------------------------------------------------------------------
    //  Utility methods of the class (for ScanTarget)
    //--------------------------------------------------------------------------
    #region
    /// <summary>
    /// DiskArray検索
    /// </summary>
    /// <param name="diskArrayIdentifier">DiskArray.IDのGUID</param>
    /// <param name="diskVolumeDBList">DiskArrayオブジェクト辞書順リスト</param>
    protected static DiskArray GetDiskArrayByIdentifre(Guid diskArrayIdentifier, Dictionary<DiskArray, List<DiskVolume>> diskVolumeDBList)
    {
      // Returns the key whose ElementId equals the profile's target GUID. The dictionary keys are
      // the arrays of the manager, so an array under another manager is not found.
      foreach (DiskArray diskArrayModel in diskVolumeDBList.Keys)
      {
        if (diskArrayIdentifier == diskArrayModel.ElementId)
        {
          return (diskArrayModel);
        }
      }
      // マネージャ配下に存在しないのでnullを返す
      return (null);
    }

    /// <summary>
    /// DiskVolume検索
    /// </summary>
    /// <param name="storageProfile">StorageProfileオブジェクト</param>
    /// <param name="diskVolumeDBList">DiskVolumeオブジェクトリスト</param>
    protected static diskVolumeInfo GetDiskVolumeByNumber(StorageProfile storageProfile, List<DiskVolume> diskVolumeDBList)
    {
      // Returns a struct instead of null. On a match, lun is the profile's IndexId, and when
      // nothing matches, diskVolume is null and lun stays 0.
      diskVolumeInfo diskvolumeinfo = new diskVolumeInfo();

      foreach (DiskVolume diskVolumeModel in diskVolumeDBList)
      {
        if (storageProfile.Number.Equals(diskVolumeModel.Number))
        {
          diskvolumeinfo.diskVolume = diskVolumeModel;
          diskvolumeinfo.lun = storageProfile.IndexId;
          return (diskvolumeinfo);
        }
      }
      diskvolumeinfo.diskVolume = null;
      // マネージャ配下に存在しないのでnullを返す
      return (diskvolumeinfo);
    }

    /// <summary>
    /// DiskVolume検索
    /// </summary>
    /// <param name="diskVolumeModel">DiskVolumeオブジェクト</param>
    /// <param name="diskVolumeDBList">DiskVolumeオブジェクトリスト</param>
    protected static Boolean IsDiskVolumeByNumber(DiskVolume diskVolumeModel, List<DiskVolume> diskVolumeDBList)
    {
      // Compares volumes by Number only. CreateHbaInfo uses this to avoid adding the same
      // delete-pending volume twice.
      foreach (DiskVolume diskVolumeInfoModel in diskVolumeDBList)
      {
        if (diskVolumeInfoModel.Number.Equals(diskVolumeModel.Number))
        {
          return (true);
        }
      }
      // マネージャ配下に存在しないのでfalseを返す
      return (false);
    }

    /// <summary>
    /// Parts検索
    /// </summary>
    /// <param name="storageProfileinfo">StorageProfileオブジェクト</param>
    /// <param name="partsDBList">Partsオブジェクトリスト</param>
    protected static Parts GetPartsByName(StorageProfile storageProfile, List<Parts> partsDBList)
    {
      // Exact, case-sensitive match on Address, against a list loaded once by the caller.
      foreach (Parts partsModel in partsDBList)
      {
        if (storageProfile.Address.Equals(partsModel.Address))
        {
          return (partsModel);
        }
      }
      // マネージャ配下に存在しないのでnullを返す
      return (null);
    }

    /// <summary>
    /// Parts検索
    /// </summary>
    /// <param name="partsModel">Partsオブジェクト</param>
    /// <param name="partsDBList">Partsオブジェクトリスト</param>
    protected static Boolean IsPartsByName(Parts partsModel, List<Parts> partsDBList)
    {
      // Compares by Address. CreateHbaInfo uses this to keep HBAIsDeletePendingList free of
      // repeats.
      foreach (Parts wPartsModel in partsDBList)
      {
        if (wPartsModel.Address.Equals(partsModel.Address))
        {
          return (true);
        }
      }
      // マネージャ配下に存在しないのでfalseを返す
      return (false);
    }

    /// <summary>
    /// DiskVolume検索
    /// </summary>
    /// <param name="partsModel">Partsオブジェクト</param>
    /// <param name="hbaInfos">diskVolumeInfoオブジェクトリスト</param>
    protected static Parts GetHbaInfo(Parts partsModel, Dictionary<Parts, List<diskVolumeInfo>> hbaInfos)
    {
      // Returns the existing dictionary key with the same ElementId, so CreateHbaInfo appends to
      // that entry even when given a different Parts object for the same HBA.
      foreach (Parts wPartsModel in hbaInfos.Keys)
      {
        if (wPartsModel.ElementId == partsModel.ElementId)
        {
          return (wPartsModel);
        }
      }
      // マネージャ配下に存在しないのでnullを返す
      return (null);
    }

    /// <summary>
    /// 出力前のDisk-Lun情報のなかから現在使われていないLunを選択する
    /// </summary>
    /// <param name="useLun">使用されているLunのリスト</param>
    /// <returns>選択されているLunの番号</returns>
    protected static int AutoSelectNumber(ref List<int> useLun)
    {
      // Sorts the used numbers and counts up from 0 until a number is missing, then records it as
      // used and returns it. For example, [3,0,1] sorts to [0,1,3] and 2 is returned; an empty
      // list returns 0; [0,1,2] returns 3.
      int counter = 0;
      useLun.Sort();

      foreach (int unit in useLun)
      {
        if (counter != unit)
        {
          break;
        }
        counter++;
      }
      useLun.Add(counter);
      return counter;
    }

    /// <summary>
    /// ConnectPool異常時の振り分け方法(レジストリアクセス処理)
    /// レジストリLocalMachine\Software\CALTETIX\PVM\Provider\Storage\Clarix
    /// 以下failoevrmodeに設定されている値を返す。
    /// 異常時に自動的に切り替えを実施する場合は、failovermode = 0x04を設定しておくこと。
    /// </summary>
    /// <returns>failoevrmodeの値</returns>
    protected static int CheckFailOverMode()
    {
      // Returns FAILOVERMODE_DEFAULT unless the registry holds a failovermode value. A value that
      // cannot be cast to int throws InvalidCastException, which is caught and logged, and the
      // default is used.
      int failoverMode = FAILOVERMODE_DEFAULT;
      Microsoft.Win32.RegistryKey key = null;

      try
      {
        key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\\CALTETIX\\PVM\\Provider\\Storage\\Clarix");

        if (key != null)
        {
          object retObject = key.GetValue("failovermode");
          if (retObject != null)
          {
            // A non-default value is traced so that a changed mode shows up in the log.
            failoverMode = (int)retObject;
            if (failoverMode != FAILOVERMODE_DEFAULT)
            {
              ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format(Resources.TraceChangeFailovermode, failoverMode));
            }
          }
        }
      }
      catch (Exception e)
      {
        ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARN, string.Format(Resources.WarningRegistryOperation, FAILOVERMODE_DEFAULT, e.Message));
        failoverMode = FAILOVERMODE_DEFAULT;
      }
      finally
      {
        if (key != null)
        {
          key.Close();
        }
      }
      return failoverMode;
    }

    /// <summary>
    /// 測定回数を取得する（レジストリアクセス処理）
    /// レジストリLocalMachine\Software\CALTETIX\PVM\Provider\Storage\Clarix
    /// 以下BindCntに設定されている値を返す（取得できない場合は60）
    /// </summary>
    /// <returns>測定回数を取得の値</returns>
    protected static int GetBindCntFromRegistry()
    {
      // Any failure falls back to 60. If the key is missing, key is null and the call throws. If
      // the value is missing or not an int, the cast throws. Both cases reach the catch.
      int defaultValue = 60;
      try
      {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\\CALTETIX\\PVM\\Provider\\Storage\\Clarix"))
        {
          return (int)key.GetValue("BindCnt");
        }
      }
      catch
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// HLU番号検索
    /// </summary>
    /// <param name="aluNumber">Array Lun Number</param>
    /// <param name="lunInfoList">lunInfoオブジェクトリスト</param>
    /// <returns>HLU番号（見つからない場合は-1）</returns>
    protected static int GetHluNumber(int aluNumber, List<lunInfo> lunInfoList)
    {
      // Returns the host LUN of the first entry whose array LUN equals aluNumber, or -1 when none
      // does. Both fields must hold numeric text, or Convert throws.
      foreach (lunInfo lunInfo in lunInfoList)
      {
        if (aluNumber == System.Convert.ToInt32(lunInfo.alu))
        {
          return (System.Convert.ToInt32(lunInfo.hlu));
        }
      }
      return (-1);
    }

    /// <summary>
    /// DiskVolume検索
    /// </summary>
    /// <param name="aluNumber">Array Lun Number</param>
    /// <param name="diskVolumeInfo">diskVolumeInfoオブジェクトリスト</param>
    protected static Boolean IsAluNumber(int aluNumber, List<diskVolumeInfo> diskVolumeInfoList)
    {
      // Compares by the volume's Number. Every entry must have a non-null diskVolume, or the
      // comparison throws.
      foreach (diskVolumeInfo diskvolumeInfoModel in diskVolumeInfoList)
      {
        if (aluNumber == diskvolumeInfoModel.diskVolume.Number)
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskController検索
    /// </summary>
    /// <param name="diskControllerInfos">DiskControllerリスト</param>
    /// <param name="diskControllerModel">DiskControllerオブジェクト</param>
    protected static Boolean IsDiskControllerByName(List<DiskController> diskControllerInfos, DiskController diskControllerModel)
    {
      // This overload compares controllers by ElementId, unlike the string-list overload, which
      // compares by Name.
      foreach (DiskController diskControllerInfoModel in diskControllerInfos)
      {
        if (diskControllerModel.ElementId == diskControllerInfoModel.ElementId)
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// DiskVolume検索
    /// </summary>
    /// <param name="diskVolumeInfos">diskVolumeInfoリスト</param>
    /// <param name="diskVolumeInfoModel">diskVolumeInfoオブジェクト</param>
    protected static Boolean IsDiskVoulumeByName(List<diskVolumeInfo> diskVolumeInfos, diskVolumeInfo diskVolumeInfoModel)
    {
      // Despite the name, the comparison is by the volume's ElementId. Both structs must carry a
      // non-null diskVolume.
      foreach (diskVolumeInfo diskVolumeInfoModelD in diskVolumeInfos)
      {
        if (diskVolumeInfoModel.diskVolume.ElementId == diskVolumeInfoModelD.diskVolume.ElementId)
        {
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// StoragePool検索
    /// </summary>
    /// <param name="storagePool">StorageProfileオブジェクト</param>
    /// <param name="searchStoragePool">StorageProfileオブジェクトリスト</param>
    protected static StorageProfile GetStoragePoolByPoolId(StorageProfile storagePool, List<StorageProfile> searchStoragePool)
    {
      foreach (StorageProfile poolModel in searchStoragePool)
      {
        // Pool IDs are compared as integers, so "07" matches "7". A PoolId that is not numeric,
        // including an empty one, throws FormatException.
        if (System.Convert.ToInt32(storagePool.PoolId).Equals(System.Convert.ToInt32(poolModel.PoolId)))
        {
          return (poolModel);
        }
      }
      // DBから抽出できないのでnullを返す
      return (null);
    }

    internal void UpdateStoragePool(ZenvoNor.ConfigurationManagement.Dao.StoragePool poolDao, ZenvoNor.Model.StoragePool model, StorageProfile pool, Guid parendId)
    {
        // A null model means the pool is not stored yet, so a new record is created under
        // parendId. Otherwise the existing record is overwritten field by field. Size comes from
        // PhysicalSize for StoragePool pools and from Size for RAID groups: a storage pool with
        // PhysicalSize 500 and Size 0 is stored with Size 500.
        if (model == null)
        {
            model = new ZenvoNor.Model.StoragePool();

            model.DiskArrayId = parendId;
            model.PoolId = pool.PoolId.ToString();
            model.Name = pool.Name;
            model.Type = pool.PoolType;
            model.RaidType = pool.RaidType;
            model.DiskStandardType = pool.DiskStandardType;
            model.Size = (pool.PoolType == StoragePoolType.StoragePool) ? pool.PhysicalSize : Convert.ToInt64(pool.Size);
            model.Usage = Convert.ToInt64(pool.Usage);
            model.PhysicalSize = pool.PhysicalSize;
            model.ConsumedSize = pool.ConsumedSize;

            poolDao.Create(model);
        }
        else
        {
            model.Name = pool.Name;
            model.Type = pool.PoolType;
            model.RaidType = pool.RaidType;
            model.DiskStandardType = pool.DiskStandardType;
            model.Size = (pool.PoolType == StoragePoolType.StoragePool) ? pool.PhysicalSize : Convert.ToInt64(pool.Size);
            model.Usage = Convert.ToInt64(pool.Usage);
            model.PhysicalSize = pool.PhysicalSize;
            model.ConsumedSize = pool.ConsumedSize;

            poolDao.Update(model);
        }
    }

    internal void CollectStoragePool(string ownerName, ZenvoNor.ConfigurationManagement.Dao.StoragePool poolDao, DiskArray diskArray, string cmd, string argument, string argumentmessage)
    {
        // The stored pools are loaded once, before the CLI runs. That one snapshot is used both to
        // match parsed pools for update and to find stored pools to delete.
        List<ZenvoNor.Model.StoragePool> dbpools = new List<ZenvoNor.Model.StoragePool>(poolDao.Enumerate(diskArray));
        List<StorageProfile> SAPools = null;
        string output;

        try
        {
            output = ExecuteCmd(cmd, argument + " -h " + diskArray.IpAddress + " getall -rg", argumentmessage + " -h " + diskArray.IpAddress + " getall -rg");
            SAPools = GetRGData(output);
            try
            {
                // If the array does not support the storage pool listing, its error code is
                // swallowed and only RAID groups are kept. Any other CLI error goes to the outer
                // catch.
                output = ExecuteCmd(cmd, argument + " -h " + diskArray.IpAddress + " storagepool -list", argumentmessage + " -h " + diskArray.IpAddress + " storagepool -list");
                SAPools.AddRange(GetStoragePoolData(output));
            }
            catch (CliErrorException e)
            {
                if (e.ErrId != CLI_ERROR_COMMAND_NOT_SUPPORTED)
                {
                    throw;
                }
            }
        }
        catch (Exception e)
        {
            // Any failure while reading is rethrown as a plain Exception naming the array, with
            // the original as InnerException. Nothing in the database has been changed at this
            // point.
            throw new Exception(string.Format("StoragePool read failed [{0}].", diskArray.Name), e);
        }

        foreach (StorageProfile pool in SAPools)
        {
            // A parsed pool matches a stored one when the PoolId text is equal ignoring case and
            // the pool type is the same. Unmatched pools reach UpdateStoragePool with a null model
            // and are created.
            ZenvoNor.Model.StoragePool model = dbpools.Find(delegate(ZenvoNor.Model.StoragePool pool_) { return pool_.PoolId.Equals(pool.PoolId.ToString(), StringComparison.CurrentCultureIgnoreCase) && pool.PoolType == pool_.Type; });
            UpdateStoragePool(poolDao, model, pool, diskArray.Identifier);
        }

        // Stored pools that neither listing reports any longer are deleted. The log shows the
        // pool's name, or its PoolId when the name is empty, as for RAID groups.
        foreach (ZenvoNor.Model.StoragePool model in dbpools)
        {
            StorageProfile storageProfile = SAPools.Find(delegate(StorageProfile pool) { return pool.PoolId.ToString().Equals(model.PoolId, StringComparison.CurrentCultureIgnoreCase) && model.Type == pool.PoolType; });
            if (storageProfile == null)
            {
                poolDao.Delete(model);
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, string.Format("StoragePool which does not exist in diskarray is deleted[{0}].", string.IsNullOrEmpty(model.Name) ? model.PoolId : model.Name));
            }
        }
    }

    internal List<StorageProfile> GetThinLUNList(DiskArray diskArray, string cmd, string argument, string argumentmessage, List<ZenvoNor.Model.StoragePool> poolList)
    {
        // A null result, when neither LUN listing command is supported, is passed straight back.
        // AnalyzeLUNData then treats it as having no thin LUNs.
        List<StorageProfile> thinpools = GetThinLUNList(diskArray, cmd, argument, argumentmessage);
        if (thinpools == null)
        {
            return thinpools;
        }

        if (poolList != null)
        {
            Dictionary<string, ZenvoNor.Model.StoragePool> dbpoolnames = new Dictionary<string, ZenvoNor.Model.StoragePool>();

            // Builds a lookup from pool name to stored pool, for storage pools only. Add throws if
            // two storage pools in poolList have the same name.
            foreach (ZenvoNor.Model.StoragePool pool in poolList)
            {
                if (pool.Type == StoragePoolType.StoragePool)
                {
                    dbpoolnames.Add(pool.Name, pool);
                }
            }

            foreach (StorageProfile storageprofile in thinpools)
            {
                storageprofile.PoolType = StoragePoolType.StoragePool;
                // GetThinLUNData put the pool name into PoolId. Here it is replaced with the
                // stored pool's ID so that AnalyzeLUNData can match on PoolId and type. A name
                // with no stored pool becomes "", which no pool matches.
                if (dbpoolnames.ContainsKey(storageprofile.PoolId))
                {
                    storageprofile.PoolId = dbpoolnames[storageprofile.PoolId].PoolId;
                }
                else
                {
                    storageprofile.PoolId = "";
                }
            }
        }
        else
        {
            foreach (StorageProfile storageprofile in thinpools)
            {
                storageprofile.PoolId = "";
            }
        }
        return thinpools;
    }

    internal List<StorageProfile> GetThinLUNList(DiskArray diskArray, string cmd, string argument, string argumentmessage)
    {
        string output;
        try
        {
            // The general LUN listing is tried first. When the array does not support it, thinlun
            // -list is tried next and parsed with onlyThin, so every LUN found counts as thin. Any
            // other CLI error is rethrown.
            output = ExecuteCmd(cmd, argument + " -h " + diskArray.IpAddress + " lun -list", argumentmessage + " -h " + diskArray.IpAddress + " lun -list");
            return GetThinLUNData(output);
        }
        catch (CliErrorException e)
        {
            if (e.ErrId != CLI_ERROR_COMMAND_NOT_SUPPORTED)
            {
                throw;
            }

            try
            {
                output = ExecuteCmd(cmd, argument + " -h " + diskArray.IpAddress + " thinlun -list", argumentmessage + " -h " + diskArray.IpAddress + " thinlun -list");
                return GetThinLUNData(output, true);
            }
            catch (CliErrorException innerE)
            {
                if (innerE.ErrId != CLI_ERROR_COMMAND_NOT_SUPPORTED)
                {
                    throw;
                }
            }
        }
        // Reached only when both listing commands returned the unsupported error code.
        return null;
    }
    #endregion

    #region
    /// <summary>
    /// プロバイダ名称を取得します
    /// </summary>
    public string Name { get { return this.GetType().Name; } }

    /// <summary>
    /// 装置管理ソフトウェアで例外が発生した場合に、PVMで定義された例外読み替え処理を行います
    /// </summary>
    /// <param name="methodname">メソッド名</param>
    /// <param name="e">発生した例外</param>
    public Exception ParseException(string methodname, Exception e)
    {
      // 予約された例外はそのまま返す
      if ((e is NotSupportedException) ||
          (e is System.TimeoutException) ||
          (e is System.Threading.ThreadAbortException) ||
          (e is OperationException))
      {
        return e;
      }

      ClarixProviderLog.DebugLog(methodname, SystemProvisioning.DLevel.ERROR, e.ToString());

      if (e is DataAccessException)
      {
        return new CmdbOperationException(e.Message, e);
      }
      else
      {
        return e;
      }

    }
    #endregion
  }
}
