/*
 * Reads the service profile recorded for one server definition. GetServiceProfile passes a
 * delegate through ModifyCommand and TryInvoke from DataAccessBase. The delegate checks its
 * argument, opens a CMDB transaction and asks the ServiceProfile DAO to read by server definition.
 * The result is cast back to Model.ServiceProfile with as.
 */
using System;
using System.Data.SqlTypes;

using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using ComputerSystemProfileDao = ZenvoNor.ConfigurationManagement.Dao.ComputerSystemProfile;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;
using ServiceProfileDao = ZenvoNor.ConfigurationManagement.Dao.ServiceProfile;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// サービスプロファイルのデータアクセスクラスです。
    /// </summary>
    public class ServiceProfile : DataAccessBase<Model.ServiceProfile, Model.ServiceProfileCollection>
    {
        /// <summary>
        /// サービスプロファイルを取得します。
        /// </summary>
        /// <param name="serverDefinition">サーバ定義</param>
        public static Model.ServiceProfile GetServiceProfile(Model.ServerDefinition serverDefinition)
        {
            return TryInvoke(
                    ModifyCommand
                    (
                        delegate()
                        {
                            // The null check runs inside the delegate, so it happens only when the
                            // wrapped command is invoked.
                            if (serverDefinition == null)
                                throw new ArgumentNullException("serverDefinition");

                            Model.ServiceProfile serviceProfile;

                            // The transaction is only read from and is not committed; the using
                            // block disposes it before the profile is returned.
                            using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                            {
                                ServiceProfileDao dao = transaction.GetDao<ServiceProfileDao>();
                                serviceProfile = dao.Read(serverDefinition);
                            }

                            return serviceProfile;
                        }
                    )
                ) as Model.ServiceProfile;
        }
    }
}
