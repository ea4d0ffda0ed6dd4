/*
 * Declares a store addressed by section and key, with a getter and an adder for each of string,
 * int, long and double. Each getter also takes a default value of the same type.
 */
namespace WebConsole.Config
{
    internal interface ICustomConfigManager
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
