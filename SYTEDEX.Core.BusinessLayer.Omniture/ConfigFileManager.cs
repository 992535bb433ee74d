/*
 * Holds one replaceable ConfigFile, created empty up front so GetConfigFile returns an object
 * until a caller assigns null.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.DBManager
{
    public class ConfigFileManager : IConfigFileManager
    {
        public ConfigFile ConfigFile { get; set; } = new ConfigFile();

        public ConfigFile GetConfigFile()
        {
            return ConfigFile;
        }
    }
}
