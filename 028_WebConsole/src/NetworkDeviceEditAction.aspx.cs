/*
 * Returns a network device's details as JSON and saves edits to its description and model name,
 * choosing the work by the request's "action" value. Each path resolves the device through
 * GetDeviceByID, which queries INetworkDeviceManager for one GUID. Read paths (edit, editfirewall)
 * serialize a Hashtable of device fields to the response. Write paths change only the description
 * and, for most types, the model name, then pass the device back to UpdateNetworkDevice. The write
 * paths send no response body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using log4net;

using ZenvoNor;
using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Web.Validators;
using WebConsole.Serialize;

using System.Collections;
using WebConsole.Web;

public partial class Resource_Network_Action_NetworkDeviceEditAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Resource_Network_Action_NetworkDeviceEditAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        // The switch has no default branch, so a missing or unrecognised action ends the request
        // with an empty response.
        string action = Request["action"];
        switch (action)
        {
            case "edit":
                Initialize();
                break;
            // These five device kinds share Execute, and the only difference among them is that
            // Execute leaves the stored model name alone for a distributed virtual switch.
            case "editswitch":
            case "editswitchBlade":
            case "editloadBalancer":
            case "editunknown":
            case "editdistributedvirtualswitch":
                Execute();
                break;
            case "savefirewall":
                SaveFirewall();
                break;
            case "editfirewall":
                EditFirewall();
                break;
        }
    }

    /// <summary>
    /// Unlike Initialize, the device GUID comes from "nwdeviceId", while "id" is used only to build
    /// the node path. A null IP becomes an empty string so the "ip" key is present in the JSON
    /// either way.
    /// </summary>
    private void EditFirewall()
    {
        Hashtable result = new Hashtable();
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        Guid id = SSCUtility.StringToGuid(Request["nwdeviceId"]);
        NetworkDevice device = this.GetDeviceByID(id);
        result.Add("nodepath", SSCUtility.GetNodepath(Request["id"], device.Name, "javascript:void(0)"));
        result.Add("name", device.Name);
        result.Add("type", device.Type);
        if (device.IpAddress != null)
        {
            result.Add("ip", device.IpAddress.ToString());
        }
        else
        {
            result.Add("ip", string.Empty);
        }

        result.Add("pname", device.ModelName);

        result.Add("description", device.Description);
        Response.Write(JsonSerializer.GetInstance().ToJson(result));
    }

    /// <summary>
    /// Only the description and model name are overwritten from the request. Every other property
    /// is sent back to UpdateNetworkDevice as it was loaded by the query.
    /// </summary>
    private void SaveFirewall()
    {
        Guid id = SSCUtility.StringToGuid(Request["nwdeviceId"]);
        NetworkDevice device = this.GetDeviceByID(id);

        device.Description = Request["description"];
        device.ModelName = Request["pname"];
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        networkDeviceManager.UpdateNetworkDevice(new NetworkDevice[] { device });
    }

    /// <summary>
    /// Builds the edit form data from the device named by "id", using the same keys the client
    /// reads from EditFirewall, plus an optional "nodeId".
    /// </summary>
    private void Initialize()
    {
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        NetworkDevice device = this.GetDeviceByID(id);

        Hashtable ht = new Hashtable();
        ht.Add("type", device.Type);
        ht.Add("name", device.Name);
        if (device.IpAddress != null)
        {
            if (device.Type == NetworkDeviceType.DistributedVirtualSwitch && "255.255.255.255".Equals(device.IpAddress.ToString()))
            {
                ht.Add("ip", string.Empty);
            }
            else
            {
                ht.Add("ip", device.IpAddress.ToString());
            }
        }
        else
        {
            ht.Add("ip", string.Empty);
        }

        ht.Add("pname", device.ModelName);

        ht.Add("description", device.Description);
        ht.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        // "nodeId" is added only when "parentId" is non-empty, so otherwise the key is absent from
        // the JSON rather than empty.
        if (!string.IsNullOrEmpty(Request["parentId"]))
        {
            ht.Add("nodeId", Request["parentId"]);
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(ht));
    }

    private void Execute()
    {
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        NetworkDevice device = this.GetDeviceByID(id);
        INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // For "editdistributedvirtualswitch" the model name is not taken from the request and
        // keeps its stored value. The description is updated for all five actions.
        if (!"editdistributedvirtualswitch".Equals(Request["action"]))
        {
            device.ModelName = Request["pname"];
        }

        device.Description = Request["description"];
        networkDeviceManager.UpdateNetworkDevice(new NetworkDevice[] { device });
    }

    /// <summary>
    /// Returns the first match from a one-GUID query. It returns null without querying when the id
    /// is Guid.Empty, and also returns null when the query finds nothing.
    /// </summary>
    private NetworkDevice GetDeviceByID(Guid id)
    {
        NetworkDeviceCollection devices = null;
        if (id != Guid.Empty)
        {
            INetworkDeviceManager networkDeviceManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            devices = networkDeviceManager.QueryNetworkDevice(new Guid[] { id });
            if (devices.Count != 0)
            {
                return devices[0];
            }
        }

        return null;
    }
}
