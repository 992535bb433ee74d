/*
 * Read access to the current ConfigFile, as passed to OmnitureTracker.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.DBManager
{
    public interface IConfigFileManager
    {
        ConfigFile GetConfigFile();
    }
}
