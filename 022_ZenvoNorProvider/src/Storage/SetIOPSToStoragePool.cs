/*
 * Sets a storage pool's I/O load control. Apply finds the pool in the database by PoolId and sends
 * up to three iSM CLI commands in order: mode, threshold and defaults. Each is sent only when one
 * of its extended parameters is present. The pool is returned for the base to read back.
 */
using System;
using System.Collections.Generic;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// Sets a pool's I/O load control from its profile (PoolId; extended parameters LimitEnable,
    /// ReservationEnable, ReservationControlThreshold, LimitDefault, ReservationDefault, each sent
    /// only when given).
    /// </summary>
    public class SetIOPSToStoragePool : SetIOPSOperationBase, ISetIOPSToStoragePool
    {
        public SetIOPSToStoragePool(Manager manager, StorageProfile storageProfile, object opeLock, Action<string, DLevel, string, Exception> logging)
            : base(manager, storageProfile, opeLock, logging)
        {
        }

        public SetIOPSToStoragePool(Manager manager, StorageProfile storageProfile, object opeLock, object addDel, object collect, Action<string, DLevel, string, Exception> logging)
            : base(manager, storageProfile, opeLock, addDel, collect, logging)
        {
        }

        protected override string TraceFormat { get { return Resources.TraceSetIOPSToStoragePool; } }

        protected override Model.StoragePool Apply(Transaction session, DiskArray diskArray, iSMCLISshConnection connection)
        {
            // Throws before any command is sent when the pool is missing.
            Model.StoragePool pool = ReadPool(session, diskArray, StorageProfile.PoolId);
            Dictionary<string, string> p = StorageProfile.ExtendedParameters;
            if (p.ContainsKey("LimitEnable") || p.ContainsKey("ReservationEnable"))
            {
                // A flag whose key is absent stays null. For example, only LimitEnable=false gives
                // LimitControl false and ReservationControl null.
                var mode = new iSMiocSetMode(connection, pool.Name) { LimitControl = null, ReservationControl = null };
                if (p.ContainsKey("LimitEnable")) mode.LimitControl = bool.Parse(p["LimitEnable"]);
                if (p.ContainsKey("ReservationEnable")) mode.ReservationControl = bool.Parse(p["ReservationEnable"]);
                mode.InvokeCommand();
            }
            // int.Parse throws FormatException or OverflowException for text that is not an int.
            if (p.ContainsKey("ReservationControlThreshold"))
            {
                new iSMiocSetThre(connection, pool.Name) { Threshold = int.Parse(p["ReservationControlThreshold"]) }.InvokeCommand();
            }
            // A failure here leaves the mode and threshold commands already sent to the array,
            // while nothing is committed to the database.
            if (p.ContainsKey("LimitDefault") || p.ContainsKey("ReservationDefault"))
            {
                var limit = new iSMiocSetDfltLimit(connection, pool.Name);
                if (p.ContainsKey("LimitDefault")) limit.LimitDefault = int.Parse(p["LimitDefault"]);
                if (p.ContainsKey("ReservationDefault")) limit.ReservationDefault = int.Parse(p["ReservationDefault"]);
                limit.InvokeCommand();
            }
            return pool;
        }
    }
}
