/*
 * Checks the action catalogue through Job.ActionRunner, a static hook that each test points at a
 * list or a throwing delegate, so no real action runs. A job that ActionOrder builds hands the
 * runner an ActionFrame. The frame's Order carries the action name, type and description, and the
 * matching Result method reads the parameters back from the same frame. Descriptions are looked up
 * by culture, and English is the fallback only when the lookup uses the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;
using ZenvoNor.Core;
using ZenvoNor.Model;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// The action catalogue as the server uses it: an action run as a job hands its parameters
    /// to the action, which reads them back; descriptions by culture.
    /// </summary>
    [Collection("core")]
    public class ActionOrderTests
    {
        [Fact]
        public void RebootMachineRunsAsJobAndTheActionReadsItsParameters()
        {
            var frames = new List<ActionFrame>();
            // The hook is static, so every test in the collection sets its own runner before it
            // builds a job.
            Job.ActionRunner = frames.Add;
            var machines = new[] { new Machine() };
            var group = new ServerGroup();

            Job job = ActionOrder.RebootMachine(Guid.NewGuid(), new EventBase[0], true, machines, group, true);

            Assert.True(job.Completed);
            Assert.Null(job.Exception);
            ActionFrame frame = Assert.Single(frames);
            Assert.Equal("RebootMachine", frame.Order.Action);
            Assert.Equal(PolicyActionType.Machine, frame.Order.Type);
            Machine[] readMachines = null;
            ServerGroup readGroup = null;
            bool quick = false;
            // The ref locals start as null and false, so the asserts below prove that the values
            // come from the frame and not from the locals.
            ActionOrder.RebootMachineResult(frame, ref readMachines, ref readGroup, ref quick);
            Assert.Same(machines, readMachines);
            Assert.Same(group, readGroup);
            Assert.True(quick);
            Assert.Equal("rebooting the machine", frame.Order.Description);
        }

        [Fact]
        public void JobRunsOrdersByIndexAndStopsAtTheFirstFailure()
        {
            var run = new List<string>();
            // Records each action name before throwing for PowerOffMachine, so the list shows both
            // the order of the run and where the job stopped.
            Job.ActionRunner = f =>
            {
                run.Add(f.Order.Action);
                if (f.Order.Action == "PowerOffMachine") throw new InvalidOperationException("off failed");
            };
            var id = Guid.NewGuid();
            // The indices are given as 2, 1, 0 on purpose. The expected run of MoveMachine then
            // PowerOffMachine shows that the job sorts by index, and that PowerOnMachine at index
            // 2 is never reached after the failure.
            var orders = new[]
            {
                ActionOrder.PowerOnMachineOrder(id, 2, null, null),
                ActionOrder.PowerOffMachineOrder(id, 1, null, null),
                ActionOrder.MoveMachineOrder(id, 0, null, null, null, true, false, false, false, false, false, false, false),
            };

            var job = new Job(new EventBase[0], orders);
            job.DoJob(true);

            Assert.Equal(new[] { "MoveMachine", "PowerOffMachine" }, run);
            // DoJob does not throw here; the runner's exception is kept on the job instead.
            Assert.Equal("off failed", job.Exception.Message);
        }

        [Fact]
        public void DescriptionIsChosenByCultureWithEnglishAsFallback()
        {
            Assert.Equal("マシンを再起動する", ActionOrder.GetMethodAttribute("RebootMachine", new CultureInfo("ja-JP")).ActionSequenceDescription);
            // There is no French description, and a lookup with an explicit culture returns null
            // rather than falling back.
            Assert.Null(ActionOrder.GetMethodAttribute("RebootMachine", new CultureInfo("fr-FR")));

            CultureInfo saved = CultureInfo.CurrentCulture;
            try
            {
                // The overload without a culture uses the current culture, so French forces the
                // English fallback; the finally block puts the culture back for the tests that
                // follow.
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                DescriptionAttribute english = ActionOrder.GetMethodAttribute("RebootMachine");
                Assert.Equal("en", english.CultureName);
                Assert.Equal(new[] { "targetMachines", "targetGroup", "IsQuick" }, english.ParameterNameList);
                Assert.True(english.Contains(DescriptionAttribute.Constraint.Reboot));
                Assert.True(ActionOrder.GetMethodAttribute("PvmReportMail").Contains(DescriptionAttribute.Constraint.NotLocked));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void AnOrderOfAnUnknownActionIsDescribedByItsName()
        {
            var order = new ActionOrder(Guid.NewGuid(), 0, "NoSuchAction", PolicyActionType.Execution, null);
            // With no catalogue entry for the name, the description falls back to the action name
            // itself.
            Assert.Equal("NoSuchAction", order.Description);
        }
    }
}
