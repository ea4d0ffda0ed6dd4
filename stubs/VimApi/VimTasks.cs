// Stand-in for the vSphere Web Services SDK client (VimApi): the virtual machine power methods
// the VMware provider (024) calls. Each changes the state of the inventory's virtual machine
// and answers a finished task ("info" of type TaskInfo), or a failed one with the fault the
// state gives (InvalidPowerState).
namespace VimApi
{
	using System;

	public enum VirtualMachinePowerState { poweredOff, poweredOn, suspended }

	public enum HostSystemConnectionState { connected, notResponding, disconnected }

	public enum VirtualMachineToolsStatus { toolsNotInstalled, toolsNotRunning, toolsOld, toolsOk }

	public enum ManagedEntityStatus { gray, green, yellow, red }

	public enum TaskInfoState { queued, running, success, error }

	public class MethodFault
	{
	}

	public class InvalidPowerState : MethodFault
	{
		public VirtualMachinePowerState requestedState;
		public bool requestedStateSpecified;
		public VirtualMachinePowerState existingState;
	}

	public class TaskInfo
	{
		public string key;
		public ManagedObjectReference task;
		public string descriptionId;
		public ManagedObjectReference entity;
		public TaskInfoState state;
		public LocalizedMethodFault error;
		public object result;
		public DateTime? queueTime;
		public DateTime? completeTime;
	}

	public partial class VimService
	{
		private static int taskCount;

		/// <summary>What the method running as a task answers (its TaskInfo.result).</summary>
		[System.ThreadStatic]
		private static object currentTaskResult;

		/// <summary>
		/// Runs a method on one inventory object and answers its task: a fault the change throws
		/// becomes the task's error.
		/// </summary>
		private ManagedObjectReference RunTask(string name, ManagedObjectReference entity, Action<VimObject> change)
		{
			VimHost host = Host;
			VimObject obj = host.Find(entity);
			TaskInfo info = new TaskInfo { descriptionId = name, entity = entity, queueTime = DateTime.Now, state = TaskInfoState.success };
			try
			{
				lock (host.Objects)
				{
					currentTaskResult = null;
					change(obj);
					info.result = currentTaskResult;
				}
			}
			catch (VimMethodFault fault)
			{
				info.state = TaskInfoState.error;
				info.error = new LocalizedMethodFault { fault = fault.Fault, localizedMessage = fault.Message };
			}
			info.completeTime = DateTime.Now;
			string id = "task-" + System.Threading.Interlocked.Increment(ref taskCount);
			info.key = id;
			info.task = new ManagedObjectReference { type = "Task", Value = id };
			host.Add("Task", id, "info", info);
			return info.task;
		}

		private static void ChangePowerState(VimObject vm, VimApi.VirtualMachinePowerState from, VirtualMachinePowerState to)
		{
			VirtualMachinePowerState state = (VirtualMachinePowerState)vm.Properties["runtime.powerState"];
			if (state != from)
				throw new VimMethodFault(new InvalidPowerState { existingState = state, requestedState = to, requestedStateSpecified = true }, "The attempted operation cannot be performed in the current state (" + state + ").");
			vm.Properties["runtime.powerState"] = to;
		}

		public ManagedObjectReference SuspendVM_Task(ManagedObjectReference vm)
		{
			return RunTask("VirtualMachine.suspend", vm, o => ChangePowerState(o, VirtualMachinePowerState.poweredOn, VirtualMachinePowerState.suspended));
		}

		public ManagedObjectReference ResetVM_Task(ManagedObjectReference vm)
		{
			return RunTask("VirtualMachine.reset", vm, o => ChangePowerState(o, VirtualMachinePowerState.poweredOn, VirtualMachinePowerState.poweredOn));
		}
	}

	/// <summary>
	/// A fault a method raises inside the stand-in, carried to the task's error.
	/// </summary>
	public class VimMethodFault : Exception
	{
		public readonly MethodFault Fault;

		public VimMethodFault(MethodFault fault, string message) : base(message)
		{
			Fault = fault;
		}
	}
}
