/*
 * Settable app-wide settings, read elsewhere through IFoundationConfigurationManager. Each
 * property starts at its type's default, so AppMode is NotAssigned, PairedHiSide is Left,
 * AcousticGain is 0 and the strings are null.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.Configuration
{
    public class FoundationConfigurationManager : IFoundationConfigurationManager
    {
        public string Language { get; set; }

        public string AppBrand { get; set; }

        public bool IsHiInRfState { get; set; }

        public EnumAppMode AppMode { get; set; }

        public float AcousticGain { get; set; }

        public int LowBatteryInterval { get; set; }

        public int CurrentProgram { get; set; }

        public EnumEarSide PairedHiSide { get; set; }
    }
}
