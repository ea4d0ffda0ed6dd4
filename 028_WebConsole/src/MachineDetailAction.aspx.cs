/*
 * Handles requests for a machine detail page. Page_Load reads the machine id and an action from
 * the request, then either gathers display data or sends one command for that single machine to
 * the machine or group manager, and writes a Hashtable to the response as JSON. For "show" it
 * fetches the machine and its access-history detail once and feeds them to several table builders,
 * each of which wraps a nested table model in a view. Object models such as BaseInfoTableModel
 * turn one object into label/value rows through ConvertToRows, while list models such as
 * ServiceTableModel produce one cell per column through ConvertToCell. OperatingResourceInit packs
 * its lookups into a Hashtable under fixed keys that OperatingInfoTableModel reads back by the
 * same names, so both sides have to keep those key names in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Web.Util;
using WebConsole.Serialize.JSON;
using WebConsole.Serialize.Code;
using WebConsole.Serialize.XML;
using log4net;
using Resources;
using WebConsole.Web;
using WebConsole.Perspective.Resource;
using WebConsole.Util;
using Machine = ZenvoNor.Model.Machine;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;


public partial class Resource_Machine_Action_MachineDetailAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
  /// <summary>
  /// log4net的日志记录器实现
  /// </summary>
  private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_MachineDetailAction).Name);

  /// <summary>
  /// SSCPage例子创建事件
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  protected void Page_Load( object sender, EventArgs e )
  {
    // Collects every value returned to the client. Every case except changemode that doesn't throw
    // falls through to the single JSON write at the end of this method, so keys added in a case
    // end up in that one response object.
    Hashtable dataSource = new Hashtable();
    string targetObjectId = Request[ "id" ];
    // The raw id string is kept as well. It is echoed back as "Id", passed to InitNodepath and,
    // for refreshMachine and getSscAppMachineName, used as it is instead of the parsed Guid.
    Guid machineId = SSCUtility.StringToGuid( targetObjectId );

    // Both managers are looked up by interface type name before the action is known, so each case
    // can use them directly. The command cases each wrap machineId in a one-element array because
    // these manager calls take arrays.
    IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    IGroupManager groupManager = SSCUtility.GetManagerByType( typeof( IGroupManager ).Name ) as IGroupManager;

    // A missing or unrecognised action matches no case, so the response holds only the echoed
    // "Id".
    string action = Request[ "action" ];
    switch ( action ) {
    case "show":
      // 导航数据
      dataSource.Add( "nodepath", InitNodepath( targetObjectId ) );
      // The show case builds the whole detail page: the navigation path, flags, four info tables,
      // the machine type, the OOB account list, the page-size combo box, and the software and
      // service lists.
      Machine machine = GetSelectMachine( machineId );
      dataSource.Add( "isRelatedMachine", MachineUtility.IsRelatedMachine( machineId ) );
      dataSource.Add( "machinename", machine.Name );
      // Stored as a bool that is true only when the machine's MaintenanceStatus is On.
      dataSource.Add( "isMaintenanceOn", MaintenanceStatus.On == machine.MaintenanceStatus ? true : false );
       
      bool isRunning = false;
      // The history detail and the isRunning out value are fetched once here and shared. The
      // detail goes to both the status and the operating tables, and isRunning becomes the
      // isOnlyOne flag that hides the last-reconstruct row in the operating table.
      MachineAccessHistoryDetail machineHistoryDetail = MachineUtility.GetMachineAccessHistoryDetail( machineId, out isRunning );
      // 基本信息表
      dataSource.Add( "baseInformationTable", InitBaseInfoTable( machine ) );
      // 状态信息
      dataSource.Add( "statusInformationTable", InitStatusInfoTable( machine, machineHistoryDetail ) );
      // 操作信息
      dataSource.Add( "operatingInformationTable", InitOperatingInfoTable( OperatingResourceInit( machineId, machineHistoryDetail ), isRunning, machine.PowerStatus ) );
      // 硬件信息
      dataSource.Add( "hardwareInformationTable", InitHardwareInfoTable( MachineUtility.GetHardwareOfMachine( machineId ) ) );
      // 机器类型
      if ( MachineUtility.IsVirtualMachine( machine ) ) {
        // The checks run in order, so a machine for which IsVirtualMachine holds is reported as VM
        // even if IsVMSerevr would also hold; anything matching neither is General.
        dataSource.Add( "machineType", "VM" );
      } else {
        if ( MachineUtility.IsVMSerevr( machine ) ) {
          dataSource.Add( "machineType", "VMServer" );
        } else {
          dataSource.Add( "machineType", "General" );
        }
      }
      //OOB管理控制器信息
      dataSource.Add( "OOBManagementInformationTable", InitOOBManagementInfoTable( machineId ) );

      // 页大小下拉
      dataSource.Add( "pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox( "pagesizescombobox", null, "Resource", "Machine.Software.PageSizes" ) );
      // 已安装软件列表
      InitSoftwareTableView( machine, dataSource );
      // 服务列表
      InitServiceListTableView( dataSource, machineId );
      break;
    // Each command case from poweron through acpiShutdown calls a single manager method for this
    // one machine and adds nothing to dataSource, so the response only echoes the id.
    case "poweron":
      // 开机
      machineManager.StartupMachine( new Guid[] { machineId } );
      break;

    case "restart":
      // 重启
      machineManager.RebootMachine( new Guid[] { machineId } );
      break;

    case "suspend":
      // 挂起
      machineManager.SuspendMachine( new Guid[] { machineId } );
      break;

    case "poweroff":
      // 关机
      machineManager.ShutdownMachine( new Guid[] { machineId } );
      break;

    case "dcon":
      // DCON
      machineManager.PowerOnMachine( new Guid[] { machineId } );
      break;

    case "dcoff":
      // DCOFF
      machineManager.PowerOffMachine( new Guid[] { machineId } );
      break;

    case "hwreset":
      // HW RESET
      machineManager.ResetMachine( new Guid[] { machineId } );
      break;

    case "powerCycle":
      // POWER CYCLE
      machineManager.PowerCycleMachine( new Guid[] { machineId } );
      break;

    case "dump":
      // DUMP
      machineManager.DumpMachine( new Guid[] { machineId } );
      break;

    case "ledon":
      // LED ON
      machineManager.LedTurnOnMachine( new Guid[] { machineId } );
      break;
      
    case "ledoff":
      // LED OFF
      machineManager.LedTurnOffMachine( new Guid[] { machineId } );
      break;
    case "acpiShutdown":
      //ACPI Shutdown
      machineManager.AcpiShutdownMachine( new Guid[] { machineId } );
      break;
    case "delete":
    //取消机器管理
      dataSource.Add( "Id", GetParentObjectId( machineId ) );
      UnanagerMachine( machineId );
      break;

    case "jobreset":
      // 执行状态复位
      groupManager.ResetExecuteStatus( new Guid[] { machineId } );
      break;

    case "errorreset":
      // 硬件状态复位
      groupManager.ResetHardwareStatus( new Guid[] { machineId } );
      break;

    case "maintenance":
      // maintenance and ignore first check the machine against the target mode. If the check
      // returns false, an SSCWebException with the same-mode message is thrown, SetMaintenanceMode
      // is not called, and the final Response.Write is never reached.
      if ( !MachineUtility.ValidateSelectedMachineStatus( new Guid[] { machineId }, MaintenanceStatus.On ) ) {
        throw new SSCWebException( Messages.Msg_Error_InvalidateSelect_SameMode );
      }
      groupManager.SetMaintenanceMode( new Guid[] { machineId }, MaintenanceStatus.On );
      break;

    case "ignore":
      if ( !MachineUtility.ValidateSelectedMachineStatus( new Guid[] { machineId }, MaintenanceStatus.Off ) ) {
        throw new SSCWebException( Messages.Msg_Error_InvalidateSelect_SameMode );
      }
      groupManager.SetMaintenanceMode( new Guid[] { machineId }, MaintenanceStatus.Off );
      break;

    case "changemode":
      // changemode stores the requested mode in session state, which the page has through
      // IRequiresSessionState. It returns the mode as "mode" and exits early, so its response
      // carries no "Id".
      Session[ "mode" ] = Request[ "mode" ];
      dataSource.Add( "mode", Request[ "mode" ] );
      Response.Write( WebConsole.Serialize.JsonSerializer.GetInstance().ToJson( dataSource ) );
      return;

    case "refreshMachine":
      // Passes the raw id string rather than the parsed Guid and asks for the machine basic
      // collection set at default priority; the last argument is passed as true.
      MachineUtility.RefreshMachine( Request[ "id" ], CollectTargetMap.MachineBasicSets,CollectPriority.Default,true);
      break;
    case "getSscAppMachineName":
      // Wraps the single id in a string array, and echoes both the id and the caller's actionType
      // back alongside the name result.
      dataSource.Add( "SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp( new string[] { Request[ "id" ] } ) );
      dataSource.Add( "Sscid", Request[ "id" ] );
      dataSource.Add( "actionType", Request[ "actionType" ] );
      break;
    case "saveservice":
      // Builds a service setting from the posted fields. Display name, real name and startup type
      // are set only when their fields are non-empty, so an empty field leaves that property as
      // newly constructed.
      OsServiceSetting serviceSetting = new OsServiceSetting();
      serviceSetting.MachineId = machineId;
      serviceSetting.Identifier = SSCUtility.StringToGuid( Request[ "serviceid" ] );
      if ( !string.IsNullOrEmpty( Request[ "servicename" ] ) ) {
        serviceSetting.DisplayName = Request[ "servicename" ];
      }
      if ( !string.IsNullOrEmpty( Request[ "servicetruename" ] ) ) {
        serviceSetting.Name = Request[ "servicetruename" ];
      }
      if ( !string.IsNullOrEmpty( Request[ "startuptype" ] ) ) {
        // The posted startup type is the localized text shown in the service table;
        // GetServiceStartupTypeToEnum maps it back to the enum.
        serviceSetting.StartupType = GetServiceStartupTypeToEnum( Request[ "startuptype" ] );
      }
      // Only the exact string "true" sets WaitForStartup; "True", "1" or an absent field all give
      // false. This matches the "true"/"false" displayValue written in ServiceTableModel column 2.
      if ( !string.IsNullOrEmpty( Request[ "waitforstartup" ] ) && Request[ "waitforstartup" ] == "true" ) {
        serviceSetting.WaitForStartup = true;
      } else {
        serviceSetting.WaitForStartup = false;
      }
      machineManager.UpdateOsServiceSetting( serviceSetting );
      // After the update the service list is rebuilt, so the response carries the refreshed
      // servicetable.
      InitServiceListTableView( dataSource, machineId );
      break;
    case "eventinfo":
      // eventinfo reads its machine from the "machineid" parameter, not "id". The status type is
      // Hardware only for the exact value "HardwareStatus", which matches the argument in the
      // hardware-status link built in StatusInfoTableModel. Any other value, such as the
      // 'ExecuteStatus' argument of the execute-status link, selects Abort.
      Guid statustypeid = SSCUtility.StringToGuid( Request[ "machineid" ] );
      StatusType statustype = StatusType.None;

      if ( Request[ "statustype" ] == "HardwareStatus" ) {
        statustype = StatusType.Hardware;
      } else {
        statustype = StatusType.Abort;
      }
      // 事件原因信息
      dataSource.Add( "eventinfotable", MachineUtility.InitEventInfoTable( statustypeid, statustype ) );
      break;

    case "integratedtopology":
      // Only requests with from=topology get the navigation path and flags. Every
      // integratedtopology request then gets machineType and the topology for the node type
      // matching that classification, using the same VM-before-VMServer order as show.
      if ( Request[ "from" ] == "topology" ) {
        // 导航数据
        dataSource.Add( "nodepath", InitNodepath( targetObjectId ) );
        Machine resultMachine = GetSelectMachine( machineId );
        dataSource.Add( "isRelatedMachine", MachineUtility.IsRelatedMachine( machineId ) );
        dataSource.Add( "isMaintenanceOn", MaintenanceStatus.On == resultMachine.MaintenanceStatus ? true : false );
      }
      Machine sscMachine = GetSelectMachine( machineId );
      if ( MachineUtility.IsVirtualMachine( sscMachine ) ) {
        dataSource.Add( "machineType", "VM" );
        dataSource.Add( "sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology( machineId, IntegratedTopologyNodeType.VirtualMachine ) );
      } else if ( MachineUtility.IsVMSerevr( sscMachine ) ) {
        dataSource.Add( "machineType", "VMServer" );
        dataSource.Add( "sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology( machineId, IntegratedTopologyNodeType.VirtualMachineServer ) );
      } else {
        dataSource.Add( "machineType", "General" );
        dataSource.Add( "sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology( machineId, IntegratedTopologyNodeType.PhysicalMachine ) );
      }
      break;
    }
    // The delete case already put the parent id under "Id". Every other path that reaches here,
    // including an unknown action, echoes the request's id.
    if ( !"delete".Equals( Request[ "action" ] ) )
      dataSource.Add( "Id", targetObjectId );

    Response.Write( WebConsole.Serialize.JsonSerializer.GetInstance().ToJson( dataSource ) );
  }

  /// <summary>
  /// 取消机器管理   
  /// </summary>
  /// <param name="machineIdentifier"></param>
  private void UnanagerMachine( Guid machineIdentifier )
  {
    IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    // Moves this one machine to ManagedStatus.Discovered, passing Guid.Empty as the second
    // argument.
    machineManager.ChangeMachinesManagedStatus( new Guid[] { machineIdentifier }, Guid.Empty, ManagedStatus.Discovered );


  }

  /// <summary>
  /// 获取操作信息
  /// </summary>
  /// <param name="machineId">需要按照机构Id</param>
  /// <returns></returns>
  private Hashtable OperatingResourceInit( Guid machineId, MachineAccessHistoryDetail machineHistoryDetail )
  {
    // Gathers everything the operating info table shows into one Hashtable. The keys
    // MachineDetail, ServerDefinition, MachineHistoryDetail, DeployHistory,
    // FullActiveServerGroupPath, PoolServerGroup and virtualPath are read back by name in
    // OperatingInfoTableModel.ConvertToRows, where a renamed key reads as null.
    Hashtable operatingInfo = new System.Collections.Hashtable();
    MachineDetail machineDetail = GetMachineDetailByMachineId( machineId );
    DeployHistory templateDeployHistory = MachineUtility.GetTemplateDeployHistoryByMachineId( machineId );

    IMachineManager manager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;

    // View paths are looked up from the request's id, the same value Page_Load parsed into
    // machineId. The dictionary may lack either view type, which is why the lookups below use
    // ContainsKey checks.
    System.Collections.Generic.Dictionary<ViewType, String> virtualViewPaths = manager.GetMachineViewPath( SSCUtility.StringToGuid( Request[ "id" ] ) );

    operatingInfo.Add( "MachineDetail", machineDetail );
    operatingInfo.Add( "ServerDefinition", GetServerDefinitionOfMachine( machineId ) );
    operatingInfo.Add( "MachineHistoryDetail", machineHistoryDetail );
    operatingInfo.Add( "DeployHistory", templateDeployHistory );
    // 获取运用中的参照区域的完整名
    if ( machineDetail.Machine.RunningStatus == RunningStatus.On ) {
      // The group path is filled only when the machine is running, has a non-empty owner group,
      // and the view-path dictionary has a GroupView entry. Every other case stores an empty
      // string, so the key is present either way.
      Guid ownGroupId = machineDetail.OwnerGroupId;
      if ( !ownGroupId.Equals( System.Guid.Empty ) ) {
        string fullActiveServerGroupPath = "";
        if ( virtualViewPaths.ContainsKey( ViewType.GroupView ) ) {
          fullActiveServerGroupPath = virtualViewPaths[ ViewType.GroupView ];
        }
        operatingInfo.Add( "FullActiveServerGroupPath", fullActiveServerGroupPath );
      } else {
        operatingInfo.Add( "FullActiveServerGroupPath", "" );
      }
    } else {
      operatingInfo.Add( "FullActiveServerGroupPath", "" );
    }
    operatingInfo.Add( "PoolServerGroup", GetPoolGroupOfMachine( machineId ) );

    Machine mac = machineDetail.Machine;
    string virtualCenterPath = string.Empty;
    // MachineType is tested as flags: (Type & X) == X holds when all the X bits are set, so a type
    // that combines VMServer with other bits still qualifies. Only these three kinds get a virtual
    // path; others keep string.Empty.
    if ( ( mac.Type & MachineType.VMServer ) == MachineType.VMServer ||
        ( mac.Type & MachineType.VirtualMachine ) == MachineType.VirtualMachine ||
         ( mac.Type & MachineType.LostVirtualMachine ) == MachineType.LostVirtualMachine ) {
      if ( virtualViewPaths.ContainsKey( ViewType.VirtualView ) ) {
        virtualCenterPath = virtualViewPaths[ ViewType.VirtualView ];
      }

    }
    operatingInfo.Add( "virtualPath", virtualCenterPath );
    return operatingInfo;
  }

  /// <summary>
  /// 获取机器。
  /// </summary>
  /// <param name="machineId">机器的编号。</param>
  private Machine GetSelectMachine( Guid machineId )
  {
    IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    // Show and integratedtopology read Name, MaintenanceStatus, PowerStatus and the type checks
    // from the machine returned here.
    return machineManager.QueryMachine( machineId );
  }

  /// <summary>
  /// 获取详细机器信息
  /// </summary>
  /// <param name="machineId">机器信息</param>
  /// <returns></returns>
  private MachineDetail GetMachineDetailByMachineId( Guid machineId )
  {
    IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    return machineManager.GetMachineDetailByMachineId( machineId );
  }

  /// <summary>
  /// 获取服务器定义
  /// </summary>
  /// <param name="machineId">关超的唯一标识</param>
  /// <returns>机器信息</returns>
  private ServerDefinition GetServerDefinitionOfMachine( Guid machineId )
  {
    ServerDefinition serverInfo = null;
    IMachineManager manager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    serverInfo = manager.GetServerDefinitionByMachineId( machineId );
    return serverInfo;
  }

  /// <summary>
  /// 检索所属运用及池区域信息
  /// </summary>
  /// <param name="machineId"></param>
  /// <returns></returns>
  private ServerGroupCollection GetPoolGroupOfMachine( Guid machineId )
  {
    ServerGroupCollection serverGroupCollection = new ServerGroupCollection();
    IGroupManager manager = SSCUtility.GetManagerByType( typeof( IGroupManager ).Name ) as IGroupManager;
    // The new collection made above is replaced by the manager's result, which is returned as it
    // is.
    serverGroupCollection = manager.EnumeratePoolGroupOfMachine( machineId );
    return serverGroupCollection;
  }

  /// <summary>
  /// 取机构父对象的ID
  /// </summary>
  /// <param name="machineId"></param>
  /// <returns></returns>
  private string GetParentObjectId( Guid machineId )
  {
    // Returns the id of the tree node the machine sits under. The first Rack or UserSetting group
    // in enumeration order wins, formatted with "N" as 32 hex digits without hyphens. A null or
    // empty collection, or one without those types, leaves the Unique node's id.
    IPhysicalGroupManager phyManager = SSCUtility.GetManagerByType( typeof( IPhysicalGroupManager ).Name ) as IPhysicalGroupManager;
    PhysicalGroupCollection collection = phyManager.EnumerateResourceByMachineId( machineId );
    // 默认返回"唯一节点"的id。
    string id = TreeNodeIdUtility.GetNodeIdByType( WebConsoleNodeType.Unique );
    if ( collection != null && collection.Count > 0 ) {
      foreach ( PhysicalGroup group in collection ) {
        // 如果是"机架/用户设置"类型返回其id。
        if ( group.Type.Equals( PhysicalGroupType.Rack ) ||
            group.Type.Equals( PhysicalGroupType.UserSetting ) ) {
          id = group.Identifier.ToString( "N" );
          break;
        }
      }
    }
    return id;
  }
  #region 表格模型
  /// <summary>
  /// 基本信息页面表格
  /// </summary>
  /// <param name="machine"></param>
  /// <returns></returns>
  private SSCObjectTableView InitBaseInfoTable( Machine machine )
  {
    // Each Init*Table helper follows the same pattern: create the model with what it needs, hand
    // it the single source object through SetObject, and wrap it in an SSCObjectTableView for
    // serialization.
    BaseInfoTableModel model = new BaseInfoTableModel( this );
    model.SetObject( machine );
    return new SSCObjectTableView { tableModel = model };
  }

  /// <summary>
  /// 状态信息页面表格
  /// </summary>
  /// <param name="machine"></param>
  /// <param name="machineHistoryDetail"></param>
  /// <returns></returns>
  private SSCObjectTableView InitStatusInfoTable(Machine machine, MachineAccessHistoryDetail machineHistoryDetail)
  {
    // The history detail goes in through the constructor because SetObject takes only the machine.
    StatusInfoTableModel model = new StatusInfoTableModel( this,machineHistoryDetail);
    model.SetObject( machine );
    return new SSCObjectTableView { tableModel = model };
  }
  /// <summary>
  /// 初始化硬信息
  /// </summary>
  /// <param name="hardwareResource"></param>
  /// <returns></returns>
  private SSCObjectTableView InitHardwareInfoTable( System.Collections.Hashtable hardwareResource )
  {
    // HardwareInfoTableModel reads the Hashtable from MachineUtility.GetHardwareOfMachine under
    // the keys CPUProductName, Processor and MemorySize.
    HardwareInfoTableModel model = new HardwareInfoTableModel( this );
    model.SetObject( hardwareResource );
    return new SSCObjectTableView { tableModel = model };
  }

  /// <summary>
  /// 初始化操作信息
  /// </summary>
  /// <param name="operatingResource">详细机器</param>
  /// <param name="isOnlyOne"></param>
  /// <param name="powerStatus">电源状态</param>
  /// <returns>SSCTable</returns>
  private SSCObjectTableView InitOperatingInfoTable( System.Collections.Hashtable operatingResource, bool isOnlyOne, PowerStatus powerStatus )
  {
    // isOnlyOne is the isRunning flag from show's history lookup. powerStatus decides whether the
    // start-time row gets a value.
    OperatingInfoTableModel model = new OperatingInfoTableModel( this, isOnlyOne, powerStatus );
    model.SetObject( operatingResource );
    return new SSCObjectTableView { tableModel = model };
  }

  /// <summary>
  /// 通过targetObjectId获得导航菜单
  /// </summary>
  /// <param name="targetObjectId"></param>
  /// <returns></returns>
  private SSCMenu InitNodepath( string targetObjectId )
  {
    return SSCUtility.GetNodepath( targetObjectId );
  }

  /// <summary>
  /// 初始化OOB管理控制器信息
  /// </summary>
  /// <param name="machineIdentifier">机器编号</param>
  /// <returns></returns>
  private SSCTableView InitOOBManagementInfoTable( Guid machineIdentifier )
  {
    // 获取机器账户列表
    IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    MachineAccount[] machineAccountInfo = machineManager.EnumerateMachineAccountByParentId( machineIdentifier );

    // The model has five columns, matching cases 0 to 4 in
    // OOBManagementInfoTableModel.ConvertToCell. Objects are set only when at least one account
    // exists, so a machine without accounts yields a view whose model was given no rows.
    OOBManagementInfoTableModel model = new OOBManagementInfoTableModel( 5 );
    if ( machineAccountInfo.Length > 0 )
      model.SetObjects( machineAccountInfo, GetMachineAccountRowIds( machineAccountInfo ) );
    return new SSCTableView { tableModel = model };
  }
  /// <summary>
  /// 获取机器账户行的编号数据
  /// </summary>
  /// <param name="machineAccountInfo"></param>
  /// <returns></returns>
  private string[] GetMachineAccountRowIds( MachineAccount[] machineAccountInfo )
  {
    // Row ids parallel the accounts by index, so account i's row is identified by its own
    // Identifier string.
    string[] ids = new string[ machineAccountInfo.Length ];
    for ( int index = 0; index < machineAccountInfo.Length; index++ ) {
      ids[ index ] = SSCUtility.GuidToString( machineAccountInfo[ index ].Identifier );
    }
    return ids;
  }

  /// <summary>
  /// 已安装软件列表画面的表格式设置
  /// </summary>
  private void InitSoftwareTableView( Machine selectMachine, Hashtable serializerData )
  {
    //获取页面大小
    int sysAttr = SSCUtility.GetCurrentPageSize( null, "Resource", "Machine.Software.PageSizes" );

    // 创建应用程序列表
    SSCTableView softwareTable = CreateSoftwareTableView( sysAttr );

    // The software table's page size was read from the Resource/Machine.Software.PageSizes
    // setting, the same setting behind pagesizescombobox.
    serializerData.Add( "softwaretable", softwareTable );
    // collectiontime is null when the machine has no access history; otherwise it is its
    // CollectSoftware value.
    serializerData.Add( "collectiontime", selectMachine.AccessHistory != null ? selectMachine.AccessHistory.CollectSoftware : null );

    // The view is also handed to SaveDetailTableView under the same "softwaretable" name that is
    // used as the JSON key.
    SSCUtility.SaveDetailTableView( softwareTable, "softwaretable" );
  }

  /// <summary>
  /// 创建列表
  /// </summary>
  /// <param name="maxRow">最多列数</param>
  /// <returns>TableView</returns>
  private SSCTableView CreateSoftwareTableView( int maxRow )
  {
    // The machine id is read again from the request rather than taken from the machine that
    // InitSoftwareTableView received.
    InstalledSoftware[] Softwares = GetInstallSoftwares( SSCUtility.StringToGuid( Request[ "id" ] ) );
    // The two columns match cases 0 (name) and 1 (type) in InstalledSoftwareTableModel. The list
    // is sorted on column 0 before maxRow is passed to CreateSSCTableView.
    InstalledSoftwareTableModel model = new InstalledSoftwareTableModel( 2 );
    model.SetObjects( Softwares, GetSoftwaresRowIds( Softwares ) );
    model.Sort( 0, true );
    return SSCUtility.CreateSSCTableView( model, maxRow );
  }

  /// <summary>
  /// 获取已安装软件清单
  /// </summary>
  /// <param name="machineId">机器ID</param>
  /// <returns>已安装软件清单</returns>
  private InstalledSoftware[] GetInstallSoftwares( Guid machineId )
  {
    IScenarioManager manager = SSCUtility.GetManagerByType( typeof( IScenarioManager ).Name ) as IScenarioManager;
    InstalledSoftwareCollection softwares = manager.EnumerateInstalledSoftwareByMachineId( machineId );
    List<InstalledSoftware> installSoftwareList = new List<InstalledSoftware>();
    // 结果的软件种类为"应用程序"或者"补丁"的数据
    foreach ( InstalledSoftware software in softwares ) {
      // Keeps only Application and Patch entries, in the manager's order. Operating-system entries
      // are left out here and shown instead in the operating table through GetOperatingSystemName.
      if ( software.Type == SoftwareType.Application ||
           software.Type == SoftwareType.Patch ) {
        installSoftwareList.Add( software );
      }
    }
    return installSoftwareList.ToArray();
  }

  /// <summary>
  /// 获取软件列表行的编号数据
  /// </summary>
  /// <param name="installedSoftwares"></param>
  /// <returns></returns>
  private string[] GetSoftwaresRowIds( InstalledSoftware[] installedSoftwares )
  {
    string[] ids = new string[ installedSoftwares.Length ];
    for ( int index = 0; index < installedSoftwares.Length; index++ ) {
      // Row ids are built by index from each entry's Identifier, so they stay aligned with the
      // array passed to SetObjects.
      ids[ index ] = SSCUtility.GuidToString( installedSoftwares[ index ].Identifier );
    }
    return ids;
  }

  /// <summary>
  /// 服务列表画面的表格式设置
  /// </summary>
  private void InitServiceListTableView( Hashtable serializerData, Guid machineId )
  {
    // The four columns match cases 0 to 3 in ServiceTableModel. The page reference is passed so
    // the model can read the localized startup-type texts.
    ServiceTableModel model = new ServiceTableModel( 4, this );
    IMachineManager manager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
    OsServiceSetting[] osServiceSettings = manager.EnumerateOsServiceSettingByMachineId( machineId );
    // Row ids come from each setting's Identifier by index. The edit link in column 3 is built
    // from the same GuidToString form of that Identifier.
    model.SetObjects( osServiceSettings, GetServiceRowIds( osServiceSettings ) );
    SSCTableView serviceTable = SSCUtility.CreateSSCTableView( model );

    serializerData.Add( "servicetable", serviceTable );
  }

  /// <summary>
  /// 获取服务设置行的编号数据
  /// </summary>
  /// <param name="serviceSetting"></param>
  /// <returns></returns>
  private string[] GetServiceRowIds( OsServiceSetting[] serviceSetting )
  {
    string[] ids = new string[ serviceSetting.Length ];
    for ( int index = 0; index < serviceSetting.Length; index++ ) {
      ids[ index ] = SSCUtility.GuidToString( serviceSetting[ index ].Identifier );
    }
    return ids;
  }
  /// <summary>
  /// 将服务启动类型转换成ServiceStartupType类型
  /// </summary>
  /// <param name="serviceStartupTypeString">服务启动类型</param>
  /// <returns></returns>
  public ServiceStartupType GetServiceStartupTypeToEnum( string serviceStartupTypeString )
  {
    // Reverses ServiceTableModel.GetServiceStartupTypeToString. The posted text is compared with
    // the localized Text_Auto, Text_DelayedAuto and Text_Manual resources, and anything else,
    // including Messages.Text_Disable, falls to Disabled. For example, posting exactly the
    // Text_Manual resource value gives Manual, while the same word in different case or spacing
    // gives Disabled, because == compares strings ordinally.
    ServiceStartupType serviceStartupType = ServiceStartupType.Disabled;
    if ( serviceStartupTypeString == (string)GetLocalResourceObject( "Text_Auto" ) ) {
      serviceStartupType = ServiceStartupType.Auto;
    } else if ( serviceStartupTypeString == (string)GetLocalResourceObject( "Text_DelayedAuto" ) ) {
      serviceStartupType = ServiceStartupType.DelayedAuto;
    } else if ( serviceStartupTypeString == (string)GetLocalResourceObject( "Text_Manual" ) ) {
      serviceStartupType = ServiceStartupType.Manual;
    }
    return serviceStartupType;
  }
  #endregion

  #region 基本信息表格模型
  /// <summary>
  /// 基本信息table Model
  /// </summary>
  private class BaseInfoTableModel : SSCObjectTableModel
  {
    /// <summary>
    /// The page reference is used only to read localized row labels through GetLocalResourceObject.
    /// </summary>
    private SSCPage page;
    public BaseInfoTableModel( SSCPage page )
    {
      this.page = page;
    }
    /// <summary>
    /// 把对象转为row
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override SSCTableRow[] ConvertToRows( object obj )
    {
      // Returns null for anything that is not a Machine. Each row is built by appending a label
      // cell and a value cell to one shared cells list and passing it to
      // SSCUtility.CreateSSCTableRow. The list is never cleared here, so each pair is added
      // immediately before its own CreateSSCTableRow call.
      if ( obj is Machine ) {
        Machine machine = obj as Machine;
        List<SSCTableCell> cells = new List<SSCTableCell>();
        List<SSCTableRow> rows = new List<SSCTableRow>();
        //机器名称
        SSCTableCell cell = SSCTableCell.CreateTextCell( Messages.Text_Name );
        // Widths are set only on the first row's two cells, 32% for the label and 68% for the
        // value.
        cell.width = "32%";
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( machine.Name );
        cell.width = "68%";
        cells.Add( cell );
        SSCTableRow row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // UUID
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "GeneralTable_UUID" ) );
        cells.Add( cell );
        // 如果uuid为全零的字符，返回空字符
        string uuid = System.Guid.Empty == machine.Uuid ? "" : machine.Uuid.ToString().ToUpper();
        // A non-empty UUID uses Guid's default hyphenated 8-4-4-4-12 form, upper-cased. The same
        // text is also set as the cell's title.
        cell = SSCTableCell.CreateTextCell( uuid );
        cell.title = uuid;
        cells.Add( cell );

        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 管理控制器MAC地址
        cell = SSCTableCell.CreateTextCell( Messages.Text_MACAddress );
        cells.Add( cell );
        // The manager fetched here is reused below for the MAC address, the manufacturer settings,
        // the linked physical or logical machine, and the tag.
        IMachineManager machineManager = SSCUtility.GetManagerByType( typeof( IMachineManager ).Name ) as IMachineManager;
        cell = SSCTableCell.CreateTextCell( machineManager.GetMachinePrimaryMacAddress( machine.Identifier ) );
        cells.Add( cell );

        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 机型名
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "GeneralTable_ModelName" ) );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( machine.ProductName );
        cells.Add( cell );

        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 机器种类
        cell = SSCTableCell.CreateTextCell( Messages.Text_Type );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( MachineUtility.GetStringMachineType( machine ) );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 厂商管理ID
        if ( ( machine.Type & ZenvoNor.MachineType.VirtualMachine ) != ZenvoNor.MachineType.VirtualMachine ) {
          // The manufacturer id row is skipped when the VirtualMachine flag is set, so only such
          // machines have one row fewer at this point.
          cell = SSCTableCell.CreateTextCell( Messages.Text_ManufacturerId );
          cells.Add( cell );
          MachineSettings machineSettings = machineManager.GetMachineSettingsByMachineId( machine.Identifier );
          cell = SSCTableCell.CreateTextCell( MachineUtility.GetStringManufacturerId( machineSettings ) );
          cells.Add( cell );
          row = SSCUtility.CreateSSCTableRow( cells );
          rows.Add( row );
        }

        // 物理机的场合、LA的场合是nul【没有关联的逻辑机、物理机】
        SSCTableCell associatedMachinesNameText = null;
        SSCTableCell associatedMachinesNameLink = null;
        Machine associatedMachine = null;
        // A logical machine always gets the physical-machine label, with a link to the physical
        // machine's page when one is found and an empty text cell otherwise. A Unitary machine
        // gets a logical-machine row only when GetLogicalMachine returns one. Other machines get
        // no association row, because the text and link cells must both be non-null.
        if ( ( machine.MachineSubType & MachineSubType.LogicalMachine ) == MachineSubType.LogicalMachine ) {
          associatedMachinesNameText = SSCTableCell.CreateTextCell( Messages.Text_Physical_Machine_Name );
          associatedMachine = machineManager.GetPhysicalMachine( machine.Identifier );
          if ( associatedMachine != null ) {
            associatedMachinesNameLink = SSCTableCell.CreateLinkCell( associatedMachine.Name, SSCUtility.GetActionSelectedUrl( SSCUtility.GuidToString( associatedMachine.Identifier ) ) );
          } else {
            associatedMachinesNameLink = SSCTableCell.CreateTextCell( string.Empty );
          }
        } else {
          if ( ( machine.Type & MachineType.Unitary ) == MachineType.Unitary ) {
            associatedMachine = machineManager.GetLogicalMachine( machine.Identifier );
            if ( associatedMachine != null ) {
              associatedMachinesNameText = SSCTableCell.CreateTextCell( Messages.Text_Logical_Machine_Name );
              associatedMachinesNameLink = SSCTableCell.CreateLinkCell( associatedMachine.Name, SSCUtility.GetActionSelectedUrl( SSCUtility.GuidToString( associatedMachine.Identifier ) ) );
            }
          }
        }

        if ( associatedMachinesNameText != null && associatedMachinesNameLink != null ) {
          cells.Add( associatedMachinesNameText );
          cells.Add( associatedMachinesNameLink );
          row = SSCUtility.CreateSSCTableRow( cells );
          rows.Add( row );
        }
        // 设置文件路径
        cell = SSCTableCell.CreateTextCell( Messages.Text_Config_File_Path );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( machine.Path );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 槽位编号
        cell = SSCTableCell.CreateTextCell( Messages.Text_SlotNumber );
        cells.Add( cell );
        int number = machine.Number;
        // The slot number is printed as a plain integer, so a zero shows as "0".
        cell = SSCTableCell.CreateTextCell( number.ToString() );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // TAG
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "GeneralTable_Tag" ) );
        cells.Add( cell );
        string tag = machineManager.GetTagByMachineId( machine.Identifier );
        cell = SSCTableCell.CreateTextCell( tag );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 用户输入的传达信息
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "GeneralTable_Location" ) );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( machine.Location );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );

        // Unit对应机架上的U编号
        row = SSCTableRow.CreatTextRow( Messages.Text_UnitName, machine.UnitName );
        // The unit-name and DPM rows are built directly by SSCTableRow.CreatTextRow, without the
        // shared cells list.
        rows.Add( row );

        // DPM路径
        string DPMLocation = "";
        // Falls back to an empty string when the extended parameters lack the DPM_GroupLocation
        // key.
        if ( machine.ExtendedParameters.ContainsKey( "DPM_GroupLocation" ) ) {
          DPMLocation = machine.ExtendedParameters[ "DPM_GroupLocation" ];
        }
        row = SSCTableRow.CreatTextRow( Messages.Text_DPMPath, DPMLocation );
        rows.Add( row );
        // 备注
        cell = SSCTableCell.CreateTextCell( Messages.Text_Description );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( machine.Description );
        cells.Add( cell );
        row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 留白
        for ( int i = 9 - rows.Count, j = 0; j < i; j++ ) {
          // Adds blank two-cell rows until the table has nine rows. With 7 rows the loop runs 9 -
          // 7 = 2 times; with nine or more rows the bound is zero or negative and no row is added.
          cell = SSCTableCell.CreateTextCell( " " );
          cells.Add( cell );
          cell = SSCTableCell.CreateTextCell( " " );
          cells.Add( cell );
          row = SSCUtility.CreateSSCTableRow( cells );
          rows.Add( row );
        }

        return rows.ToArray();
      }

      // Any object that is not a Machine gives null rather than an empty array.
      return null;
    }

  }
  #endregion

  #region 状态信息页面模型
  /// <summary>
  /// 状态信息table Model
  /// </summary>
  private class StatusInfoTableModel : SSCObjectTableModel
  {
    private SSCPage page;
    /// <summary>
    /// The history detail is captured at construction and is used only by the power-status row
    /// helper.
    /// </summary>
    private MachineAccessHistoryDetail machineHistoryDetail;
    public StatusInfoTableModel( SSCPage page, MachineAccessHistoryDetail machineHistoryDetail )
    {
      this.page = page;
      this.machineHistoryDetail = machineHistoryDetail;
    }
    /// <summary>
    /// 把对象转为row
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override SSCTableRow[] ConvertToRows( object obj )
    {
      if ( obj is Machine ) {
        Machine machine = obj as Machine;
        // All rows share one cells list. They are created in build order but returned in a
        // different display order, set by the final array.
        List<SSCTableCell> cells = new List<SSCTableCell>();
        // 管理状态
        SSCTableCell maintenanceStatusText = SSCTableCell.CreateTextCell( Messages.Text_ManagementStatus );
        maintenanceStatusText.width = "50%";
        cells.Add( maintenanceStatusText );
        // The managed-status tooltip comes from GetLostAndDeletePendingTooltip, while the other
        // status cells repeat their status text as the tooltip.
        SSCTableCell maintenanceStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetManagedStatusOfMachine( machine.ManagedStatus, machine.ManagedSubStatus ), MachineUtility.GetManagedStatusOfMachineImg( machine ), MachineUtility.GetLostAndDeletePendingTooltip( machine.ManagedStatus, machine.ManagedSubStatus ) );
        maintenanceStatusValue.width = "50%";
        cells.Add( maintenanceStatusValue );
        SSCTableRow row = SSCUtility.CreateSSCTableRow( cells );
        // 运行状态
        SSCTableCell powerStatusText = SSCTableCell.CreateTextCell( Messages.Text_RunningStatus );
        cells.Add( powerStatusText );
        SSCTableCell powerStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetRunningStatusOfMachine( machine.RunningStatus ), MachineUtility.GetRunningStatusOfMachineImg( machine ), MachineUtility.GetRunningStatusOfMachine( machine.RunningStatus ) );
        cells.Add( powerStatusValue );
        SSCTableRow row1 = SSCUtility.CreateSSCTableRow( cells );
        // 执行状态
        SSCTableCell executeStatusText = SSCTableCell.CreateTextCell( Messages.Text_ExecuteStatus );
        cells.Add( executeStatusText );
        SSCTableCell executeStatusValue = null;
        // An Abort execute status becomes an image link that calls openCauseEvent with the machine
        // id in "N" form and 'ExecuteStatus'. Any other status is a plain image-text cell.
        if ( machine.ExecuteStatus == ExecuteStatus.Abort ) {
          string linkStr = "javascript:openCauseEvent('" + machine.Identifier.ToString( "N" ) + "','ExecuteStatus')";
          executeStatusValue = SSCTableCell.CreateImageLinkCell( MachineUtility.GetExecuteStatusOfMachine( machine.ExecuteStatus ), linkStr, MachineUtility.GetExecuteStatusOfMachineImg( machine ), MachineUtility.GetExecuteStatusOfMachine( machine.ExecuteStatus ) );
        } else {
          executeStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetExecuteStatusOfMachine( machine.ExecuteStatus ), MachineUtility.GetExecuteStatusOfMachineImg( machine ), MachineUtility.GetExecuteStatusOfMachine( machine.ExecuteStatus ) );
        }
        cells.Add( executeStatusValue );
        SSCTableRow row2 = SSCUtility.CreateSSCTableRow( cells );

        // The power status row comes from a helper that is given the shared cell list, the machine
        // and the access history detail, and appends the row's label and value cells to the list.
        SSCTableRow tempRow = SSCUtility.CreateSSCTableRow( MachineUtility.CreatePowerStatusCellList( cells, machine,machineHistoryDetail ) );
        //硬件状态
        SSCTableCell hardwareStatusText = SSCTableCell.CreateTextCell( Messages.Text_HardwareStatus );
        cells.Add( hardwareStatusText );
        SSCTableCell hardwareStatusValue = new SSCTableCell();
        // The switch is read from custom config under "Resource" with the key shown, defaulting to
        // "true". ToLower makes "TRUE" or "True" count as on; any other value selects the plain
        // image-text branch.
        string hardwareStatusUpdateSwitch = CustomConfigManager.Instance.GetStringValue( "Resource", "Machine.MachineDetail.UpdateHarewareStatustrue", "true" );
        if ( machine != null ) {
          SSCTableCell OldhardwareStatusValue = null;
          if ( hardwareStatusUpdateSwitch.ToLower() == "true" ) {
            // With the switch on, a Ready machine carrying the Reserved5 sub-status flag shows
            // "-". Degraded or Faulted becomes a link to openCauseEvent with 'HardwareStatus', and
            // other states show the usual image and text.
            if ( ( machine.ManagedSubStatus & ManagedSubStatus.Reserved5 ) == ManagedSubStatus.Reserved5
              && machine.HardwareStatus == HardwareStatus.Ready ) {
              OldhardwareStatusValue = SSCTableCell.CreateTextCell( "-" );
            } else if ( machine.HardwareStatus == ZenvoNor.HardwareStatus.Degraded || machine.HardwareStatus == ZenvoNor.HardwareStatus.Faulted ) {
              string LinkStr = "javascript:openCauseEvent('" + machine.Identifier.ToString( "N" ) + "','HardwareStatus')";
              OldhardwareStatusValue = SSCTableCell.CreateImageLinkCell( MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ), LinkStr, MachineUtility.GetHardwareStatusOfMachineImg( machine ), MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ) );
            } else {
              OldhardwareStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ), MachineUtility.GetHardwareStatusOfMachineImg( machine ), MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ) );
            }
          } else {
            OldhardwareStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ), MachineUtility.GetHardwareStatusOfMachineImg( machine ), MachineUtility.GetHardwareStatusOfMachine( machine.HardwareStatus ) );
          }


          // The status-detail link is appended after the status whichever branch was taken above.
          // The Reserved4 sub-status flag only changes its CSS class to hardWareStatusColor.
          string link = "javascript:openStatusDetailPage('" + machine.Identifier.ToString( "N" ) + "')";
          SSCTableCell linkStatusDetail = SSCTableCell.CreateLinkCell( Messages.Symbol_LeftParentheses + Messages.Link_StatusDetail + Messages.Symbol_RightParentheses, link );
          if ( ( machine.ManagedSubStatus & ManagedSubStatus.Reserved4 ) == ManagedSubStatus.Reserved4 ) {
            linkStatusDetail.css = "hardWareStatusColor";
          }
          // A container cell groups three cells in order: the status cell, a spacer of five
          // spaces, and the parenthesised status-detail link.
          hardwareStatusValue.type = "container";
          SSCTableCell tabCell = SSCTableCell.CreateTextCell( "     " );
          hardwareStatusValue.cells = new SSCTableCell[] { OldhardwareStatusValue, tabCell, linkStatusDetail };
        } else {
          hardwareStatusValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( hardwareStatusValue );
        SSCTableRow row3 = SSCUtility.CreateSSCTableRow( cells );
        // OS状态
        SSCTableCell osStatusText = SSCTableCell.CreateTextCell( Messages.Text_OSStatus );
        cells.Add( osStatusText );
        SSCTableCell osStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetOperatingSystemStatusOfMachine( machine.OperatingSystemStatus ), MachineUtility.GetOperatingSystemStatusOfMachineImgForDetail( machine.OperatingSystemStatus ), MachineUtility.GetOperatingSystemStatusOfMachine( machine.OperatingSystemStatus ) );
        cells.Add( osStatusValue );
        SSCTableRow row4 = SSCUtility.CreateSSCTableRow( cells );
        // 维护状态
        SSCTableCell maintenanceEnableText = SSCTableCell.CreateTextCell( Messages.Text_MaintenanceStatus );
        cells.Add( maintenanceEnableText );
        SSCTableCell maintenanceEnableValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetMaintenanceStatusOfMachine( machine.MaintenanceStatus ), MachineUtility.GetMaintenanceStatusOfMachineImg( machine ), MachineUtility.GetMaintenanceStatusOfMachine( machine.MaintenanceStatus ) );
        cells.Add( maintenanceEnableValue );
        SSCTableRow row5 = SSCUtility.CreateSSCTableRow( cells );
        // 概要状态
        SSCTableCell summaryStatusText = SSCTableCell.CreateTextCell( Messages.Text_SummaryStatus );
        cells.Add( summaryStatusText );
        SSCTableCell summaryStatus = SSCTableCell.CreateImageTextCell( MachineUtility.GetStringMachineSummaryStatus( machine ), MachineUtility.GetStringMachineSummaryStatusImg( machine ), MachineUtility.GetStringMachineSummaryStatus( machine ) );
        cells.Add( summaryStatus );
        SSCTableRow row6 = SSCUtility.CreateSSCTableRow( cells );
        // 策略状态
        SSCTableCell policyStatusText = SSCTableCell.CreateTextCell( Messages.Text_PolicyStatus );
        cells.Add( policyStatusText );
        SSCTableCell policyStatusValue = SSCTableCell.CreateImageTextCell( MachineUtility.GetEventPolicyStatusOfMachine( machine.EventPolicyStatus ), MachineUtility.GetEventPolicyStatusOfMachineImg( machine ), MachineUtility.GetEventPolicyStatusOfMachine( machine.EventPolicyStatus ) );
        cells.Add( policyStatusValue );
        SSCTableRow row7 = SSCUtility.CreateSSCTableRow( cells );
        // Display order differs from build order: summary, power, running, OS, hardware, execute,
        // policy, managed and maintenance status. The managed-status row, built first and the only
        // one carrying the 50% widths, is shown eighth.
        return new SSCTableRow[] { row6, tempRow, row1, row4, row3, row2, row7, row, row5 };
      }
      return null;
    }

  }

  #endregion

  #region 硬件信息页面数据源
  /// <summary>
  /// 硬件信息table model
  /// </summary>
  private class HardwareInfoTableModel : SSCObjectTableModel
  {
    private SSCPage page;
    public HardwareInfoTableModel( SSCPage page )
    {
      this.page = page;
    }
    /// <summary>
    /// 把对象转为row
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override SSCTableRow[] ConvertToRows( object obj )
    {
      // Expects the Hashtable from GetHardwareOfMachine. Each value is cast with as string, so a
      // missing key or a non-string value gives a null cell text instead of an exception.
      if ( obj is System.Collections.Hashtable ) {
        System.Collections.Hashtable serverResource = obj as System.Collections.Hashtable;
        List<SSCTableCell> cells = new List<SSCTableCell>();
        //CPU型号
        SSCTableCell cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "HardwareTable_CPUType" ) );
        cell.width = "32%";
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( serverResource[ "CPUProductName" ] as string );
        cell.width = "68%";
        cells.Add( cell );
        SSCTableRow row = SSCUtility.CreateSSCTableRow( cells );
        // CPU数量
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "HardwareTable_Processor" ) );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( serverResource[ "Processor" ] as string );
        cells.Add( cell );
        SSCTableRow row1 = SSCUtility.CreateSSCTableRow( cells );
        // 内存
        cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "HardwareTable_MemorySize" ) );
        cells.Add( cell );
        cell = SSCTableCell.CreateTextCell( serverResource[ "MemorySize" ] as string );
        cells.Add( cell );
        SSCTableRow row2 = SSCUtility.CreateSSCTableRow( cells );

        return new SSCTableRow[] { row, row1, row2 };
      }
      return null;
    }
  }

  #endregion

  #region 操作信息页面数据源
  /// <summary>
  /// 操作信息table Model
  /// </summary>
  private class OperatingInfoTableModel : SSCObjectTableModel
  {
    private SSCPage page;
    private bool isOnlyOne;
    private PowerStatus powerStatus;
    public OperatingInfoTableModel( SSCPage page, bool isOnlyOne, PowerStatus powerStatus )
    {
      this.page = page;
      this.isOnlyOne = isOnlyOne;
      this.powerStatus = powerStatus;
    }
    /// <summary>
    /// 把对象转为row
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override SSCTableRow[] ConvertToRows( object obj )
    {
      if ( obj is System.Collections.Hashtable ) {
        System.Collections.Hashtable dataResource = obj as System.Collections.Hashtable;
        // Reads the values OperatingResourceInit stored under the same keys. The as casts give
        // null for a missing key or a value of another type, and the later checks turn such nulls
        // into empty cells where they test for them.
        ServerDefinition serverDefinition = dataResource[ "ServerDefinition" ] as ServerDefinition;
        MachineDetail machineDetail = dataResource[ "MachineDetail" ] as MachineDetail;
        ServerGroupCollection serverGroupCollection = dataResource[ "PoolServerGroup" ] as ServerGroupCollection;
        string fullActiveServerGroup = dataResource["FullActiveServerGroupPath"] as string;
        string virtualPath = dataResource["virtualPath"] as string;
        MachineAccessHistoryDetail machineHistroyDetail = dataResource[ "MachineHistoryDetail" ] as MachineAccessHistoryDetail;
        DeployHistory templateDeployHistory = dataResource[ "DeployHistory" ] as DeployHistory;
        List<SSCTableCell> cells = new List<SSCTableCell>();
        List<SSCTableRow> rows = new List<SSCTableRow>();

        //运行区域
        SSCTableCell cell = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "OperatingInfoTable_RunningGroup" ) );
        cell.width = "20%";
        cells.Add( cell );
        SSCTableCell fullGroupCell = new SSCTableCell();
        // A non-empty group path becomes a link that switches to the Operating perspective at the
        // owner group; otherwise the cell is empty text.
        if (fullActiveServerGroup != null && !String.IsNullOrEmpty( fullActiveServerGroup )) {
        fullGroupCell.type = "link";
        fullGroupCell.text = fullActiveServerGroup;
        fullGroupCell.href = SSCUtility.GetChangePerspectiveActionUrlByGuid( "Operating", machineDetail.OwnerGroupId, machineDetail.OwnerGroupId, true );
        }else{
          fullGroupCell = SSCTableCell.CreateTextCell( "" );
        }
        fullGroupCell.width = "80%";
        cells.Add( fullGroupCell );
        SSCTableRow row = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row );
        // 机器名
        cell = SSCTableCell.CreateTextCell( Messages.Text_HostName );
        cells.Add( cell );
        SSCTableCell linkCell = new SSCTableCell();
        // The host name is a link only when a server definition exists; MachineUtility builds the
        // href from the machine detail and the definition.
        if ( serverDefinition != null ) {
          linkCell.text = serverDefinition.HostName;
          linkCell.type = "link";
          linkCell.href = MachineUtility.GetHosNametLinkHref( machineDetail, serverDefinition );
        } else {
          linkCell = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( linkCell );
        SSCTableRow row1 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row1 );
        // 操作系统
        SSCTableCell os = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "OperatingInfoTable_OSType" ) );
        cells.Add( os );
        SSCTableCell osValue = SSCTableCell.CreateTextCell( GetOperatingSystemName( machineDetail.Machine.Identifier ) );
        cells.Add( osValue );
        SSCTableRow row2 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row2 );
        // 所属池区域
        SSCTableCell groupPool = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "OperatingInfoTable_GroupPool" ) );
        cells.Add( groupPool );
        SSCTableCell groupPoolxLink = new SSCTableCell();
        // Pool groups are copied to an array, sorted on Name, and joined into a container of links
        // separated by the same " , " cell instance. n groups give 2n - 1 sub-cells; for example,
        // three groups yield link, separator, link, separator, link. A null or empty collection
        // shows an empty text cell.
        if ( serverGroupCollection != null && serverGroupCollection.Count > 0 ) {
          groupPoolxLink.type = "container";
          List<SSCTableCell> subCells = new List<SSCTableCell>();
          SSCTableCell splitCell = SSCTableCell.CreateTextCell( " , " );
          bool first = true;
          ServerGroup[] temp = serverGroupCollection.ToArray();
          SSCUtility.Sort( temp, "Name", false );
          foreach ( ServerGroup item in temp ) {
            SSCTableCell groupLinkCell = new SSCTableCell();
            groupLinkCell.type = "link";
            groupLinkCell.text = item.Name;
            groupLinkCell.href = SSCUtility.GetChangePerspectiveActionUrlByGuid( "Operating", item.Identifier, item.Identifier );
            // first is true only for the first group, so no separator is placed before the first
            // link.
            if ( !first ) {
              subCells.Add( splitCell );
            }
            subCells.Add( groupLinkCell );
            first = false;
          }
          groupPoolxLink.cells = subCells.ToArray();
        } else {
          groupPoolxLink = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( groupPoolxLink );
        SSCTableRow row3 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row3 );
        //虚拟中央
        if ( ( machineDetail.Machine.Type & MachineType.VMServer ) == MachineType.VMServer ||
             ( machineDetail.Machine.Type & MachineType.VirtualMachine ) == MachineType.VirtualMachine ||
             ( machineDetail.Machine.Type & MachineType.LostVirtualMachine ) == MachineType.LostVirtualMachine ) {
          // The virtual-center row appears only for the VMServer, VirtualMachine or
          // LostVirtualMachine types, the same test OperatingResourceInit uses for virtualPath.
          // The link opens the Virtual perspective at this machine.
          SSCTableCell virtualCenter = SSCTableCell.CreateTextCell( (String)page.GetLocalResourceObject( "OperatingInfoTable_VirtualCenter" ) );
          cells.Add( virtualCenter );
          SSCTableCell linkVirtual = new SSCTableCell();
          if ( !string.IsNullOrEmpty( virtualPath ) ) {
            linkVirtual.type = "link";
            linkVirtual.text = virtualPath;
            linkVirtual.href = SSCUtility.GetChangePerspectiveActionUrlByGuid( "Virtual", machineDetail.Machine.Identifier, machineDetail.Machine.Identifier );
          } else {
            linkVirtual = SSCTableCell.CreateTextCell( string.Empty );
          }
          cells.Add( linkVirtual );
          SSCTableRow row4 = SSCUtility.CreateSSCTableRow( cells );
          rows.Add( row4 );
        }

        //启动时间 
        SSCTableCell startTime = SSCTableCell.CreateTextCell( Messages.Text_Virtual_StartTime );
        cells.Add( startTime );
        SSCTableCell startTimeValue;
        if ( powerStatus == PowerStatus.On && machineHistroyDetail != null && machineHistroyDetail.MachineAccessHistory != null && machineHistroyDetail.MachineAccessHistory.PowerOn != null ) {
          // Uptime is counted in whole minutes. A tick is 100 ns, so 1000 * 1000 * 10 * 60 =
          // 600,000,000 ticks make one minute; for example, 90.5 minutes since PowerOn is
          // 54,300,000,000 ticks, which integer division truncates to 90. The value is shown only
          // when the power status passed in is On and the history has a PowerOn value.
          startTimeValue = SSCTableCell.CreateTextCell( SSCUtility.GetBootTimeFromMinute( ( DateTime.UtcNow.Ticks - machineHistroyDetail.MachineAccessHistory.PowerOn.Value.Ticks ) / ( 1000L * 1000L * 10 * 60L ) ) );
        } else {
          startTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( startTimeValue );
        SSCTableRow row5 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row5 );

        //启动累计时间 
        SSCTableCell cumulativeTime = SSCTableCell.CreateTextCell( Messages.Text_Vitrual_StartCumulativeOnTime );
        cells.Add( cumulativeTime );
        SSCTableCell cumulativeTimeValue;
        if ( machineHistroyDetail != null && machineHistroyDetail.MachineAccessHistory != null ) {
          // Total powered-on minutes become a TimeSpan for GetBootTime; for example, 1500 minutes
          // is one day and one hour. The value is shown whenever an access history exists,
          // whatever the power status.
          cumulativeTimeValue = SSCTableCell.CreateTextCell( SSCUtility.GetBootTime( TimeSpan.FromMinutes( machineHistroyDetail.MachineAccessHistory.TotalPowerOnMinutes ) ) );
        } else {
          cumulativeTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( cumulativeTimeValue );
        SSCTableRow row6 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row6 );

        //构成日时 
        SSCTableCell creatDateTime = SSCTableCell.CreateTextCell( Messages.Text_CreateDate );
        cells.Add( creatDateTime );
        SSCTableCell creatDateTimeValue;
        // The creation date comes from the template deploy history's DeployDate; without a deploy
        // history the cell is empty.
        if ( templateDeployHistory != null ) {
          creatDateTimeValue = SSCTableCell.CreateDateTimeCell( templateDeployHistory.DeployDate );
        } else {
          creatDateTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( creatDateTimeValue );
        SSCTableRow row7 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row7 );

        //构成最新开始时间 
        SSCTableCell lastReconstructTime = SSCTableCell.CreateTextCell( Messages.Text_LastReconstructTime );
        cells.Add( lastReconstructTime );
        SSCTableCell lastReconstructTimeValue;
        if ( machineHistroyDetail != null && machineHistroyDetail.MachineAccessHistory != null ) {
          lastReconstructTimeValue = SSCTableCell.CreateDateTimeCell( machineHistroyDetail.MachineAccessHistory.RevisionStart );
        } else {
          lastReconstructTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( lastReconstructTimeValue );
        SSCTableRow row8 = SSCUtility.CreateSSCTableRow( cells );
        // The last-reconstruct row is built in every case, so its cells still go through
        // CreateSSCTableRow, but it is added to the table only when isOnlyOne (isRunning from
        // show) is false.
        if ( !isOnlyOne ) {
          rows.Add( row8 );
        }

        //刀片服务器参照区域信息的场合
        //子系统开始时间 
        SSCTableCell subStartTime = SSCTableCell.CreateTextCell( Messages.Text_SubStartTime );
        cells.Add( subStartTime );
        SSCTableCell subStartTimeValue;
        // The sub-system start and finish rows read ServiceStart and ServiceEnd from the access
        // history. They are added unconditionally and are empty when there is no history.
        if ( machineHistroyDetail != null && machineHistroyDetail.MachineAccessHistory != null ) {
          subStartTimeValue = SSCTableCell.CreateDateTimeCell( machineHistroyDetail.MachineAccessHistory.ServiceStart );
        } else {
          subStartTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( subStartTimeValue );
        SSCTableRow row9 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row9 );
        // 子系统完成时间
        SSCTableCell subEndTime = SSCTableCell.CreateTextCell( Messages.Text_SubFinishTime );
        cells.Add( subEndTime );
        SSCTableCell subEndTimeValue;
        if ( machineHistroyDetail != null && machineHistroyDetail.MachineAccessHistory != null ) {
          subEndTimeValue = SSCTableCell.CreateDateTimeCell( machineHistroyDetail.MachineAccessHistory.ServiceEnd );
        } else {
          subEndTimeValue = SSCTableCell.CreateTextCell( "" );
        }
        cells.Add( subEndTimeValue );
        SSCTableRow row10 = SSCUtility.CreateSSCTableRow( cells );
        rows.Add( row10 );
        return rows.ToArray();
      }
      return null;
    }

    /// <summary>
    /// 获取指定机器安装的操作系统的名称
    /// </summary>
    /// <param name="machineId">机器编号</param>
    /// <returns>安装的操作系统的名称</returns>
    private string GetOperatingSystemName( Guid machineId )
    {
      // Returns the first OperatingSystem entry in the manager's order as "Name Version"; for
      // example, name "X" and version "2.0" give "X 2.0". With no such entry the result is an
      // empty string.
      IScenarioManager manager = SSCUtility.GetManagerByType( typeof( IScenarioManager ).Name ) as IScenarioManager;
      InstalledSoftwareCollection softwares = manager.EnumerateInstalledSoftwareByMachineId( machineId );
      foreach ( InstalledSoftware software in softwares ) {
        // 操作系统查找
        if ( software.Type == SoftwareType.OperatingSystem ) {
          return String.Format( "{0} {1}", software.Name, software.Version );
        }
      }
      return "";
    }
  }
  #endregion

  #region OOB管理控制器信息数据源
  /// <summary>
  /// OOB管理控制器信息页面数据源
  /// </summary>
  private class OOBManagementInfoTableModel : SSCTableModel
  {
    /// <summary>
    /// The column count comes from the caller, which passes 5 to match columns 0 to 4 below.
    /// </summary>
    public OOBManagementInfoTableModel( int columnCount )
      : base( columnCount )
    {
    }

    public override SSCTableCell ConvertToCell( object obj, int column )
    {
      // obj is cast with as, so a non-MachineAccount gives null and each column falls back to an
      // empty text cell. Columns outside 0 to 4 return the fresh default cell made below.
      MachineAccount ma = obj as MachineAccount;
      SSCTableCell cell = new SSCTableCell();
      switch ( column ) {
      case 0:
        if ( ma != null ) {
          cell = SSCTableCell.CreateTextCell( SSCUtility.ConvertEnumTypeToString( ma.Type ) );
        } else {
          cell = SSCTableCell.CreateTextCell( string.Empty );
        }
        // Every column uses its displayed text as the sort value.
        cell.SetSortValue( cell.text );
        break;
      case 1:
        if ( ma != null ) {
          cell = SSCTableCell.CreateTextCell( ma.UserName );
        } else {
          cell = SSCTableCell.CreateTextCell( string.Empty );
        }
        cell.SetSortValue( cell.text );
        break;
      case 2:
        if ( ma != null ) {
          if ( ma.Type == ConnectType.OOB ) {
            if ( ma.UrlAccess ) {
              string url = "http://" + ma.Hostname + "/";
              cell = SSCTableCell.CreateLinkCell( ma.Hostname, url );
            } else {
              cell = SSCTableCell.CreateTextCell( ma.Hostname );
            }
          } else {
            cell = SSCTableCell.CreateTextCell( ma.Hostname );
          }
        } else {
          cell = SSCTableCell.CreateTextCell( string.Empty );
        }
        cell.SetSortValue( cell.text );
        break;
      case 3:
        // The connection status here, and the last-change time in column 4, come from the first
        // protocol of type IPMI or OsAuth. If protocols exist but none matches, the default cell
        // created above is kept.
        if ( ma != null && ma.Protocols!=null&&ma.Protocols.Length>0) {
          foreach ( Protocol protocol in ma.Protocols ) {
            if ( protocol.AccountProtocol == AccountProtocolType.IPMI || protocol.AccountProtocol == AccountProtocolType.OsAuth ) {
              cell = SSCTableCell.CreateTextCell( ManagerUtility.GetManagerConnectionStatusText( protocol.ConnectStatus ) );
              break;
            }
          }
        } else {
          cell = SSCTableCell.CreateTextCell( "" );
        }
        cell.SetSortValue( cell.text );
        break;
      case 4:
        if ( ma != null && ma.Protocols != null && ma.Protocols.Length > 0 ) {
          foreach ( Protocol protocol in ma.Protocols ) {
            if ( protocol.AccountProtocol == AccountProtocolType.IPMI || protocol.AccountProtocol == AccountProtocolType.OsAuth ) {
              cell = SSCTableCell.CreateDateTimeCell( protocol.TimeOfLastChange);
              break;
            }
          }
        } else {
          cell = SSCTableCell.CreateTextCell( "" );
        }
        cell.SetSortValue( cell.text );
        break;
      }
      return cell;
    }
  }

  #endregion

  #region 软件安装情况信息数据源
  /// <summary>
    /// 已安装软件Table Model
    /// </summary>
    private class InstalledSoftwareTableModel : SSCTableModel
    {
        /// <summary>
        /// Two columns: the software name (0) and the software-type text (1).
        /// </summary>
        public InstalledSoftwareTableModel(int columnCount) : base(columnCount) { }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
          // cell stays null for any column other than 0 or 1.
          SSCTableCell cell = null;
            InstalledSoftware installSoftware = obj as InstalledSoftware;
            switch (column) {
              //软件型号
                case 0:
                    cell = SSCTableCell.CreateTextCell(installSoftware.Name);
                    cell.SetSortValue(cell.text);
                    break;
                //软件种类
                case 1:
                    cell = SSCTableCell.CreateTextCell(ScenarioUtility.GetSoftwareTypeToString(installSoftware.Type));
                    cell.SetSortValue(cell.text);
                    break;
            }
            return cell;
        }
    }
  #endregion

  #region 服务器列表信息数据源
  /// <summary>
  /// Lists a machine's OS service settings in four columns: display name, startup type,
  /// wait-for-startup, and an edit link.
  /// </summary>
  private class ServiceTableModel : SSCTableModel
  {
    private SSCPage page;
    public ServiceTableModel( int columnCount,SSCPage page )
      : base( columnCount ) {
        this.page = page;
      }

    public override SSCTableCell ConvertToCell( object obj, int column )
    {
      SSCTableCell cell = null;
      OsServiceSetting serviceSetting = obj as OsServiceSetting;
      switch ( column ) {
        case 0:
          // The visible text is the display name, while the real service name is carried in
          // displayValue.
          cell = SSCTableCell.CreateTextCell( serviceSetting.DisplayName );
          cell.displayValue = serviceSetting.Name;
          cell.SetSortValue( cell.text );
          break;
        case 1:
          string startupType = GetServiceStartupTypeToString( serviceSetting.StartupType );
          cell = SSCTableCell.CreateTextCell( startupType );
          cell.SetSortValue( startupType );
          break;
        case 2:
          string waitForStartup = "";
          // Shows localized Yes/No text but stores "true"/"false" in displayValue, the form
          // saveservice accepts for waitforstartup. Sorting uses the localized text.
          if ( serviceSetting.WaitForStartup ) {
            waitForStartup = Messages.Text_Yes;
          } else {
            waitForStartup = Messages.Text_No;
          }
          cell = SSCTableCell.CreateTextCell( waitForStartup );
          if ( serviceSetting.WaitForStartup ) {
            cell.displayValue = "true";
          } else {
            cell.displayValue = "false";
          }
          cell.SetSortValue( waitForStartup );
          break;
        case 3:
          // The edit link calls editService with the setting's id in GuidToString form, the same
          // form used for the row ids. It has no text and uses the property image, with the edit
          // label as its last argument.
          string url = "javascript:editService('" + SSCUtility.GuidToString( serviceSetting.Identifier ) + "')";
          cell = SSCTableCell.CreateImageLinkCell( "", url,Images.Img_Property,Messages.Button_Edit);
          cell.css = "center";
          break;
      }
      return cell;
    }
    private string GetServiceStartupTypeToString( ServiceStartupType serviceStartupType )
    {
      string Text_ServiceStartupType = "";
      // Maps Auto, DelayedAuto and Manual to localized page resources and every other value to
      // Messages.Text_Disable. GetServiceStartupTypeToEnum reverses the first three and turns
      // anything else back into Disabled.
      if ( serviceStartupType == ServiceStartupType.Auto ) {
        Text_ServiceStartupType = (string)page.GetLocalResourceObject( "Text_Auto" );
      } else if ( serviceStartupType == ServiceStartupType.DelayedAuto ) {
        Text_ServiceStartupType = (string)page.GetLocalResourceObject( "Text_DelayedAuto" );
      } else if ( serviceStartupType == ServiceStartupType.Manual ) {
        Text_ServiceStartupType = (string)page.GetLocalResourceObject( "Text_Manual" );
      } else {
        Text_ServiceStartupType = Messages.Text_Disable;
      }
      return Text_ServiceStartupType;
    }
  }

  #endregion
}
