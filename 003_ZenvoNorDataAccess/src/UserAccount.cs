/*
 * Reads and creates user accounts through the ModifyCommand and TryInvoke wrappers from
 * DataAccessBase. Read checks the name, then scans every account returned by Enumerate and returns
 * the first one with an equal Name, or null. When roles are given, CreateUserAccount first
 * rewrites the role columns UsersRole01 to UsersRole30 in the account's ExtendedParameters. It
 * then creates the account through the UserAccount DAO and commits.
 */
using System;
using System.Collections.Generic;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;
using UserAccountDao = ZenvoNor.ConfigurationManagement.Dao.UserAccount;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// ユーザアカウントのデータアクセスクラスです。
    /// </summary>
    public class UserAccount : DataAccessBase<Model.UserAccount, Model.UserAccountCollection>
    {
        /// <summary>
        /// 指定したユーザ名のユーザアカウントを読み込みます。
        /// </summary>
        /// <param name="userName">ユーザ名</param>
        /// <exception cref="ArgumentNullException">userName</exception>
        public static Model.UserAccount Read(string userName)
        {
            return TryInvoke(
                ModifyCommand
                (
                    // メインルーチン
                    delegate()
                    {
                        // An empty name is rejected with ArgumentNullException too, not only null.
                        if (String.IsNullOrEmpty(userName)) { throw new ArgumentNullException("userName"); }

                        foreach (Model.UserAccount userAccount in Enumerate())
                        {
                            // String == is an ordinal, case-sensitive comparison, so "Admin" does
                            // not match "admin".
                            if (userAccount.Name == userName)
                            {
                                return userAccount;
                            }
                        }
                        // No match gives null rather than an exception.
                        return null;
                    }
                )
            ) as Model.UserAccount;
        }

        /// <summary>
        /// ユーザアカウントをデータベースに作成します。
        /// </summary>
        /// <param name="userAccount">ユーザアカウント</param>
        /// <param name="roles">ロール</param>
        /// <exception cref="System.ArgumentNullException">userAccount</exception>
        public static void CreateUserAccount(Model.UserAccount userAccount, Dictionary<string, Dictionary<Guid, UserAccountType>> roles)
        {
            TryInvoke
            (
                ModifyCommand
                (
                    delegate()
                    {
                        if (userAccount == null) { throw new ArgumentNullException("userAccount"); }

                        // When roles is null, ExtendedParameters is left as it is, including any
                        // role columns already set.
                        if (roles != null)
                        {
                            // UsersRole01 through UsersRole30 are blanked first ("d2" pads 1 to
                            // "01"), so columns from earlier roles do not survive when fewer roles
                            // are given.
                            for (int i = 1; i < 31; i++)
                            {
                                string columnName = "UsersRole" + i.ToString("d2");
                                userAccount.ExtendedParameters[columnName] = "";
                            }

                            // Role GUIDs are written from UsersRole01 in the enumeration order of the dictionary
                            // keys, one column for each role. Only the keys are stored, and the
                            // inner Guid to UserAccountType map is not used here.
                            int num = 1;
                            foreach (string roleGuid in roles.Keys)
                            {
                                string columnName = "UsersRole" + num.ToString("d2");
                                userAccount.ExtendedParameters[columnName] = roleGuid;
                                num++;
                            }

                        }

                        using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                        {
                            UserAccountDao dao = transaction.GetDao<UserAccountDao>();
                            dao.Create(userAccount);
                            // Commit is called after Create inside the same transaction, before
                            // the using block disposes it.
                            transaction.Commit();
                        }
                        // The delegate returns a value for the wrapper, but CreateUserAccount
                        // discards the result.
                        return true;

                    }
                )
            );
        }
    }
}
