using System;
using System.Collections.Generic;

namespace ZenvoNor.AS.BaseClass
{
    /// <summary>
    /// The targets (machines, groups) that running jobs hold: a job that needs its target to itself
    /// locks it while it runs, and the policy analysis orders no such action on a held target.
    /// </summary>
    public class ASLockManager
    {
        public enum LockReturn
        {
            Successful,
            Locked
        }

        private static readonly ASLockManager instance = new ASLockManager();
        private readonly Dictionary<Guid, object> holders = new Dictionary<Guid, object>();

        public static ASLockManager GetInstance()
        {
            return instance;
        }

        /// <summary>Successful when no one but the owner (null: no one) holds the target.</summary>
        public LockReturn LockCheck(object owner, Guid id)
        {
            lock (holders)
            {
                object holder;
                return !holders.TryGetValue(id, out holder) || (owner != null && holder == owner) ? LockReturn.Successful : LockReturn.Locked;
            }
        }

        /// <summary>Holds the target for the owner unless another holds it.</summary>
        public LockReturn Lock(object owner, Guid id)
        {
            lock (holders)
            {
                if (LockCheck(owner, id) != LockReturn.Successful)
                {
                    return LockReturn.Locked;
                }
                holders[id] = owner;
                return LockReturn.Successful;
            }
        }

        public void Unlock(object owner, Guid id)
        {
            lock (holders)
            {
                object holder;
                if (holders.TryGetValue(id, out holder) && holder == owner)
                {
                    holders.Remove(id);
                }
            }
        }
    }
}
