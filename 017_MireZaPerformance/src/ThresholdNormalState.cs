/*
 * Handles samples while a threshold is in its normal state. Each Check marks the count window as
 * overflow or normal and, when exceeded-data output is enabled, keeps the last CheckTimes samples.
 * Once CountCheckCount() reaches OverTimes on an over-threshold sample, it sends the notice and
 * returns a new ThresholdAbnormalState.
 */
using System;

namespace MireZa.Performance {
    public class ThresholdNormalState : ThresholdState {
        public ThresholdNormalState(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre) 
            : base(target, level, nodeID, thre) {
        }
        
        public override ThresholdState Check(Data data) {
            NextState = this;
            if (OverCheck(data.Value)) {
        	AddCount(CountCheck.OVERFLOW);
        	if (ServiceRegistry.DefaultData.OutputExceededDataCount != 0) {
        	    AddPerformanceData(data);
        	}
        	NoticeCheck();
            } else {
        	AddCount(CountCheck.NORMAL);
        	if (ServiceRegistry.DefaultData.OutputExceededDataCount != 0) {
        	    // A null entry stands for a sample that did not exceed, so list positions stay
        	    // aligned with the sample sequence.
        	    AddPerformanceData(null);
        	}
            }
            return NextState;
        }

        /// <summary>
        /// Keeps at most CheckTimes entries by shifting left. Example: with CheckTimes 3, [a,b,c]
        /// plus d becomes [b,c,d], and a shorter list just grows by one.
        /// </summary>
        void AddPerformanceData(Data? data) {
            // If the number of the data is the maximum, the oldest data is removed.
            if (OutputExceededData.Count == CheckTimes) {
                for (int index = 0; index < CheckTimes - 1; index++) {
                    OutputExceededData[index] = OutputExceededData[index + 1];
                }
                OutputExceededData[CheckTimes - 1] = data;
            }
            else {
                OutputExceededData.Add(data);
            }
        }
        
        void NoticeCheck() {
            if (CountCheckCount() >= OverTimes) { //Change to Abnormal-state
                // Gives this object a fresh empty window of CheckTimes entries before it hands
                // over to the abnormal state.
                CheckCount = new CountCheck[CheckTimes];
                NextState = new ThresholdAbnormalState(Target, TargetNodeLevel, TargetNodeID, Thre);

                // Make the notice.
                if (ServiceRegistry.DefaultData.OutputExceededDataCount != 0) {
                    // The string has to be built before notice.Notify reads OutputExceededDataStr.
                    // When output is disabled, the string is left as it was.
                    GetOutputExceededDataStr(true);
                }
                notice.Notify(OutputExceededDataStr);
            }
            else {
                NextState = this;
            }
        }

        public override string DebugString() {
            return string.Format("\t\tThre:{0},{1},{2},{3},{4},NoticeCheck[{5}/{6}/{7}],RenoticeCheck[{8}/{9}]",
                Thre.ID, GetType().ToString().TrimStart("MireZa.Performance.".ToCharArray()),
                Direction, Thre.ErrorLevel, Value,
                CountCheckCount(), OverTimes, CheckTimes, RenoticeCount, RenoticeInterval);
        }
    }
}
