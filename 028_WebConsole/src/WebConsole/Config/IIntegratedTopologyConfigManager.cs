/*
 * Declares a store addressed by section and key for integrated-topology settings, with typed
 * getters that take a default value and typed adders for string, int, long and double.
 */
namespace WebConsole.Config
{
    internal interface IIntegratedTopologyConfigManager
    {
        string GetStringValue(string section, string key, string defaultValue);
        int GetIntValue(string section, string key, int defaultValue);
        long GetLongValue(string section, string key, long defaultValue);
        double GetDoubleValue(string section, string key, double defaultValue);
        
        void AddStringValue(string section, string key, string value);
        void AddIntValue(string section, string key, int value);
        void AddLongValue(string section, string key, long value);
        void AddDoubleValue(string section, string key, double value);
    }
}
