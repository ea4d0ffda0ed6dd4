/*
 * Shared base for SMI-S manager operations, supplying exception mapping and the checks a manager
 * passes before it is stored. ProtocolCheck accepts only http and https URLs. DuplicateCheck
 * compares the manager's resolved names and addresses against the other stored SMI-S managers
 * while holding a provider-wide lock. ConnectionCheck tries namespaces in turn until one connects
 * and exposes an "Array" registered profile. A successful connection records the connection
 * status, namespace, product name and version on the Manager object, so a caller that stores the
 * manager afterwards saves them too.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using IPHostEntry = System.Net.IPHostEntry;
using Manager = ZenvoNor.Model.Manager;
using Param = ZenvoNor.WBEM.PARAMVALUE;
using ParamType = ZenvoNor.WBEM.PARAMVALUEPARAMTYPE;
using SystemProvisioning;


namespace ZenvoNor.Provider.Smis
{
    public abstract class SmisOperationBase : OperationBase
    {
        #region
        /// <summary>
        /// The runtime class name, such as "AddManager", is used as the log source.
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }
        protected SmisOperationBase(Manager manager, bool cancelSupported)
            : base(manager, cancelSupported)
        {
        }

        /// <summary>
        /// Maps data-access, WBEM, certificate and web exceptions to the provider's own exception
        /// types, wrapping the original as the inner exception.
        /// </summary>
        public Exception ParseException(string methodname, Exception e)
        {
            Exception ret = null;
            // These types are returned as they are, without logging.
            if (e is System.NotSupportedException || e is System.TimeoutException || e is System.Threading.ThreadAbortException || e is OperationException)
            {
                return e;
            }
            SmisProviderLog.DebugLog(methodname, DLevel.Error, e.ToString());            

            if (e is ZenvoNor.DataAccessException)
            {
                ret = new CmdbOperationException(e.Message, e);
            }
            else if (e is WBEMException)
            {
                SmisProviderLog.DebugLog(methodname, DLevel.Error, string.Format("Error:{0}", ((WBEMException)e).ERROR), e);
                ret = new OperationException(string.Format(Resources.SMIS_OperationError, ((WBEMException)e).ERROR), e);
            }  
            else if (e is WBEMCertificationException)
            {
                SmisProviderLog.DebugLog(methodname, DLevel.Error, e);
                ret = new OperationException(Resources.SMIS_AuthError, e);
            }     
            else if (e is WebException)
            {
                SmisProviderLog.DebugLog(methodname, DLevel.Error, e);
                ret = new OperationException(string.Format(Resources.SMIS_CommunicationError, ((WebException)e).Status), e);
            }
            else
            {
                // Any other type is logged above and then returned unwrapped.
                return e;
            }

            return ret;
        }
        #endregion


        #region
        protected void ProtocolCheck()
        {
            if (Manager.Url.Scheme != "http" && Manager.Url.Scheme != "https")
            {
                SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(Resources.ErrorUrlScheme, Manager.Url));
                throw new OperationException(string.Format(Resources.ErrorUrlScheme, Manager.Url));
            }
        }
        protected void DuplicateCheck(Transaction session)
        {
            // The DAO is only used to enumerate the stored SMI-S managers.
            var manager = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();

            // LOCK
            lock (SmisProvider.LockObj)
            {
                // Everything here runs under SmisProvider.LockObj, so duplicate checks holding
                // that lock never overlap.
                Manager orgmanager = null;
                System.Net.IPAddress ip = null;
                List<string> checkListHostName = new List<string>();
                List<IPAddress> checkListIP = new List<IPAddress>();

                try
                {
                    // The check lists collect every address, the canonical host name and all
                    // aliases. If resolution fails, the raw host is added as an address when it
                    // parses as one, or as a name otherwise.
                    IPHostEntry hostEntry = Dns.GetHostEntry(Manager.Url.Host);

                    checkListIP.AddRange(hostEntry.AddressList);
                    checkListHostName.Add(hostEntry.HostName);
                    if (null != hostEntry.Aliases)
                    {
                        checkListHostName.AddRange(hostEntry.Aliases);
                    }
                }
                catch (System.Exception)
                {
                    SmisProviderLog.DebugLog(Name, DLevel.Debug, string.Format("When solving address, the error occurred. [{0}]", Manager.Url.Host));

                    if (IPAddress.TryParse(Manager.Url.Host, out ip))
                    {
                        checkListIP.Add(ip);
                    }
                    else
                    {
                        checkListHostName.Add(Manager.Url.Host);
                    }
                }

                foreach (Manager man in manager.Enumerate(ManagerType.SMISServer))
                {
                    if (!Manager.Identifier.Equals(man.Identifier))
                    {
                        if (IPAddress.TryParse(man.Url.Host, out ip) && checkListIP.Contains(ip))
                        {
                            orgmanager = man;
                            break;
                        }
                        else if (checkListHostName.Contains(man.Url.Host))
                        {
                            orgmanager = man;
                            break;
                        }
                    }
                }
                if (orgmanager != null)
                {
                    SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(Resources.ErrorManagerAlreadyExist, orgmanager.Url));
                    throw new OperationException(string.Format(Resources.ErrorManagerAlreadyExist, orgmanager.Url));
                }
            }
        }
        protected WbemStorageClient ConnectionCheck()
        {
            return ConnectionCheck(Manager, "");
        }
        protected WbemStorageClient ConnectionCheck(Manager manager, string interop)
        {
            string[] namespaceArray;
            // An empty interop means "root/pg_interop" is tried first and then "Interop";
            // otherwise only the given namespace is tried.
            if (interop == "")
            {
                namespaceArray = new string[] { "root/pg_interop", "Interop" };
            }
            else
            {
                 namespaceArray = new string[] { interop };
            }

            // The first namespace that connects returns immediately with Available status. Each
            // failure overwrites e and the status, so when all attempts fail, the thrown exception
            // and the status reflect the last namespace tried.
            System.Exception e = null;
            foreach (string ns in namespaceArray)
            {
                try
                {
                    var client = connect(manager, ns);
                    manager.ConnectionStatus = ConnectionStatus.Available;
                    return client;
                }
                catch (WBEMCertificationException ex)
                {
                    manager.ConnectionStatus = ConnectionStatus.ErrorAuthentication;
                    SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format("Certification Error. Server[{0}] NS[{1}].", manager.Url, ns));
                    e = ex;
                    continue;
                }
                catch (System.Exception ex)
                {
                    manager.ConnectionStatus = ConnectionStatus.ErrorSmisCommunication;
                    SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format("Connect Error. Server[{0}] NS[{1}].", manager.Url, ns));
                    e = ex;
                    continue;
                }
            }

            throw e;
        }
        /// <summary>
        /// A missing "Array" profile throws an OperationException. ConnectionCheck catches it as a
        /// communication error and moves on to the next namespace.
        /// </summary>
        private WbemStorageClient connect(Manager manager, string nameSpace)
        {
            WbemStorageClient client = new WbemStorageClient
                (
                    manager.Url,
                    manager.UserId,
                    Encoding.Decode(manager.Password),
                    nameSpace
                );

            SmisProviderLog.DebugLog(Name, DLevel.Debug, string.Format("$ Connect() ===> [{0}],[{1}],[{2}]", manager.Url, manager.UserId, nameSpace));

            var profile = RegisteredProfileObj.Get(client, "Array");
            if (profile != null)
            {
                // The namespace is recorded only once the profile is found. Only the first
                // software identity supplies ProductName and Version, and if there is none, both
                // are left unchanged.
                manager.ExtendedParameters["Namespace"] = nameSpace;
                foreach (var identity in profile.EnumerateSoftwareIdentity())
                {
                    manager.ProductName = identity.Name;
                    manager.Version = identity.VersionString;
                    break;
                }
            }
            else
            {
                SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(Resources.ErrorNotExistProfile, "RegisteredProfile 'Array'"));
                throw new OperationException(string.Format(Resources.ErrorNotExistProfile, "RegisteredProfile 'Array'"));
            }

            return client;
        }
        #endregion

    }
}
