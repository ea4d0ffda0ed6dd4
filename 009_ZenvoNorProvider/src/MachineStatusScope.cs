/*
 * Flags choosing which machine status areas apply; All equals 3, Power plus Performance.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider {
	[Flags]
	public enum MachineStatusScope {
		None = 0,
		Power = 1,
		Performance = (1 << 1),
		All = (1 << 0 | 1 << 1)
	}
}
