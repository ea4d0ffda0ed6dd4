/*
 * Runs the CMDB housekeeping thread for a single pass against the shared database and checks what
 * the pass did. Each test seeds rows through a Cmdb.Maintenance transaction and then calls
 * RunOnePass. RunOnePass starts MaintenanceCmdb on its own thread and polls event history until a
 * Completed entry from the Scheduler provider appears, which it takes as the pass's diagnosis. The
 * thread is then aborted and joined, so the checks read a database that no longer changes. The
 * second test passes notCore as true and lays out a policy folder under the configuration root, so
 * the pass also rewrites stored policy text and registers template policies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.DataAccess;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Model = ZenvoNor.Model;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// The CMDB housekeeping thread as the server runs it: one pass, then aborted in its sleep.
    /// On the management server (notCore) it first updates the stored policies from the policy folder.
    /// </summary>
    [Collection("core")]
    public class MaintenanceCmdbTests
    {
        [Fact]
        public void APassDeletesChargedAccessHistoryDiagnosesTheDatabaseAndCleansRelations()
        {
            // Setting Charged is what makes this row one that the pass deletes.
            Model.MachineAccessHistory charged = new Model.MachineAccessHistory { MachineId = Guid.NewGuid(), MachineName = "m", Revision = 1, Entry = DateTime.Now, Charged = DateTime.Now };
            Model.Manager gone = new Model.Manager { Identifier = Guid.NewGuid() };
            Model.DiskArray array = new Model.DiskArray { Name = "related" };
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                transaction.GetDao<Dao.MachineAccessHistory>().Create(charged);
                transaction.GetDao<Dao.DiskArray>().Create(array);
                // Relates the array to a manager that this test never stores, which leaves the
                // pass a dangling relation to clean.
                transaction.GetDao<Dao.DiskArray>().Connect(gone, new[] { array });
                transaction.Commit();
            }

            try
            {
                Assert.NotNull(RunOnePass(false));
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    // Reading by identifier returns null once the pass has removed the row.
                    Assert.Null(transaction.GetDao<Dao.MachineAccessHistory>().Read(charged.Identifier));
                    Assert.Empty(transaction.GetDao<Dao.DiskArray>().Enumerate(gone));
                    // A stored ULogSize general parameter is taken as the sign that the database
                    // was diagnosed.
                    Assert.NotNull(transaction.GetDao<Dao.GeneralParameter>().Read("ULogSize"));
                }
            }
            finally
            {
                // Removes the seeded array whether or not the asserts pass, so later tests on the
                // shared database do not see it.
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    transaction.GetDao<Dao.DiskArray>().Delete(array.Identifier);
                    transaction.Commit();
                }
            }
        }

        [Fact]
        public void AManagementServerStartReplacesPolicyWordsAndRegistersTheStandardPolicies()
        {
            // A fresh id goes into every word, file name and description, so rows from earlier
            // runs cannot satisfy the asserts.
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(CoreEnvironment.Root, "conf", "policy");
            Directory.CreateDirectory(Path.Combine(folder, "template"));
            // Each ReplaceWordXml rewrites stored text from Before to After. The first pair
            // targets the setting description and the second the action description of the policy
            // stored below.
            File.WriteAllText(Path.Combine(folder, "StandardPolicy_ReplaceWord.xml"), "<ArraysOfPolicyXml>" +
                "<ReplaceWordXml Before='Fan failure " + id + "' After='Fan stopped " + id + "'/><ReplaceWordXml Before='reboot " + id + "' After='restart " + id + "'/></ArraysOfPolicyXml>");
            // One action template whose single parameter has type String; the last assert finds it
            // through EnumerateTemplateOrder by its description.
            File.WriteAllText(Path.Combine(folder, "StandardPolicyAction.xml"), "<ArraysOfPolicyXml><PolicyActionOrderXml Action='RebootMachine' Description='template " + id + "' Type='Machine'>" +
                "<Parameter Description='Machine' Parameter='Machine' ParameterIndex='0' SubIndex='0' Type='String'/></PolicyActionOrderXml></ArraysOfPolicyXml>");
            // A template with InitialRegistering on is expected to become a policy named after its
            // file, holding the ev-17 event and its reboot action. The file marked off is expected
            // to register nothing.
            File.WriteAllText(Path.Combine(folder, "template", "on-" + id + ".xml"), "<Policy InitialRegistering='on' Description='standard'>" +
                "<Event ProviderId='SNMPEventLogService' EventId='ev-17' Description='Fan'><Action Action='RebootMachine' Description='reboot' Type='Machine'/></Event></Policy>");
            File.WriteAllText(Path.Combine(folder, "template", "off-" + id + ".xml"), "<Policy InitialRegistering='off'/>");
            Model.PolicySetting setting = new Model.PolicySetting { ProviderId = "SNMPEventLogService", EventId = "ev-17", Description = "Fan failure " + id };
            Model.PolicyAction action = new Model.PolicyAction { Action = "RebootMachine", Description = "reboot " + id, Type = PolicyActionType.Machine };
            Model.Policy stored = new Model.Policy { Name = "stored-" + id };
            // Stored before the pass, so the replace words have existing text to change.
            Policy.Create(stored, new Dictionary<Model.PolicySetting, PolicyActionOrder[]> { { setting, new[] { new PolicyActionOrder { PolicyAction = action } } } });

            Assert.NotNull(RunOnePass(true));

            // Single also asserts that the stored policy still has exactly one setting, and that
            // the setting has exactly one action, after the rewrite.
            var replaced = Policy.EnumerateOrder(stored).Single();
            Assert.Equal("Fan stopped " + id, replaced.Key.Description);
            Assert.Equal("restart " + id, replaced.Value.Single().PolicyAction.Description);
            var registered = Policy.EnumerateOrder(Policy.GetPolicy("on-" + id)).Single();
            Assert.Equal("ev-17", registered.Key.EventId);
            Assert.Equal("RebootMachine", registered.Value.Single().PolicyAction.Action);
            Assert.Null(Policy.GetPolicy("off-" + id));
            Assert.Equal(PolicyParametersType.String, Policy.EnumerateTemplateOrder().Single(t => t.PolicyAction.Description == "template " + id).Parameters.Single().Type);
        }

        /// <summary>Runs the housekeeping thread until its diagnosis is completed, then aborts it; the diagnosis event.</summary>
        private static Model.EventHistory RunOnePass(bool notCore)
        {
            // Taken before the thread starts, so only history written during this run counts.
            DateTime start = DateTime.UtcNow;
            Thread thread = new Thread(new MaintenanceCmdb(notCore).Invoke);
            thread.Start();
            Model.EventHistory diagnosis = null;
            // Polls every half second for up to 60 seconds. If no completed Scheduler entry
            // appears, diagnosis stays null and the caller's NotNull assert fails.
            for (DateTime end = DateTime.UtcNow.AddSeconds(60); diagnosis == null && DateTime.UtcNow < end; Thread.Sleep(500))
            {
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    // Searches accept dates between the start and a minute from now, in ascending
                    // order, and takes the first completed Scheduler entry in that window.
                    diagnosis = transaction.GetDao<Dao.EventHistory>().EnumerateByAcceptDate(DateTime.UtcNow.AddMinutes(1), start, Model.SortOrder.Ascending)
                        .FirstOrDefault(h => h.ProviderId == "Scheduler" && h.JobStatus == EventHistorySituation.Completed);
                }
            }
            // The thread sleeps between passes and never returns on its own, so Abort ends it.
            // Join waits until the abort has taken effect, before the caller reads the database.
            thread.Abort();
            thread.Join();
            return diagnosis;
        }
    }
}
