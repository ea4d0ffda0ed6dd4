/*
 * Serves console launch requests with JSON. "getconsoleinfo" loads the machine and its console
 * info from the machine manager and checks that the keys its console type needs are present. It
 * then adds a config of application and launcher settings. "getconsoleinfointernal" returns only
 * the checked console info. "getfiletransfer" builds a file-transfer config with no machine. Each
 * config merges common settings from CustomConfigManager, per-type settings, and strings encrypted
 * with Rijndael in CBC mode (a ticket expiry and the current user's credentials). Missing data
 * throws SSCWebException before Response.Write, so a failing request writes no JSON.
 */
using ZenvoNor;
using ZenvoNor.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Common_ConsolePageAction_MachineConsoleAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Common_ConsolePageAction_MachineConsoleAction).Name);
    //AES256用共通鍵
    private static readonly byte[] PrivateKey = new byte[32];
    //AES256用初期化ベクトル
    private static readonly byte[] InitializationVector = new byte[16];
    //unixエポック
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    //暗号化に適用する開始時間の有効幅（開始時間〜開始時間 + 有効幅）
    private static readonly TimeSpan TicketMaxAge = TimeSpan.FromMinutes(3);

    //Declaration of param name
    private const string UNKNOWN = "Unknown";
    /// <summary>
    /// These console type values are compared with consoleInfo["Type"]. They pick both the
    /// validator in GetConsoleInfo and the settings added in BuildConfig.
    /// </summary>
    private const string VMWAREMKS = "VMwareMks";
    private const string HYPERVRDP = "HyperVRdp";
    private const string XENRFBHTTP = "XenRfbHttp";
    private const string XENRFBHTTPS = "XenRfbHttps";
    private const string KVMRFB = "KvmRfb";
    private const string SOL = "SOL";
    private const string FILETRANSFER = "FileTransfer";

    /// <summary>
    /// These are the keys read from the console info dictionary returned by the machine manager.
    /// </summary>
    private const string TYPE = "Type";
    private const string HOSTNAME = "HostName";
    private const string PORTNO = "PortNo";
    private const string ACCESSPATH = "AccessPath";
    private const string ACCOUNT = "Account";
    private const string PASSWORD = "Password";
    private const string VERSION = "Version";
    private const string TARGETID = "TargetId";

    //Profile記述のためのプロパティ
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)(Context.Profile);
        }
    }

    //ApplicationInstance記述のためのプロパティ
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        Hashtable o = new Hashtable();

        // A missing or unrecognized action writes an empty JSON object.
        if (Request["action"] != null)
        {
            switch (Request["action"])
            {
                // コンソール情報を取得
                case "getconsoleinfo":
                    //コンソール情報を取得
                    Guid machineId = SSCUtility.StringToGuid(Request["id"]);
                    // GetMachine runs first, so an unknown id throws before the console info is
                    // fetched.
                    Machine machine = GetMachine(machineId);
                    Dictionary<string, string> consoleInfo = GetConsoleInfo(machineId);
                    o.Add("consoleinfo", consoleInfo);
                    o.Add("machineinfo", BuildMachineInfo(machine));
                    // BuildConfig returns null for VMWAREMKS, so "config" is serialized as null
                    // for that type.
                    o.Add("config", BuildConfig(machine, consoleInfo));
                    o.Add("id", SSCUtility.GuidToString(machineId));
                    o.Add("nodePathFlag", Request["nodePathFlag"]);
                    break;

                case "getconsoleinfointernal":
                    //コンソール情報を取得
                    Guid mid = new Guid(Request["MachineId"]);
                    // Unlike "getconsoleinfo", the id is read from "MachineId" and parsed with the
                    // Guid constructor, which throws on missing or malformed text.
                    Dictionary<string, string> internalConsoleInfo = GetConsoleInfo(mid);
                    o.Add("consoleinfo", internalConsoleInfo);
                    break;

                case "getfiletransfer":
                    Dictionary<string, string> info = new Dictionary<string,string>();
                    info.Add(TYPE, FILETRANSFER);
                    o.Add("consoleinfo", info);
                    o.Add("machineinfo", new Hashtable());
                    o.Add("config", BuildConfig(null, info));
                    // BuildConfig has already used FILETRANSFER to pick its settings. The same
                    // dictionary object is stored in o and only serialized at Response.Write, so
                    // the client receives Type "Unknown".
                    info[TYPE] = UNKNOWN;
                    break;

                default:
                    break;
            }
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(o));
    }

    private Dictionary<string, string> GetConsoleInfo(Guid machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        // A null result from the manager is turned into SSCWebException.
        Dictionary<string, string> consoleInfo = machineManager.GetConsoleInfo(machineId);
        if (consoleInfo == null)
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }

        // 返ってきたconsoleinfoを要素の値毎に判定して、
        // VMwareなら他の要素が入っているか、HyperVなら他の要素が入っているか。
        // 主に空かのチェック
        string type = consoleInfo[TYPE];
        // The indexer above throws KeyNotFoundException when there is no Type entry. Types with no
        // branch here, such as FILETRANSFER or UNKNOWN, are returned without any check.
        if (type == VMWAREMKS) ValidateVMwareConsoleInfo(consoleInfo);
        else if (type == HYPERVRDP) ValidateHyperVConsoleInfo(consoleInfo);
        else if (type == XENRFBHTTP || type == XENRFBHTTPS) ValidateXenConsoleInfo(consoleInfo);
        else if (type == KVMRFB) ValidateKvmConsoleInfo(consoleInfo);
        else if (type == SOL) ValidateSOLConsoleInfo(consoleInfo);

        return consoleInfo;
    }

    private void ValidateVMwareConsoleInfo(Dictionary<string, string> consoleInfo)
    {
        if (consoleInfo == null || !consoleInfo.ContainsKey(VERSION))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }

        // A version starting with "4" also requires TARGETID. For example, "4.1" needs TargetId
        // plus HostName, PortNo, AccessPath, Account and Password, while "5.0" needs all of these
        // except TargetId.
        if (consoleInfo[VERSION].StartsWith("4"))
        {
            if (!consoleInfo.ContainsKey(HOSTNAME) || !consoleInfo.ContainsKey(ACCOUNT) || !consoleInfo.ContainsKey(TARGETID))
            {
                throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
            }
        }

        // Only key presence is checked, so an empty string value passes.
        if (!consoleInfo.ContainsKey(HOSTNAME)   || !consoleInfo.ContainsKey(PORTNO) ||
             !consoleInfo.ContainsKey(ACCESSPATH) || !consoleInfo.ContainsKey(ACCOUNT) || 
             !consoleInfo.ContainsKey(PASSWORD))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }
    }

    private void ValidateHyperVConsoleInfo(Dictionary<string, string> consoleInfo)
    {
        if (!consoleInfo.ContainsKey(HOSTNAME) || !consoleInfo.ContainsKey(PORTNO) || !consoleInfo.ContainsKey(TARGETID) || !consoleInfo.ContainsKey(ACCOUNT) || !consoleInfo.ContainsKey(PASSWORD))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }
    }

    private void ValidateXenConsoleInfo(Dictionary<string, string> consoleInfo)
    {
        if (!consoleInfo.ContainsKey(HOSTNAME) || !consoleInfo.ContainsKey(PORTNO) || !consoleInfo.ContainsKey(ACCESSPATH) || !consoleInfo.ContainsKey(ACCOUNT) || !consoleInfo.ContainsKey(PASSWORD))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }
    }

    private void ValidateKvmConsoleInfo(Dictionary<string, string> consoleInfo)
    {
        if (!consoleInfo.ContainsKey(HOSTNAME) || !consoleInfo.ContainsKey(PORTNO))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }
    }

    private void ValidateSOLConsoleInfo(Dictionary<string, string> consoleInfo)
    {
        if (!consoleInfo.ContainsKey(HOSTNAME) || !consoleInfo.ContainsKey(ACCOUNT))
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoConsoleInfo);
        }
    }

    private Machine GetMachine(Guid machineId)
    {
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;

        Machine machine = machineManager.QueryMachine(machineId);
        // An unknown machine id leads to the Msg_Error_NoExsit message rather than a null machine.
        if (machine == null)
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_NoExsit);
        }

        return machine;
    }

    /// <summary>
    /// This is only called with a machine from GetMachine, so machine is never null here. The
    /// file-transfer path sends an empty Hashtable instead.
    /// </summary>
    private Hashtable BuildMachineInfo(Machine machine)
    {
        Hashtable info = new Hashtable();
        info["MachineId"] = machine.Identifier;
        info["MachineName"] = machine.Name;
        return info;
    }

    /// <summary>
    /// For VMWAREMKS this returns null without reading any setting. Otherwise it returns
    /// {application, launcher} with the basic settings added first. A type without a branch, for
    /// example UNKNOWN, gets only the basic settings.
    /// </summary>
    private Hashtable BuildConfig(Machine machine, Dictionary<string, string> consoleInfo)
    {
        string type = consoleInfo[TYPE];
        if (type == VMWAREMKS) return null;

        Hashtable application = new Hashtable();
        Hashtable launcher = new Hashtable();
        CustomConfigManager manager = CustomConfigManager.Instance;

        AddBasicConfig(manager, application, launcher);

        if (type == HYPERVRDP) AddHyperVConsoleConfig(manager, application, launcher);
        else if (type == XENRFBHTTP || type == XENRFBHTTPS) AddXenConsoleConfig(manager, application, launcher);
        else if (type == KVMRFB) AddKvmConsoleConfig(manager, application, launcher);
        else if (type == SOL) AddSOLConsoleConfig(manager, application, launcher);
        else if (type == FILETRANSFER) AddFileTransferConsoleConfig(manager, application, launcher);

        Hashtable json = new Hashtable();
        json["application"] = application;
        json["launcher"] = launcher;

        return json;
    }

    private void AddBasicConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        // Request parameter "t" must be integer text. EncodeTicket's long.Parse throws on a
        // missing or non-numeric value.
        application["Ticket"] = EncodeTicket(Request.Params["t"]);
        application["LogLevel"] = manager.GetStringValue("Common", "Console.ConsoleBase.LogLevel", null);
        application["LogMaxSize"] = manager.GetStringValue("Common", "Console.ConsoleBase.LogMaxSize", null);
        application["LogBackups"] = manager.GetStringValue("Common", "Console.ConsoleBase.LogBackups", null);
        launcher["CloseWaitTime"] = manager.GetStringValue("Common", "Console.ConsoleBase.CloseWaitTime", null);
        launcher["LaunchWaitTime"] = manager.GetStringValue("Common", "Console.ConsoleBase.LaunchWaitTime", null);

        NetworkCredential cred = LoginManager.UserCredential;
        // The logged-in user's name and password are joined as "name:password" before encryption.
        application["PvmCredential"] = Encrypt(string.Format("{0}:{1}", cred.UserName, cred.Password));
        application["PvmBaseUri"] = new Uri(new Uri(Request.Params["r"]), VirtualPathUtility.ToAbsolute("~/"));

    }

    private void AddHyperVConsoleConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        application["ConnectTimeout"] = manager.GetStringValue("Common", "Console.HyperV.ConnectTimeout", null);
        // The path is relative. The Xen and KVM types both point at VncConsole.
        launcher["ApplicationPath"] = "HyperVConsole/HyperVConsole.application";
    }

    private void AddXenConsoleConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        application["ConnectTimeout"] = manager.GetStringValue("Common", "Console.Xen.ConnectTimeout", null);
        launcher["ApplicationPath"] = "VncConsole/VncConsole.application";
    }

    private void AddKvmConsoleConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        application["ConnectTimeout"] = manager.GetStringValue("Common", "Console.KVM.ConnectTimeout", null);
        launcher["ApplicationPath"] = "VncConsole/VncConsole.application";
    }

    private void AddSOLConsoleConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        application["KeepAliveInterval"] = manager.GetStringValue("Common", "Console.SOL.KeepAliveInterval", null);
        application["SendRetryInterval"] = manager.GetStringValue("Common", "Console.SOL.SendRetryInterval", null);
        application["SendRetryMaxCount"] = manager.GetStringValue("Common", "Console.SOL.SendRetryMaxCount", null);
        application["AutoDisconnectTimeout"] = manager.GetStringValue("Common", "Console.SOL.AutoDisconnectTimeout", null);
        launcher["ApplicationPath"] = "SOLConsole/SOLConsole.application";
    }

    private void AddFileTransferConsoleConfig(CustomConfigManager manager, Hashtable application, Hashtable launcher)
    {
        // Both values are passed through from the request unchanged.
        application["Id"] = Request.Params["ticket"];
        application["Operation"] = Request.Params["operation"];
        launcher["ApplicationPath"] = "FileTransferClient/FileTransferClient.application";
    }

    private string EncodeTicket(string t)
    {
        DateTime unixEpoch = UnixEpoch;
        // The value is read as milliseconds after the Unix epoch in UTC. For example, "1000" gives
        // a start 1 second after the epoch and an end 3 minutes 1 second after it.
        DateTime startTime = unixEpoch.AddMilliseconds(long.Parse(t));
        DateTime endTime = startTime.Add(TicketMaxAge); //起動対象の有効期限をstartTimeから3分に設定
        // ToBinary packs Kind and ticks into one long. Its decimal text is what gets encrypted,
        // and DateTime.FromBinary reverses it.
        return Encrypt(endTime.ToBinary().ToString());
    }

    private string Encrypt(string str)
    {
        byte[] data = Encoding.UTF8.GetBytes(str);
        SymmetricAlgorithm algorithm = CreateSymmetricAlgorithm();
        // The ciphertext is Base64 encoded with no line breaks.
        return Convert.ToBase64String(Transform(algorithm.CreateEncryptor(), data), Base64FormattingOptions.None);
    }

    private static SymmetricAlgorithm CreateSymmetricAlgorithm()
    {
        // RijndaelManaged defaults to a 128-bit block, so the 16-byte IV fits, and the 32-byte key
        // sets a 256-bit key size.
        return new RijndaelManaged()
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            IV = InitializationVector,
            Key = PrivateKey,
        };
    }

    private static byte[] Transform(ICryptoTransform transformer, byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transformer, CryptoStreamMode.Write))
            {
                // Leaving the inner using disposes the CryptoStream, which flushes the final
                // PKCS7-padded block into memoryStream before ToArray reads it. For example, 5
                // input bytes become 16 output bytes, and 16 become 32.
                cryptoStream.Write(bytes, 0, bytes.Length);
            }
            memoryStream.Close();
            // MemoryStream.ToArray still returns the buffer after Close.
            return memoryStream.ToArray();
        }
    }
}
