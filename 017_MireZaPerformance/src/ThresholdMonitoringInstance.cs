namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Threading;

	/// <summary>
	/// Monitors one threshold target on one node: at each gathering span it takes the node's
	/// values of the target's indicator (by the method's statistic, as the graphs do, from the
	/// window of its check count on) and hands each new value to the state of every threshold,
	/// which notices on a change.
	/// </summary>
	public class ThresholdMonitoringInstance
	{
		public ThresholdTarget Target;
		public RmTargetNodeLevel TargetNodeLevel;
		public int TargetNodeID;

		private ThresholdState[] _States;
		private PerformanceState _Data;
		private Timer _Timer;
		private TimeSpan _Span;
		private DateTime _LastTime = DateTime.MinValue;

		public ThresholdMonitoringInstance(ThresholdTarget target, RmTargetNodeLevel level, int nodeID)
		{
			Target = target;
			TargetNodeLevel = level;
			TargetNodeID = nodeID;
			_States = new ThresholdState[target.Method.Thresholds.Count];
			for (int i = 0; i < _States.Length; i++)
			{
				_States[i] = new ThresholdNormalState(target, level, nodeID, target.Method.Thresholds[i]);
			}
		}

		public void Start()
		{
			_Span = GatheringSpan();
			_Data = new PerformanceState();
			_Data.ChangeSettingRealTime(TargetNodeLevel, TargetNodeID,
				new TimeSpan(_Span.Ticks * Math.Max(Target.Method.CheckCount, 1)), _Span,
				Target.Method.PerformanceInformation, Target.Method.StatMethod);
			_Timer = new Timer(OnTimer, null, _Span, _Span);
		}

		public void End()
		{
			if (_Timer != null)
			{
				_Timer.Dispose();
				_Timer = null;
			}
			if (_Data != null)
			{
				_Data.End();
			}
		}

		/// <summary>
		/// The shortest gathering span set for the indicator, else one minute.
		/// </summary>
		private TimeSpan GatheringSpan()
		{
			TimeSpan span = TimeSpan.Zero;
			if (ServiceRegistry.CollectSettingManager != null)
			{
				foreach (PerformanceCollectTarget target in ServiceRegistry.CollectSettingManager.CollectTargets)
				{
					if (target.PerformanceInformationID == Target.Method.PerformanceInformation.ID
						&& (span == TimeSpan.Zero || target.GatheringTimeSpan < span))
					{
						span = target.GatheringTimeSpan;
					}
				}
			}
			return span > TimeSpan.Zero ? span : new TimeSpan(0, 1, 0);
		}

		private void OnTimer(object state)
		{
			try
			{
				Check();
			}
			catch (Exception e)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, "ThresholdMonitoringInstance.OnTimer:{0}", e.Message);
			}
		}

		/// <summary>
		/// Hands the values newer than the last checked one to each threshold's state.
		/// </summary>
		public void Check()
		{
			lock (this)
			{
				_Data.Update();
				Data[] data = _Data.GetData();
				if (data == null)
					return;
				foreach (Data d in data)
				{
					if (d.Time <= _LastTime || float.IsNaN(d.Value))
						continue;
					_LastTime = d.Time;
					for (int i = 0; i < _States.Length; i++)
					{
						ThresholdState next = _States[i].Check(d);
						if (next != null)
							_States[i] = next;
					}
				}
			}
		}
	}
}
