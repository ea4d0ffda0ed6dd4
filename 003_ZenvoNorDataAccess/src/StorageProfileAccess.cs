/*
 * Finds storage profiles with a given name whose parent is set and is reported as a related target
 * by the computer system profile DAO. Both DAOs come from one CMDB transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model = ZenvoNor.Model;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using StorageProfileDao = ZenvoNor.ConfigurationManagement.Dao.StorageProfile;
using ComputerSystemDao = ZenvoNor.ConfigurationManagement.Dao.ComputerSystemProfile;

namespace ZenvoNor.DataAccess
{
    public class StorageProfileAccess : DataAccessBase<Model.StorageProfile, Model.StorageProfileCollection>
    {
	public static IEnumerable<Model.StorageProfile> FindIsRelatedTargetByName(string name)
	{
	    return TryInvoke(ModifyCommand
		(
		    delegate()
		    {
			// A null, empty or whitespace name returns an empty sequence without opening a
			// transaction.
			if (string.IsNullOrWhiteSpace(name))
			{
			    return Enumerable.Empty<Model.StorageProfile>();
			}

			StorageProfileDao dao;

			using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
			{
			    var sysProfileDao = transaction.GetDao<ComputerSystemDao>();
			    dao = transaction.GetDao<StorageProfileDao>();

			    // ToArray runs the lazy Where filters, including the sysProfileDao calls, while
			    // the transaction is still open. Returning the unevaluated query would run them
			    // after the using block has disposed the transaction.
			    return dao.FindByName(name)
				.Where(s => s.ParentId != Guid.Empty)
				.Where(s => sysProfileDao.IsRelatedTarget(s.ParentId))
				.ToArray();
			}
		    }
		)) as IEnumerable<Model.StorageProfile>;
	}
    }
}
