/*
 * Get-only view of the app-wide settings. Setting them takes the concrete
 * FoundationConfigurationManager, which is the type SytedexApplication exposes.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.Configuration
{
    public interface IFoundationConfigurationManager
    {
        string Language { get; }

        string AppBrand { get; }

        bool IsHiInRfState { get; }

        EnumAppMode AppMode { get; }

        float AcousticGain { get; }

        int LowBatteryInterval { get; }

        int CurrentProgram { get; }

        EnumEarSide PairedHiSide { get; }
    }
}
