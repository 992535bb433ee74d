namespace SYTEDEX.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Usage statistics are off until the user opts in.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        public bool IsUsageStatisticsEnabled { get; set; }
    }
}
