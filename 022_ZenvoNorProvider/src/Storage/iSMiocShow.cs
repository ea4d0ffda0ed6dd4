/*
 * Runs iSMioc show for one pool and parses its raw output on demand into a pool control record and
 * a list of per-volume settings. Both parsers use host-specific patterns from
 * iSMCLIEnvironmentData. Each caches its result until Preprocess clears it before the next run.
 * Reading either property before a successful run throws. A parse failure logs the output with
 * prompt text removed and throws an analysis exception wrapping the command.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ZenvoNor.Encrypt;
using System.Xml.Serialization;
using Renci.SshNet;

namespace ZenvoNor.Provider.Storage
{
    public class iSMiocShow : iSMPoolCommand
    {
        /// <summary>
        /// IOPS管理対象ストレージプールのパフォーマンス制御情報
        /// </summary>
        public class IOPSStoragePool
        {
            public string Number = "";
            public string Name = "";
            public bool LimitControl;
            public string LimitControlString = "";
            public bool ReservationControl;
            public string ReservationControlString = "";
            public long TotalLimit;
            public long TotalReservation;
            public int Threshold;
            public string ControlStatus = "";
            /// <summary>
            /// Holds 0 when the output says none; LimitDefaultString keeps the raw token, so none
            /// and a real 0 can be told apart. The reservation default pair works the same way.
            /// </summary>
            public long LimitDefault;
            public string LimitDefaultString = "";
            public long ReservationDefault;
            public string ReservationDefaultString = "";

            public IOPSStoragePool()
            {
            }
        }

        /// <summary>
        /// IOPS管理対象上位装置永続ボリュームのパフォーマンス制御情報
        /// </summary>
        public class IOPSDiskVolume
        {
            public int LDNumber;
            public long Limit;
            public long Reservation;
            public bool LimitReport;
            /// <summary>
            /// Holds on or off as printed. In this class, Limit and Reservation hold 0 for none.
            /// </summary>
            public string LimitReportString = "";

            public IOPSDiskVolume()
            {
            }
        }

        public override string CommandBaseString { get { return "iSMioc show"; } }

        public override string CommandString { get { return string.Format("{0} -poolname {1}", CommandBaseString, PoolName); } }

        private IOPSStoragePool _iopsPool = null;
        public IOPSStoragePool IOPSPool
        {
            get
            {
                // A value cached by an earlier read is returned here; Preprocess resets it, so
                // output from a new run is parsed again.
                if (_iopsPool != null) return _iopsPool;
                if (string.IsNullOrEmpty(RawData)) throw new iSMCLIException("The command execution is not successful or not called yet.");

                // Groups are read by number, so a host override pattern must keep the default's
                // group order.
                var regex = new Regex(iSMCLIEnvironmentData.GetiSMiocShowPoolInfoRegex(Connection.Hostname));
                try
                {
                    // Only the first match is used, because the loop returns on its first pass.
                    foreach (Match m in regex.Matches(RawData))
                    {
                        _iopsPool = new IOPSStoragePool();
                        // Upper Ctrl Mode
                        _iopsPool.LimitControl = string.Equals(m.Groups[1].Value, "on");
                        _iopsPool.LimitControlString = m.Groups[1].Value;
                        // Lower Ctrl Mode
                        _iopsPool.ReservationControl = string.Equals(m.Groups[2].Value, "on");
                        _iopsPool.ReservationControlString = m.Groups[2].Value;
                        // Total Upper Limit
                        _iopsPool.TotalLimit = Convert.ToInt64(m.Groups[3].Value);
                        // Total Lower Limit
                        _iopsPool.TotalReservation = Convert.ToInt64(m.Groups[4].Value);
                        // Lower Ctrl Threshold(%)
                        _iopsPool.Threshold = Convert.ToInt32(m.Groups[5].Value);
                        // Lower Ctrl Status
                        _iopsPool.ControlStatus = m.Groups[6].Value;
                        // Default Upper Limit of LD
                        _iopsPool.LimitDefault = string.Equals(m.Groups[7].Value, "none") ? 0 : Convert.ToInt64(m.Groups[7].Value);
                        // The raw token kept here separates none, which LimitDefault above stores
                        // as 0, from a real 0.
                        _iopsPool.LimitDefaultString = m.Groups[7].Value;
                        // Default Lower Limit of LD
                        _iopsPool.ReservationDefault = string.Equals(m.Groups[8].Value, "none") ? 0 : Convert.ToInt64(m.Groups[8].Value);
                        _iopsPool.ReservationDefaultString = m.Groups[8].Value;
                        return _iopsPool;
                    }
                }
                catch (Exception ex)
                {
                    // A conversion error, such as a number too large for its type, clears the
                    // cache. The next read then parses again instead of returning a half-filled
                    // record.
                    _iopsPool = null;
                    iSMCLILog.TraceError(CommandBaseString, Connection.promptReg.Replace(RawData, ""));
                    throw new iSMCLIAnalysisException(this, ex);
                }
                // Reached only when nothing matched. Unlike in IOPSVolumes, an empty result is an
                // error here.
                iSMCLILog.TraceError(CommandBaseString, Connection.promptReg.Replace(RawData, ""));
                throw new iSMCLIAnalysisException(this);
            }
        }

        private List<IOPSDiskVolume> _iopsVolumes = null;
        public List<IOPSDiskVolume> IOPSVolumes
        {
            get
            {
                if (_iopsVolumes != null) return _iopsVolumes;
                if (string.IsNullOrEmpty(RawData)) throw new iSMCLIException("The command execution is not successful or not called yet.");

                // The list is created before parsing so that matches can be added to it; the catch
                // resets it to null on failure.
                _iopsVolumes = new List<IOPSDiskVolume>();
                var regex = new Regex(iSMCLIEnvironmentData.GetiSMiocShowVolumeInfoRegex(Connection.Hostname));
                try
                {
                    // Each match is one volume line. No match leaves the list empty and returns it
                    // without error.
                    foreach (Match m in regex.Matches(RawData))
                    {
                        // The identifier is parsed as hexadecimal, e.g. "001f" gives LDNumber 31.
                        // The limits go through Convert.ToInt32 and are widened to long, with none
                        // becoming 0.
                        var ldn = new IOPSDiskVolume();
                        // LDN
                        ldn.LDNumber = Convert.ToInt32(m.Groups[1].Value, 16);
                        // Limit
                        ldn.Limit = string.Equals(m.Groups[2].Value, "none") ? 0 : Convert.ToInt32(m.Groups[2].Value);
                        // Reservation
                        ldn.Reservation = string.Equals(m.Groups[3].Value, "none") ? 0 : Convert.ToInt32(m.Groups[3].Value);
                        // Limit Report
                        ldn.LimitReport = string.Equals(m.Groups[4].Value, "on");
                        ldn.LimitReportString = m.Groups[4].Value;
                        _iopsVolumes.Add(ldn);
                    }
                }
                catch (Exception ex)
                {
                    _iopsVolumes = null;
                    iSMCLILog.TraceError(CommandBaseString, Connection.promptReg.Replace(RawData, ""));
                    throw new iSMCLIAnalysisException(this, ex);
                }
                return _iopsVolumes;
            }
        }

        /// <summary>
        /// CLI実行前処理
        /// </summary>
        public override void Preprocess()
        {
            // Clears both caches before the base preprocessing, so results from an earlier run are
            // not returned for the new one.
            _iopsPool = null;
            _iopsVolumes = null;

            base.Preprocess();
        }

        public iSMiocShow(iSMCLISshConnection conn, string poolName)
            : base(conn, poolName)
        {
        }
    }
}
