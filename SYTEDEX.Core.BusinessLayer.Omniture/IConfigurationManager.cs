/*
 * Exposes the usage statistics switch as both readable and writable.
 */
namespace SYTEDEX.Core.BusinessLayer.Configuration
{
    public interface IConfigurationManager
    {
        bool IsUsageStatisticsEnabled { get; set; }
    }
}
