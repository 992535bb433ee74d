/*
 * Sends this app's usage analytics through the Adobe Mobile SDK's Config and Analytics classes,
 * and is gated by the usage-statistics setting and the assigned app mode. The constructor fills
 * the base tracker's dependency properties and gives the SDK the application context. Launch data
 * goes out as lifecycle data, while close data is drained from the shared LocalStorageAnalytics
 * dictionary into one "track" action. Enabling and disabling store the setting first and then
 * switch the SDK privacy status. First launch and pairing success also report the current program
 * by its localized name.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using Com.Adobe.Mobile;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using SYTEDEX.Core.BusinessLayer.Configuration;
using SYTEDEX.Core.BusinessLayer.Omniture;
using SYTEDEX.Droid.UILayer;
using Java.Lang;

namespace SYTEDEX.Droid.ApplicationLayer
{
    public class OmnitureTracker : OmnitureTrackerBase
    {
        private readonly ProgramListManager _programListManager;

        public OmnitureTracker(
            IConfigurationManager configurationManager,
            IConfigFileManager configFileManager,
            IProgramManager programManager,
            IActiveProgramInfoManager activeProgramInfoManager,
            IFb4HDataManager fitbitDataManager,
            Fb4HUtils fb4HUtils,
            IFoundationConfigurationManager foundationConfigurationManager,
            ProgramListManager programListManager,
            OmnitureScreenKeys omnitureScreenKeys,
            IHiStatus hiStatus, 
            CommandUtils commandUtils,
            BleUtilities bleUtilities,
            ISharedPreference sharedPreference,
            IDeviceInformationManager deviceInformationManager)
        {
            ConfigurationManager = configurationManager;
            ConfigFileManager = configFileManager;
            ProgramManager = programManager;
            ActiveProgramInfoManager = activeProgramInfoManager;
            FitbitDataManager = fitbitDataManager;
            Fb4HUtils = fb4HUtils;
            FoundationConfigurationManager = foundationConfigurationManager;
            _programListManager = programListManager;
            OmnitureScreenKeys = omnitureScreenKeys;
            HiStatus = hiStatus;
            CommandUtils = commandUtils;
            BleUtilities = bleUtilities;
            SharedPreference = sharedPreference;
            DeviceInformationManager = deviceInformationManager;

            // Runs once at construction, so the SDK already has a context when the lifecycle and
            // privacy calls below use Config.
            Config.SetContext(SytedexApplication.AppInstance.ApplicationContext);
        }

        public override void TrackLaunch(object context)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled)
            {
                return;
            }

            var lifeCycleData = new Dictionary<string, Java.Lang.Object>();
            lifeCycleData.Add("ste.app.userid", new Java.Lang.String("D=mid"));
            lifeCycleData.Add("ste.app.language", new Java.Lang.String(FoundationConfigurationManager.Language.ToString()));
            // Only reached when statistics are enabled, so this value is 1 on every call that gets
            // this far.
            lifeCycleData.Add("ste.app.trackingstatus", new Integer(ConfigurationManager.IsUsageStatisticsEnabled ? 1 : 0));
            lifeCycleData.Add("ste.app.brand", new Java.Lang.String(FoundationConfigurationManager.AppBrand.ToString()));

            // Uses the current activity rather than the context argument.
            Config.CollectLifecycleData(SytedexApplication.CurrentActivityContext, lifeCycleData);
        }

        public override void TrackClose()
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || FoundationConfigurationManager.AppMode == EnumAppMode.NotAssigned)
            {
                return;
            }

            // Runs before the copy below, so anything it adds to LocalStorageAnalytics goes out in
            // this same action.
            AddScreenViewsToTrackingData();

            var trackingData = new Dictionary<string, Java.Lang.Object>();

            foreach (var pair in LocalStorageAnalytics)
            {
                // Every value is sent as a string, and ToString is called on it, so each stored
                // value must be non-null. Keys come from a dictionary, so Add cannot meet a
                // duplicate.
                trackingData.Add(pair.Key, new Java.Lang.String(pair.Value.ToString()));
            }

            Analytics.TrackAction("track", trackingData);

            // Replaced rather than kept, so the next close sends only data gathered after this
            // one.
            LocalStorageAnalytics = new Dictionary<string, object>();
        }

        public override void EnableTracking()
        {
            ConfigurationManager.IsUsageStatisticsEnabled = true;

            // The setting is stored even in the unassigned mode, but the SDK opt-in is applied
            // only once an app mode is assigned.
            if (!ConfigurationManager.IsUsageStatisticsEnabled || FoundationConfigurationManager.AppMode == EnumAppMode.NotAssigned)
            {
                return;
            }

            Config.PrivacyStatus = MobilePrivacyStatus.MobilePrivacyStatusOptIn;
        }

        public override void DisableTracking()
        {
            // Cleared before the mode check, so the launch and close tracking stop even when the
            // SDK status is left unchanged.
            ConfigurationManager.IsUsageStatisticsEnabled = false;

            // Only the unassigned app mode skips the opt-out, as it skips the opt-in.
            if (FoundationConfigurationManager.AppMode == EnumAppMode.NotAssigned)
            {
                return;
            }

            Config.PrivacyStatus = MobilePrivacyStatus.MobilePrivacyStatusOptOut;
        }

        public override void TrackFirstLaunch()
        {
            base.TrackFirstLaunch();
            // Reports the program active at first launch, or an empty name if none is set.
            TrackProgram(GetCurrentProgramName());
        }

        public override void TrackPairingSuccess()
        {
            base.TrackPairingSuccess();
            TrackProgram(GetCurrentProgramName());
        }

        private string GetCurrentProgramName()
        {
            var programName = string.Empty;

            var currentProgram = HiStatus.CurrentProgram;
            if (currentProgram != null)
            {
                // Maps the program's label to a string resource id and resolves it through the
                // current activity, so the name follows the device language.
                programName = SytedexApplication.CurrentActivityContext
                    .Resources.GetString(_programListManager.GetNameResource(currentProgram.ProgramNameLabel));
            }

            return programName;
        }
    }
}
