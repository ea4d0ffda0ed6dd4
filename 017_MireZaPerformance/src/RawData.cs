using System;

using MireZaAgent.Performance;
namespace MireZa.Performance
{
    /// <summary>
    /// Conveys archived data.
    /// </summary>
    public struct RawData
    {
        /// <summary>
        /// A single measured value paired with the time it was measured.
        /// </summary>
        public float Data;
        public System.DateTime Time;

        /// <summary>
        /// Initializes an instance of the RawData structure.
        /// </summary>
        /// <param name="data">measured value</param>
        /// <param name="time">Measurement time</param>
        public RawData(float data, System.DateTime time)
        {
            Data = data;
            Time = time;
        }
    }

    /// <summary>
    /// Conveys archived data.
    /// </summary>
    public struct ExtendedRawData
    {
        /// <summary>
        /// Like RawData, but also carries the group, server and counter IDs, so a value can be
        /// traced to its source without extra context.
        /// </summary>
        public int GroupID;
        public int ServerID;
        public int CounterID;
        public float Data;
        public System.DateTime Time;

        /// <summary>
        /// Uses the specified group ID, server ID, counter ID, measurement, measurement, and initializes an instance of the ExtendedRawData structure.
        /// </summary>
        /// <param name="groupID">group ID</param>
        /// <param name="serverID">server ID</param>
        /// <param name="counterID">counter ID</param>
        /// <param name="data">measured value</param>
        /// <param name="time">Measurement time</param>
        public ExtendedRawData(int groupID, int serverID, int counterID, float data, System.DateTime time)
        {
            GroupID = groupID;
            ServerID = serverID;
            CounterID = counterID;
            Data = data;
            Time = time;
        }
    }

}
