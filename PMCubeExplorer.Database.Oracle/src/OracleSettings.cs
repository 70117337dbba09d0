/*
 * A serializable Oracle settings record whose port defaults to Oracle's usual listener port, 1521,
 * and that points back to the plugin able to use it.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Database.Oracle
{
    [Serializable]
    public class OracleSettings :DefaultDatabaseSettings
    {
        public OracleSettings() : base()
        {
            // This runs after the base constructor, so it replaces any port set there.
            Port = "1521";
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        public override Type PluginType
        {
            get
            {
                return typeof(OracleConnectionProviderPlugin);
            }
        }
    }
}
