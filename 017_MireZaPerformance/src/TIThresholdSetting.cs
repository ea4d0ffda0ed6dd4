/*
 * Two subclasses of TIThresholdSetting add no members of their own, and each constructor only
 * forwards its four arguments unchanged to the base constructor.
 */
using MireZa.ApplicationLog.Log;
using MireZa.Common;
namespace MireZa.Performance
{
	/// <summary>
	/// しきい値情報削除クラス
	/// </summary>
	public class TIThresholdSettingDeleting : TIThresholdSetting
    {
		public TIThresholdSettingDeleting(TaskExecuter executer, PerformanceInformation pfminfo, Node node, ThresholdTarget target)
			: base(executer, pfminfo, node, target)
		{
		}
	}
    /// <summary>
    /// As with the deleting variant, all behavior comes from the base class.
    /// </summary>
    public class TIThresholdSettingModifing : TIThresholdSetting
    {
		public TIThresholdSettingModifing(TaskExecuter executer, PerformanceInformation pfminfo, Node node, ThresholdTarget target)
			: base(executer, pfminfo, node, target)
		{
		}
	}
}
