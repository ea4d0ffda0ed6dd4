/*
 * Runs iSMview -d and reads the storage serial number and the IO load manager availability from
 * its raw output, using host-specific patterns. Both results are parsed on first read and cached,
 * and Preprocess clears them before each run.
 */
using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMview : iSMCLICommand
    {
        public enum CapabilityOfIOPS
        {
            Available = 0,
            Unavailable = 1,
            NotSupported = 2,
        }

        public override string CommandBaseString { get { return "iSMview -d"; } }

        public override string CommandString { get { return CommandBaseString; } }

        private string _serialNumber = null;
        public string SerialNumber
        {
            get
            {
                if (_serialNumber != null) return _serialNumber;
                if (string.IsNullOrEmpty(RawData)) throw new iSMCLIException("The command execution is not successful or not called yet.");
                var regex = new Regex(iSMCLIEnvironmentData.GetiSMviewSerialNumberRegex(Connection.Hostname));
                var m = regex.Match(RawData);
                // Group 1 may be empty, and an empty serial is cached like any other value. When
                // the line is missing, the error is logged, then the output without prompt text,
                // and the exception is thrown.
                if (m.Success)
                {
                    _serialNumber = m.Groups[1].Value;
                }
                else
                {
                    var ex = new iSMCLIAnalysisException(this);
                    iSMCLILog.TraceError(Name, ex.Message, ex);
                    iSMCLILog.TraceDetail(Name, Connection.promptReg.Replace(RawData, ""));
                    throw ex;
                }
                return _serialNumber;
            }
        }

        private CapabilityOfIOPS? _capabilityOfIops = null;
        public CapabilityOfIOPS CapabilityOfIops
        {
            get
            {
                if (_capabilityOfIops != null) return (CapabilityOfIOPS)_capabilityOfIops;
                if (string.IsNullOrEmpty(RawData)) throw new iSMCLIException("The command execution is not successful or not called yet.");
                // The available pattern is tried first. With the default patterns, "IO Load
                // Manager : not available" fails it, because "not" follows the colon. It then
                // matches the second pattern and gives Unavailable.
                var regex = new Regex(iSMCLIEnvironmentData.GetiSMviewAvailableRegex(Connection.Hostname));
                var m = regex.Match(RawData);
                if (m.Success)
                {
                    _capabilityOfIops = CapabilityOfIOPS.Available;
                }
                else
                {
                    regex = new Regex(iSMCLIEnvironmentData.GetiSMviewNotavailableRegex(Connection.Hostname));
                    m = regex.Match(RawData);
                    if (m.Success)
                    {
                        _capabilityOfIops = CapabilityOfIOPS.Unavailable;
                    }
                    else
                    {
                        // Output that matches neither pattern gives NotSupported rather than an
                        // exception.
                        _capabilityOfIops = CapabilityOfIOPS.NotSupported;
                    }
                }
                return (CapabilityOfIOPS)_capabilityOfIops;
            }
        }

        /// <summary>
        /// CLI実行前処理
        /// </summary>
        public override void Preprocess()
        {
            // Resets both caches so that the next run's output is parsed afresh.
            _serialNumber = null;
            _capabilityOfIops = null;

            base.Preprocess();
        }

        public iSMview(iSMCLISshConnection conn)
            : base(conn)
        {
        }
    }
}
