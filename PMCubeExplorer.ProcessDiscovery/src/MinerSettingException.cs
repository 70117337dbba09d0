/*
 * Exception for an invalid miner setting that keeps the parameter name and the typed value; the
 * message reads like "Illegal value for param 'x': 5", with a null value shown as null.
 */
using PMCubeExplorer.ProcessDiscovery.Properties;
using System;

namespace PMCubeExplorer.ProcessDiscovery
{
    public class MinerSettingException<T> : Exception
    {
        public String ParamName { get; private set; }
        public T Value { get; private set; }

        public MinerSettingException(String paramName, T value)
            : base("Illegal value for param '" + paramName + "': " + (value == null ? "null" : value.ToString()))
        {
            ParamName = paramName;
            Value = value;
        }
    }
}
