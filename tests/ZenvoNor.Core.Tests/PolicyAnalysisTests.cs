/*
 * Drives the resource event listener's consumer by hand to check how the policies assigned to a
 * machine's running group turn events into jobs. MachineUnderPolicy builds a fresh category,
 * group, machine and host definition, then creates and assigns a policy with the given settings.
 * It also queues a delete callback in the static Made list, which Dispose replays. Send publishes
 * one event, has the listener process one queued item, and waits on the collection that the
 * replaced Job.ActionRunner fills. A null result therefore means that no job's first action
 * arrived in time. The constructor drains the listener queue first, so leftovers from other tests
 * are never processed here.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.DataAccess;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Model = ZenvoNor.Model;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// Resource events analysed against the policies of the machine's running group by the
    /// listener's consumer, and the jobs it starts, with the host's action runner.
    /// </summary>
    [Collection("core")]
    public class PolicyAnalysisTests : IDisposable
    {
        private const string Provider = "SNMPEventLogService";
        /// <summary>The deletes of what MachineUnderPolicy made (the tests of the "core" collection run one at a time).</summary>
        private static readonly List<Action<Transaction>> Made = new List<Action<Transaction>>();
        /// <summary>
        /// A BlockingCollection lets Send wait, with a timeout, for a frame that the runner adds.
        /// </summary>
        private readonly BlockingCollection<ActionFrame> frames = new BlockingCollection<ActionFrame>();

        public PolicyAnalysisTests()
        {
            Job.ActionRunner = frame => frames.Add(frame);
            // Take returns null once nothing is queued, so this loop empties the queue.
            while (ResourceEventListener.Take() != null) { }
        }

        public void Dispose()
        {
            DeleteMade();
        }

        internal static void DeleteMade()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // All queued deletes share one transaction and commit together. A delete that
                // throws skips both the Commit and the Clear, so Made keeps its callbacks.
                Made.ForEach(delete => delete(transaction));
                transaction.Commit();
            }
            Made.Clear();
        }

        /// <summary>A managed, running machine, the host of a new general group of a new category, which has a new policy of the settings.</summary>
        internal static Model.Machine MachineUnderPolicy(params KeyValuePair<Model.PolicySetting, PolicyActionOrder[]>[] settings)
        {
            // Random names keep each call's rows apart from other tests' rows in the shared
            // database.
            Model.ServerGroup category = new Model.ServerGroup { Name = "category-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.Category };
            Model.ServerGroup group = new Model.ServerGroup { Name = "group-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
            Model.Machine machine = new Model.Machine
            {
                Name = "machine-" + Guid.NewGuid().ToString("N"), Uuid = Guid.NewGuid(), ManagedStatus = ManagedStatus.Managed,
                RunningStatus = RunningStatus.On, EventPolicyStatus = Model.EventPolicyStatus.Do, MaintenanceStatus = MaintenanceStatus.Off
            };
            Model.ServerDefinition host = new Model.ServerDefinition { HostName = machine.Name };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.ServerGroup>().Create(category);
                // The parent id is the category's identifier, read after its Create, so the
                // category has to be created first.
                group.ParentGroupId = category.Identifier;
                transaction.GetDao<Dao.ServerGroup>().Create(group);
                transaction.GetDao<Dao.Machine>().Create(machine);
                host.MachineId = machine.Identifier;
                // Owner and running group are both the new group, so the assigned policy is the
                // one reached through the machine's running group.
                host.OwnerGroupId = host.RunningGroupId = group.Identifier;
                transaction.GetDao<Dao.ServerDefinition>().Create(host);
                transaction.Commit();
            }
            var orders = new Dictionary<Model.PolicySetting, PolicyActionOrder[]>();
            foreach (var setting in settings)
            {
                // Dictionary.Add throws on a repeated setting key, so every setting passed in must
                // be a distinct object.
                orders.Add(setting.Key, setting.Value);
            }
            Model.Policy policy = new Model.Policy { Name = "policy-" + Guid.NewGuid().ToString("N") };
            Policy.Create(policy, orders);
            Policy.Assign(policy, group.Identifier);
            // Deletes children before parents: parameters, actions and settings, then the policy
            // and the host definition, then the machine's event history and the machine, then the
            // group before its parent category.
            Made.Add(transaction =>
            {
                foreach (Model.PolicySetting setting in transaction.GetDao<Dao.PolicySetting>().Enumerate(policy).ToList())
                {
                    foreach (Model.PolicyAction action in transaction.GetDao<Dao.PolicyAction>().Enumerate(setting).ToList())
                    {
                        // ToList materialises each enumeration before its rows are deleted within
                        // the same transaction.
                        transaction.GetDao<Dao.PolicyParameters>().Delete(transaction.GetDao<Dao.PolicyParameters>().Enumerate(action).ToList());
                        transaction.GetDao<Dao.PolicyAction>().Delete(action.Identifier);
                    }
                    transaction.GetDao<Dao.PolicySetting>().Delete(setting.Identifier);
                }
                transaction.GetDao<Dao.Policy>().Delete(policy.Identifier);
                transaction.GetDao<Dao.ServerDefinition>().Delete(host);
                transaction.GetDao<Dao.EventHistory>().Delete(transaction.GetDao<Dao.EventHistory>().Enumerate().Where(e => e.TargetId == machine.Identifier).ToList());
                transaction.GetDao<Dao.Machine>().Delete(machine);
                transaction.GetDao<Dao.ServerGroup>().Delete(group);
                transaction.GetDao<Dao.ServerGroup>().Delete(category);
            });
            return machine;
        }

        /// <summary>
        /// A single reboot order at index 0 with two parameters. Machine at index 0 reaches the
        /// frame as the target machine, and Force at index 1, given as the string TRUE, reaches it
        /// as the boolean true.
        /// </summary>
        internal static KeyValuePair<Model.PolicySetting, PolicyActionOrder[]> Reboot(Model.PolicySetting setting)
        {
            return new KeyValuePair<Model.PolicySetting, PolicyActionOrder[]>(setting, new[]
            {
                new PolicyActionOrder
                {
                    PolicyAction = new Model.PolicyAction { ActionIndex = 0, Action = "RebootMachine", Description = "reboot", Type = PolicyActionType.Machine },
                    Parameters = new Model.PolicyParametersCollection
                    {
                        new Model.PolicyParameters { ParameterIndex = 0, SubIndex = 0, Description = "Machine", Type = PolicyParametersType.String, Parameter = "Machine" },
                        new Model.PolicyParameters { ParameterIndex = 1, SubIndex = 1, Description = "Force", Type = PolicyParametersType.Boolean, Parameter = "TRUE" }
                    }
                }
            });
        }

        /// <summary>
        /// Builds a compound setting that fires on Provider|trigger. The composite type, the
        /// semicolon-separated list of provider|id events, the happened count and the wait time are
        /// all stored as strings in ExtendedParameters.
        /// </summary>
        private static Model.PolicySetting Compound(PolicyEventCompositType type, string events, int count, int wait)
        {
            Model.PolicySetting setting = new Model.PolicySetting { ProviderId = Provider, Description = "compound " + type };
            setting.ExtendedParameters[Policy.CompositTypeKey] = type.ToString();
            setting.ExtendedParameters[Policy.ResourceEventsKey] = Provider + "|trigger";
            setting.ExtendedParameters[Policy.CompoundEventsKey] = events;
            setting.ExtendedParameters[Policy.HappenedCountKey] = count.ToString();
            setting.ExtendedParameters[Policy.WaitTimeKey] = wait.ToString();
            return setting;
        }

        /// <summary>Sends the event about the machine and lets the consumer take it; the job's first action, or null.</summary>
        private ActionFrame Send(Model.Machine machine, string eventId, int waitSeconds = 2, EventCategory category = EventCategory.TargetDown)
        {
            new ResourceEvent
            {
                ProviderId = Provider, Category = category,
                Target = new SNMPTargetIdentifier(eventId + " on " + machine.Name, machine.Identifier, machine.Uuid),
                Detail = new ResourceEventDetail { Id = eventId, Severity = Severity.major, Messages = eventId, Time = DateTime.UtcNow }
            }.SendEvent();
            // The event is processed on the test thread; the assert checks that there was a queued
            // event to take.
            Assert.True(ResourceEventListener.ProcessNext());
            ActionFrame frame;
            // With a waitSeconds of 0, only a frame that is already queued is seen.
            return frames.TryTake(out frame, TimeSpan.FromSeconds(waitSeconds)) ? frame : null;
        }

        [Fact]
        public void AnEventOfTheGroupPolicyRunsItsActionOnTheMachine()
        {
            Model.Machine machine = MachineUnderPolicy(Reboot(new Model.PolicySetting { ProviderId = Provider, EventId = "ev-17", Description = "Fan failure" }));

            ActionFrame frame = Send(machine, "ev-17");

            Assert.NotNull(frame);
            Assert.Equal("RebootMachine", frame.Order.Action);
            // The Machine parameter has become a machine object, compared here by identifier.
            Assert.Equal(machine.Identifier, ((Model.Machine)frame.Parameters["Machine"]).Identifier);
            Assert.Equal(true, frame.Parameters["Force"]);
            // ev-18 matches no setting, so no job starts.
            Assert.Null(Send(machine, "ev-18"));
        }

        [Fact]
        public void AMachineInMaintenanceOrUnmanagedOrWithItsEventPolicyOffGetsNoAction()
        {
            Model.Machine machine = MachineUnderPolicy(Reboot(new Model.PolicySetting { ProviderId = Provider, EventId = "ev-17", Description = "Fan failure" }));
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                machine.MaintenanceStatus = MaintenanceStatus.On;
                transaction.GetDao<Dao.Machine>().Update(machine);
                transaction.Commit();
            }
            // With maintenance On, the matching event starts nothing.
            Assert.Null(Send(machine, "ev-17"));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                machine.MaintenanceStatus = MaintenanceStatus.Off;
                machine.EventPolicyStatus = Model.EventPolicyStatus.Off;
                transaction.GetDao<Dao.Machine>().Update(machine);
                transaction.Commit();
            }
            Assert.Null(Send(machine, "ev-17"));
            // With the event policy off, the TargetDown event is ignored, but the same event in
            // the ServerPowerOn category still starts a job.
            Assert.NotNull(Send(machine, "ev-17", 2, EventCategory.ServerPowerOn));

            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                machine.EventPolicyStatus = Model.EventPolicyStatus.Do;
                machine.ManagedStatus = ManagedStatus.Unmanaged;
                transaction.GetDao<Dao.Machine>().Update(machine);
                transaction.Commit();
            }
            Assert.Null(Send(machine, "ev-17"));
        }

        [Fact]
        public void CompoundAndNeedsTheCountOfItsEventsInTheTargetsHistory()
        {
            // And, with count 2, over events a and b. The trigger that follows only a finds too
            // little history, while the trigger that follows both a and b meets the count.
            Model.Machine machine = MachineUnderPolicy(Reboot(Compound(PolicyEventCompositType.And, Provider + "|a;" + Provider + "|b", 2, 0)));

            // Events a and b are not the trigger, so they only add to history.
            Assert.Null(Send(machine, "a"));
            Assert.Null(Send(machine, "trigger"));
            Assert.Null(Send(machine, "b"));
            ActionFrame frame = Send(machine, "trigger");

            Assert.NotNull(frame);
            Assert.Equal("RebootMachine", frame.Order.Action);
        }

        [Fact]
        public void AFailedOrSettingFallsThroughToTheNextSettingWhileAFailedAndEndsThePolicy()
        {
            // Both machines carry the same two settings: a compound one that needs an earlier a,
            // and a plain trigger setting. No a is ever sent to either machine, so the compound
            // setting always fails.
            Model.Machine or = MachineUnderPolicy(Reboot(Compound(PolicyEventCompositType.Or, Provider + "|a", 1, 0)),
                Reboot(new Model.PolicySetting { ProviderId = Provider, EventId = "trigger", Description = "plain" }));
            Model.Machine and = MachineUnderPolicy(Reboot(Compound(PolicyEventCompositType.And, Provider + "|a", 1, 0)),
                Reboot(new Model.PolicySetting { ProviderId = Provider, EventId = "trigger", Description = "plain" }));

            // Under Or, the failed compound setting falls through and the plain setting runs the
            // reboot.
            Assert.NotNull(Send(or, "trigger"));
            // Under And, the failed compound setting ends the policy, so the plain setting is
            // never tried.
            Assert.Null(Send(and, "trigger"));
        }

        [Fact]
        public void AWaitingAnalysisResumesAndADisablingEventInTheWaitCancelsIt()
        {
            // Type None with a wait of 2 holds the analysis after the trigger, and recovered is
            // the event watched during that wait. Both machines get the same policy.
            Model.Machine recovered = MachineUnderPolicy(Reboot(Compound(PolicyEventCompositType.None, Provider + "|recovered", 0, 2)));
            Model.Machine down = MachineUnderPolicy(Reboot(Compound(PolicyEventCompositType.None, Provider + "|recovered", 0, 2)));

            Assert.Null(Send(recovered, "trigger", 0));
            Assert.Null(Send(down, "trigger", 0));
            // Only the first machine gets recovered inside its wait, which cancels its held
            // analysis; the down machine gets nothing.
            Assert.Null(Send(recovered, "recovered", 0));
            ActionFrame frame = null;
            // Keeps stepping the consumer and checking for a frame until one arrives or 20 seconds
            // pass, sleeping 200 ms only when nothing was queued.
            for (DateTime end = DateTime.UtcNow.AddSeconds(20); frame == null && DateTime.UtcNow < end; )
            {
                if (!ResourceEventListener.ProcessNext()) { System.Threading.Thread.Sleep(200); }
                frames.TryTake(out frame, TimeSpan.FromMilliseconds(100));
            }

            Assert.NotNull(frame);
            // Only the down machine's reboot ran. The three-second wait below shows that the
            // recovered machine's reboot was cancelled, not just late.
            Assert.Equal(down.Identifier, ((Model.Machine)frame.Parameters["Machine"]).Identifier);
            Assert.False(frames.TryTake(out frame, TimeSpan.FromSeconds(3)));
        }
    }
}
