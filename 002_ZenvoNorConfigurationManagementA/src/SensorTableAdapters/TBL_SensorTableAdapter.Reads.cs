/*
 * Reads sensors as model objects rather than as data rows. Each method picks a prepared command
 * from CommandCollection by its query index. It hands that command to Utility.ReadModel for a
 * single result or to Utility.EnumerateModel for a sequence. ModelReader.Sensor builds each Sensor
 * from the current reader row together with ExtendedParameterDao.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.SensorTableAdapters
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using ZenvoNor.Model;

    partial class TBL_SensorTableAdapter
    {
        public Sensor Read(Guid ElementId)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataById], ElementId, new object[0]);
            return Utility.ReadModel(delegate(SqlDataReader reader, Dao.ExtendedParameter epDao)
            {
                return ModelReader.Sensor(reader, epDao);
            }, command, ExtendedParameterDao);
        }

        public IEnumerable<Sensor> Enumerate()
        {
            return Utility.EnumerateModel(delegate(SqlDataReader reader, Dao.ExtendedParameter epDao)
            {
                return ModelReader.Sensor(reader, epDao);
            }, this.CommandCollection[QueryIndex_GetData], ExtendedParameterDao);
        }

        /// <summary>
        /// Uses the machine-filtered query, so the sensors come ordered by their group's
        /// SensorTypeValue and then by SensorNumber.
        /// </summary>
        internal IEnumerable<Sensor> Enumerate(Guid machineId)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataBySensor], machineId, new object[0]);
            return Utility.EnumerateModel(delegate(SqlDataReader reader, Dao.ExtendedParameter epDao)
            {
                return ModelReader.Sensor(reader, epDao);
            }, command, ExtendedParameterDao);
        }

        /// <summary>
        /// Precondition: the machine needs at least one sensor with a LastReadingDate, because a
        /// null maximum makes .Value throw InvalidOperationException. SpecifyKind only labels the
        /// stored value as UTC and does not shift it.
        /// </summary>
        public DateTime GetMaxLastReadingDate(Guid machineId)
        {
            return DateTime.SpecifyKind(
                this.ScalarByLastReadingDate(machineId).Value,
                DateTimeKind.Utc);
        }

        public IEnumerable<Sensor> GetInverseSensor(Guid machineId)
        {
            // The extra value 7 is bound to @reverseFlag, which the query compares with each
            // sensor's Linearization column.
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByReverseFlag], machineId, new object[] { 7 });
            return Utility.EnumerateModel(delegate(SqlDataReader reader, Dao.ExtendedParameter epDao)
            {
                return ModelReader.Sensor(reader, epDao);
            }, command, ExtendedParameterDao);
        }

        public Sensor Read(Guid machineId, byte sensorType, byte sensorNumber)
        {
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataBySensorTypeAndSensorNumber], machineId, new object[] { sensorType, sensorNumber });
            return Utility.ReadModel(delegate(SqlDataReader reader, Dao.ExtendedParameter epDao)
            {
                return ModelReader.Sensor(reader, epDao);
            }, command, ExtendedParameterDao);
        }
    }
}
