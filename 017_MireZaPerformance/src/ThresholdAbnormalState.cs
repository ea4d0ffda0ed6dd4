/*
 * Handles samples while a threshold is in its exceeded state. Each Check adds a mark to the count
 * window and repeats the notice every RenoticeInterval samples. When a sample is not over the
 * threshold and CountCheckCount() has reached OverTimes, it sends the recover notice and returns a
 * new ThresholdNormalState.
 */
using System;

namespace MireZa.Performance {
    public class ThresholdAbnormalState : ThresholdState {
        public ThresholdAbnormalState(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre)
            : base(target, level, nodeID, thre) {
        }

        public override ThresholdState Check(Data data) {
            // NextState defaults to this, so only RecoverCheck can switch states, and the returned
            // object is the state to use next.
            NextState = this;
            if (OverCheck(data.Value)) {
        	AddCount(CountCheck.NORMAL);
        	if (ServiceRegistry.DefaultData.OutputExceededDataCount != 0) {
        	    // In this state samples are appended without the CheckTimes cap that the normal
        	    // state applies.
        	    OutputExceededData.Add(data);
        	}
        	RenoticeCheck();
            } else {
        	AddCount(CountCheck.OVERFLOW);
        	RecoverCheck();
            }
            return NextState;
        }

        void RenoticeCheck() {
            RenoticeCount++;
            // Example: with RenoticeInterval 3, the counter reaches 3 on the third sample, which
            // sends a renotice and resets it to 0, so renotices go out on samples 3, 6 and 9.
            if (RenoticeCount >= RenoticeInterval) {
                RenoticeCount = 0;
                if (ServiceRegistry.DefaultData.OutputExceededDataCount != 0) {
                    GetOutputExceededDataStr(false);
                }
                notice.Renotify(OutputExceededDataStr);
            }
        }
        
        void RecoverCheck() {
            if (CountCheckCount() >= OverTimes) { //Change to Normal-state
                CheckCount = new CountCheck[CheckTimes];
                RenoticeCount = 0;
                NextState = new ThresholdNormalState(Target, TargetNodeLevel, TargetNodeID, Thre);
        
                // Make the notice.
                notice.RecoverNotify();
            }
            else {
                // A sample that does not yet meet the recovery count still advances the renotice
                // counter, so renotices keep their pace on both branches.
                RenoticeCheck();
            }
        }

        public override string DebugString() {
            return string.Format("\t\tThre:{0},{1},{2},{3},{4},NoticeCheck[{5}/{6}/{7}],RenoticeCheck[{8}/{9}]",
                Thre.ID, GetType().ToString().TrimStart("MireZa.Performance".ToCharArray()), 
                Direction, Thre.ErrorLevel, Value,
                CountCheckCount(), OverTimes, CheckTimes, RenoticeCount, RenoticeInterval);
        }
    }
}
