/*
 * Gives each managed object wrapper a local cache of server properties keyed by name, filled by
 * property retrieval on its connection. Touch records a name with a null value so that
 * RefreshTouched later fetches it. Refresh asks the server for named properties, and
 * UpdateProperties stores each non-null value that CheckProperty accepts. InvokeMethod wraps
 * server calls so that SOAP and network failures surface through VmwareSdkException.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Core;
using VimApi;
using System.Threading;

namespace ZenvoNor.Provider.VM.VMware
{
    public abstract partial class ManagedObject : ManagedClass
    {

        private Connection _conn;
        private ManagedObjectReference _self;

        private Dictionary<string, object> _properties;

        public static string CLASS { get { return "ManagedObject"; } }

        public string TypeName { get { return this.GetType().Name; } }

        internal Connection Conn
        {
            get { return this._conn; }
        }

        internal ManagedObjectReference Self
        {
            get { return this._self; }
        }

        /// <summary>
        /// Created on first access, so an object that was never touched or refreshed holds no
        /// dictionary.
        /// </summary>
        private Dictionary<string, object> Properties
        {
            get
            {
                if (this._properties == null)
                {
                    this._properties = new Dictionary<string, object>();
                }
                return this._properties;
            }
        }

        protected ManagedObject(Connection conn, ManagedObjectReference self)
        {
            this._conn = conn;
            this._self = self;
            this._properties = null;
        }

        /// <summary>
        /// Returns null both for an unknown name and for one that was only touched, so callers
        /// can't tell the two apart.
        /// </summary>
        protected object GetProperty(string name)
        {
            if (this.Properties.ContainsKey(name))
            {
                return this.Properties[name];
            }
            return null;
        }

        protected void SetProperty(string name, object val)
        {
            this.Properties[name] = val;
        }

        /// <summary>
        /// Snapshot of every cached name, touched ones with null values included; this is the list
        /// RefreshTouched sends to the server.
        /// </summary>
        internal string[] GetCurrentPropertyNames()
        {
            Dictionary<string, object> properties = this.Properties;
            string[] ret = new string[properties.Keys.Count];
            properties.Keys.CopyTo(ret, 0);
            return ret;
        }

        internal void UpdateProperties(DynamicProperty[] dps)
        {
            if (dps == null)
            {
                return;
            }

            foreach (DynamicProperty dp in dps)
            {
                // Null values are skipped, so a property the server returns as null keeps its
                // earlier cached value. A value rejected by a throw from CheckProperty is logged
                // with its name and skipped, and the remaining properties are still stored.
                if (dp.val != null)
                {
                    try
                    {
                        this.CheckProperty(dp.name, dp.val);
                        this.Properties[dp.name] = dp.val;
                    }
                    catch (Exception ex)
                    {
                        ManagedClass.Trace.Log(ex.Message + " : " + dp.name);
                    }
                }
            }
        }



        internal void Refresh(string[] names)
        {
            ObjectContent[] ret = this._conn.RetrieveProperties(this._self, names);
            foreach (ObjectContent oc in ret)
            {
                // Properties the server could not return are only logged; they keep whatever value
                // was cached before.
                if (oc.missingSet != null)
                {
                    foreach (MissingProperty mp in oc.missingSet)
                    {
                        ManagedClass.Trace.Log("missing : " + mp.path);
                    }
                }
                this.UpdateProperties(oc.propSet);
            }
        }

        /// <summary>
        /// The result is read from the cache after the refresh, so it can be an older value, or
        /// null if the name was never stored.
        /// </summary>
        internal object Refresh(string name)
        {
            this.Refresh(new string[] { name });
            if (this.Properties.ContainsKey(name))
            {
                return this.Properties[name];
            }
            else
            {
                return null;
            }
        }

        internal void RefreshTouched()
        {
            this.Refresh(this.GetCurrentPropertyNames());
        }

        internal void RefreshAll()
        {
            this.Refresh(this.GetAllPropertyNames());
        }

        /// <summary>
        /// Stores null under the name, which discards any cached value and marks the name for the
        /// next RefreshTouched without contacting the server.
        /// </summary>
        internal void Touch(string name)
        {
            this.Properties[name] = null;
        }

        internal void Touch(string[] names)
        {
            Array.ForEach<string>(names, this.Touch);
        }

        internal void TouchAll()
        {
            this.Touch(this.GetAllPropertyNames());
        }

        /// <summary>
        /// Two references match only when both their type and value strings are equal, compared
        /// ordinally and case-sensitively.
        /// </summary>
        internal bool MorEquals(ManagedObjectReference mor)
        {
            return (this.Self.type.Equals(mor.type) && this.Self.Value.Equals(mor.Value));
        }

        public override string ToString()
        {
            string buf = this.GetType().ToString();
            // Keeps only the text after the last dot of the full type name; a namespace-qualified
            // HostSystem type prints as HostSystem.
            buf = buf.Substring(buf.LastIndexOf(".") + 1) + "\n";
            foreach (string s in this.Properties.Keys)
            {
                buf += "  " + s + " = " + this.Properties[s] + "\n";
            }

            return buf;
        }

        protected void InvokeMethod(Action method)
        {
            // The action is wrapped as a function returning a dummy true, so both overloads share
            // one exception path.
            this.InvokeMethod<bool>(() =>
            {
                method();
                return true;
            });
        }

        protected T InvokeMethod<T>(Func<T> method)
        {
            try
            {
                return method();
            }
            catch (ThreadAbortException)
            {
                // Thread aborts are rethrown untouched, so they are never converted into SDK
                // errors.
                throw;
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                // SOAP faults become an SDK exception with a formatted message; the plain throw
                // after ThrowException rethrows the original only if that call returns.
                string message = string.Format(Resource.VimApiExecutionError, soapEx.Message);
                VmwareSdkException.ThrowException(message, soapEx);
                throw;
            }
            catch (System.Net.WebException webEx)
            {
                string message = string.Format(Resource.VimApiExecutionError, webEx.Message);
                VmwareSdkException.ThrowException(message, webEx);
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
