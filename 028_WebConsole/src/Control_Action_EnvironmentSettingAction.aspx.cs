using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;

/// <summary>
/// The options (Control/EnvironmentSetting.aspx, the Control view's Options node): the management server's
/// environment settings (save: one key's value, as ssc update environment sets it), the regular and the BMC
/// alive monitoring (saveregular, savebmc), and the mail settings (savemail) with a test mail sent with the
/// values of the form (testmail, which answers only the mail server's acceptance). Each other answers the settings read back.
/// </summary>
public partial class Control_Action_EnvironmentSettingAction : SSCPage
{
    /// <summary>The environment settings of the mail (ssc update environment's keys); the flags are true or false.</summary>
    private static readonly string[] MailKeys = { "Mail", "SMTPServer", "SMTP_port", "SMTP_Send_password", "SMTP_userName", "SMTP_password", "SMTP_EnableSsl", "MailFrom", "MailTo" };
    private static readonly string[] MailFlags = { "Mail", "SMTP_Send_password", "SMTP_EnableSsl" };
    private const string MailPassword = "SMTP_password";

    protected void Page_Load(object sender, EventArgs e)
    {
        IEnvironmentSettingManager settingManager = SSCUtility.GetManagerByType(typeof(IEnvironmentSettingManager).Name) as IEnvironmentSettingManager;
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "save":
                if (string.IsNullOrEmpty(Request["key"]))
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_NoInput);
                }
                settingManager.UpdateEnvironmentSettings(new Dictionary<string, string> { { Request["key"], Request["value"] ?? string.Empty } });
                break;
            case "saveregular":
                settingManager.UpdateRegularAliveMonitoringConfiguration(FromForm(settingManager.GetRegularAliveMonitoringConfiguration()));
                break;
            case "savebmc":
                settingManager.UpdateBmcAliveMonitoringConfiguration(FromForm(settingManager.GetBmcAliveMonitoringConfiguration()));
                break;
            case "savemail":
                settingManager.UpdateEnvironmentSettings(MailSettings(settingManager.EnumerateEnvironmentSettings()));
                break;
            case "testmail":
                // Only its answer: the form keeps the values it was sent with.
                settingManager.SendTestMail(MailSettings(settingManager.EnumerateEnvironmentSettings()));
                serializerData.Add("testmail", "The mail server accepted the test mail to " + Request["MailTo"] + ".");
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
        }
        Dictionary<string, string> settings = settingManager.EnumerateEnvironmentSettings();
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        EnvironmentTableModel tableModel = new EnvironmentTableModel();
        KeyValuePair<string, string>[] rows = settings.OrderBy(s => s.Key, StringComparer.OrdinalIgnoreCase).ToArray();
        tableModel.SetObjects(rows.Cast<object>().ToArray(), rows.Select(s => s.Key).ToArray());
        serializerData.Add("settings", SSCUtility.CreateSSCTableView(tableModel));
        serializerData.Add("regular", settingManager.GetRegularAliveMonitoringConfiguration());
        serializerData.Add("bmc", settingManager.GetBmcAliveMonitoringConfiguration());
        serializerData.Add("pingtext", Resources.Messages.Text_AliveMonitor_Ping);
        serializerData.Add("porttext", Resources.Messages.Text_AliveMonitor_Port);
        Hashtable mail = new Hashtable();
        foreach (string key in MailKeys.Where(k => k != MailPassword))
        {
            string value;
            settings.TryGetValue(key, out value);
            bool flag;
            mail.Add(key, MailFlags.Contains(key) ? (object)(bool.TryParse(value, out flag) && flag) : value ?? string.Empty);
        }
        serializerData.Add("mail", mail);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The mail settings of the form (an unchecked flag false; the stored password where none is typed).</summary>
    private Dictionary<string, string> MailSettings(Dictionary<string, string> stored)
    {
        Dictionary<string, string> mail = new Dictionary<string, string>();
        foreach (string key in MailKeys)
        {
            string value = Request[key];
            if (MailFlags.Contains(key))
            {
                value = "true".Equals(value) ? "true" : "false";
            }
            else if (key == MailPassword && string.IsNullOrEmpty(value))
            {
                stored.TryGetValue(key, out value);
            }
            mail.Add(key, value ?? string.Empty);
        }
        return mail;
    }

    /// <summary>The configuration with the form's values of its members (a flag is checked or not; a number as typed).</summary>
    private T FromForm<T>(T configuration)
    {
        foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.IsDefined(typeof(DataMemberAttribute), false)))
        {
            string value = Request[property.Name];
            if (property.PropertyType == typeof(bool))
            {
                property.SetValue(configuration, "true".Equals(value), null);
            }
            else if (value != null)
            {
                property.SetValue(configuration, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }
        return configuration;
    }

    /// <summary>An environment setting a row: its key and its value.</summary>
    private class EnvironmentTableModel : SSCTableModel
    {
        public EnvironmentTableModel()
            : base(2)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            KeyValuePair<string, string> setting = (KeyValuePair<string, string>)obj;
            SSCTableCell cell = SSCTableCell.CreateTextCell(column == 0 ? setting.Key : setting.Value);
            cell.SetSortValue(cell.text);
            return cell;
        }
    }
}
