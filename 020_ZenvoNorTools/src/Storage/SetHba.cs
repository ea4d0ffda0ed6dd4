/*
 * Registers an HBA on a disk controller of a disk array. ParseParams takes three positional values
 * (disk array name, controller name, WWPN) plus optional -wwnn and -serialno, logs each one and
 * stores it in a field. Invoke then resolves the array and the controller by name through the
 * server proxy and submits a Parts record of type Hba. ParseParams must succeed before Invoke
 * runs, because Invoke reads the fields it fills. Parse problems set ParameterCheckErrorString and
 * return false, while lookup failures in Invoke throw ArgumentException.
 */
using System;


using System.Globalization;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
namespace ZenvoNor.Tools.Storage
{
    [Command("set hba", Help = "COMMANDSetHba", Description = "TargetSetHba")]
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 7, Options = new string[] { "-wwnn", "-serialno" })]
    [Command("sethba", Alias = "set hba")]
    class SetHba : CommandBase
    {
        string wwpn;
        string wwnn;
        string diskcontroller;
        string diskarray;
        string serialNumber;

        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // Exactly three positional values are required, however many options follow them.
            if (CommandParams.Length != 3)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            foreach (string param in CommandParams)
            {
                if (string.IsNullOrEmpty(param))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Parameter");
                    return false;
                }
            }

            diskarray = Utility.Logging("DiskArray     ", CommandParams[0]);
            diskcontroller = Utility.Logging("DiskController", CommandParams[1]);
            wwpn = Utility.Logging("WWPN          ", CommandParams[2]);

            // Each option must carry exactly one non-empty value. Any key other than -wwnn or
            // -serialno (compared in lower case) falls through the switch to the unknown-option
            // error below it.
            foreach (string key in OptionParamTable.Keys)
            {
                if (OptionParamTable[key].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                if (string.IsNullOrEmpty(OptionParamTable[key][0]))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, key);
                    return false;
                }
                switch (key.ToLower())
                {
                    case "-wwnn":
                        wwnn = Utility.Logging("WWNN          ", OptionParamTable[key][0]);
                        // continue skips the unknown-option error and moves on to the next key.
                        continue;
                    case "-serialno":
                        serialNumber = Utility.Logging("SerialNumber  ", OptionParamTable[key][0]);
                        continue;

                }
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionNoExistError, key);
                return false;
            }

            Logger.CompleteMessage();

            return true;
        }

        protected override string Invoke()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            DiskArray diskarrayResult = null;
            foreach (DiskArray da in proxy.EnumerateDiskArray())
            {
                // Names are compared ignoring case. When -serialno was given, the serial number
                // must match too, which is how two arrays with the same name are told apart. A
                // second match throws DuplicateHit instead of picking one of them.
                if (diskarray.Equals(da.Name, StringComparison.CurrentCultureIgnoreCase)
                    && (string.IsNullOrEmpty(serialNumber) || serialNumber.Equals(da.SerialNumber, StringComparison.CurrentCultureIgnoreCase)))
                {
                    if (diskarrayResult != null)
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit));
                    }
                    diskarrayResult = da;
                }
            }
            if (diskarrayResult == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, diskarray));
            }

            DiskController diskcontrollerResult = null;

            // Only controllers of the chosen array are searched. If several share the name, the
            // last one enumerated is kept.
            foreach (DiskController sp in proxy.EnumerateDiskControllerByDiskArrayId(diskarrayResult.Identifier))
            {
                if (diskcontroller.Equals(sp.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    diskcontrollerResult = sp;
                }
            }
            if (diskcontrollerResult == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, diskcontroller));
            }

            // WWNN stays null when -wwnn was omitted. The serial number only narrows the array
            // lookup and is not sent to the server.
            Parts parts = new Parts()
            {
                Type = PartsType.Hba,
                Address = wwpn,
                ExpandedAddress = wwnn,
                ManagedStatus = ManagedStatus.Managed
            };

            // The server's reply string is returned unchanged as the command's result.
            string result = proxy.SetHba(diskarrayResult.Identifier, diskcontrollerResult.Identifier, parts);

            return result;
        }
    }
}
