/*
 * Chooses the performance data provider for a monitor resource type. The PvmMachine_ type is
 * answered directly with PvmMachinePerfDataProvider. Every other type is looked up by its enum
 * name in the reflection settings, and the DataProvider type name found there is instantiated by
 * reflection. A missing setting and any failure while creating the instance are each logged and
 * rethrown as a DataAnalyzerException.
 */
using System;
using System.Diagnostics;
using ZenvoNor.Model;

namespace MireZa.Performance
{
    public class PvmPerfDataPrvoiderFactory
    {
        public static IPvmPerfDataProvider Create(MonitorResourceType type)
        {
            if (type == MonitorResourceType.PvmMachine_)
            {
                return new PvmMachinePerfDataProvider();
            }

            // The lookup key is the enum member's name from type.ToString(), so renaming a member
            // breaks the match with the settings entry.
            ReflectionSetting settingData = ServiceRegistry.ReflectionSettingData.GetReflectionSetting(type.ToString());
            if (settingData == null)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Failed to create data provider for Type:{0}, the provider for {0} is not set in xml file.", type.ToString());
                throw new DataAnalyzerException(string.Format(RmServer.ErrFailedGetResourceTypeSetting, type.ToString()), DataAnalyzerErrorType.CptInstanceError);
            }
            try
            {
                // Type.GetType returns null for an unresolvable name, which makes
                // Activator.CreateInstance throw. A type that does not implement
                // IPvmPerfDataProvider fails the cast instead. Both failures land in the catch
                // below. The configured type needs a public parameterless constructor.
                IPvmPerfDataProvider provider = (IPvmPerfDataProvider)Activator.CreateInstance(Type.GetType(settingData.DataProvider));
                return provider;
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged. The thrown DataAnalyzerException does not carry the
                // original exception.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Failed to create data provider for Type:{0} with exception:{1}", type.ToString(), ex.Message);
                throw new DataAnalyzerException(string.Format(RmServer.ErrFailedCreatDataProvider, type.ToString()), DataAnalyzerErrorType.CptInstanceError);
            }
        }
    }
}
