/*
 * Task payloads for performance-information work. The base class carries a setting together with
 * the server group and server it applies to, marks the task as TaskType.Performance and holds an
 * executed flag. The derived class adds a gathering interval and an immediate-start flag.
 */
namespace MireZa.Performance
{
	using System;

	public class TIPerformanceInformation : TaskInformation
	{
		public PerformanceInformation PerformanceInformation;
		public ServerGroupNode ServerGroupNode;
		public SvServerNode ServerNode;

		private Boolean isExecuted;
		public Boolean IsExecuted
		{
			get { return isExecuted;  }
			set { isExecuted = value; }
		}
		public TIPerformanceInformation( TaskExecuter executer, PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn )
		{
			Executer = executer;
			this.PerformanceInformation = pi;
			this.ServerGroupNode = sg;
			this.ServerNode = sn;
			Type = TaskType.Performance;
		}
	}

	public class TIPerformanceInformationMaking : TIPerformanceInformation
	{
		#region フィールド
		public System.TimeSpan GatheringTimeSpan;
		public Boolean ExecuteImmediate;
		#endregion

		#region コンストラクタ
        /// <summary>
        /// ExecuteImmediate defaults to false here; the six-argument overload sets it explicitly.
        /// </summary>
        public TIPerformanceInformationMaking(TaskExecuter executer, PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn, System.TimeSpan ts)
            : base(executer, pi, sg, sn)
		{
			ExecuteImmediate = false;
			GatheringTimeSpan = ts;
		}
        public TIPerformanceInformationMaking(TaskExecuter executer, PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn, System.TimeSpan ts, Boolean executeImmediate)
            : base(executer, pi, sg, sn)
		{
			GatheringTimeSpan = ts;
			ExecuteImmediate = executeImmediate;
		}
		#endregion
	}
}
