/*
 * Checks the tracker's jobs end to end. A test sets app state through SytedexApplication's
 * managers, calls one or more Track methods, then pauses the activity and compares the key/value
 * data sent at that close. The AppTest base has already enabled tracking, set the language to en,
 * the brand to Brand and the mode to Normal, and resumed the activity, so every test starts inside
 * an open session. The values tracked between a resume and a pause reach the analytics call as a
 * single action at the close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using Foundation.Core.BusinessLayer.DataStructures;
using Xunit;

namespace SYTEDEX.Tests
{
    /// <summary>
    /// One test a job of the tracker.
    /// </summary>
    public class JobTests : AppTest
    {
        /// <summary>
        /// The resume in the base constructor sends lifecycle data once. The userid is the literal
        /// D=mid, and trackingstatus 1 reflects that tracking was enabled before the resume.
        /// </summary>
        [Fact]
        public void LaunchSendsTheLifecycleData()
        {
            var expected = new Dictionary<string, string>
            {
                { "ste.app.userid", "D=mid" },
                { "ste.app.language", "en" },
                { "ste.app.trackingstatus", "1" },
                { "ste.app.brand", "Brand" }
            };
            Assert.Equal(expected, Received("Config.CollectLifecycleData").Single());
        }

        [Fact]
        public void OptingOutStopsSendingAndOptingInStartsIt()
        {
            // Opting out sets the SDK privacy status, and a program tracked afterwards sends
            // nothing at close, so Close returns null.
            Tracker.DisableTracking();
            Assert.Contains("Config.PrivacyStatus=MobilePrivacyStatusOptOut", Output);
            Tracker.TrackProgram("Music");
            Assert.Null(Close());

            // The pause ended the session, so a resume opens a new one before opting back in. The
            // next close then sends only the program tracked since.
            Activity.PerformResume();
            Tracker.EnableTracking();
            Assert.Contains("Config.PrivacyStatus=MobilePrivacyStatusOptIn", Output);
            Tracker.TrackProgram("Music");
            Assert.Equal(new Dictionary<string, string> { { "ste.app.program", "Music" } }, Close());
        }

        [Fact]
        public void FirstLaunchTracksTheAppAndTheInstruments()
        {
            // VcDecoupled true is expected as decoupled. With PairedHiSide Both, both names are
            // listed as L:HI-L, R:HI-R.
            App.ConfigFileManager.ConfigFile = new ConfigFile { VcDecoupled = true, HiNameLeft = "HI-L", HiNameRight = "HI-R" };
            App.FoundationConfigurationManager.PairedHiSide = EnumEarSide.Both;
            // Low battery code 1 is expected as 30 minutes. Vc 5 and 6 and tinnitus 2 and 4 appear
            // as L/R pairs. The span is the left side's IntelliZoom, 3, not the right side's 9.
            App.ActiveProgramInfoManager.LatestActiveProgramInfo[EnumEarSide.Left] = Info(1, 5, 2, 3);
            App.ActiveProgramInfoManager.LatestActiveProgramInfo[EnumEarSide.Right] = Info(1, 6, 4, 9);
            // Balance 4 with the shape 5 set below gives 4 - 5/2 = 4 - 2 = 2, by integer division.
            App.HiStatus.CurrentSoundBalanceValue = 4;
            // Label 1 picks the second name resource, expected as Noisy environment.
            SetCurrentProgram(1);

            Tracker.TrackFirstLaunch();

            var expected = new Dictionary<string, string>
            {
                { "ste.app.language", "en" },
                { "ste.app.brand", "Brand" },
                { "ste.app.flight_mode", "0" },
                { "ste.app.pairing_error", "Pairing Success" },
                { "ste.app.tracking_status", "1" },
                { "ste.app.ha_coupled_decoupled", "decoupled" },
                { "ste.app.ha_left_right", "L:HI-L, R:HI-R" },
                { "ste.app.broadcast_level", "High" },
                { "ste.app.low_battery_interval", "30" },
                { "ste.app.system_sounds", "" },
                { "ste.app.sound_volume", "L:5~R:6" },
                { "ste.app.therapy_signal", "L:2~R:4" },
                { "ste.app.sound_balance", "2" },
                { "ste.app.spatial_configurator_type", "Auto" },
                { "ste.app.spatial_configurator_span", "3" },
                { "ste.app.program", "Noisy environment" }
            };
            // The other values come from the defaults: AcousticGain is still 0 yet is expected as
            // High, with flight mode 0, empty system sounds and Slnf type Auto. This job's key is
            // tracking_status, while the lifecycle data uses trackingstatus.
            Assert.Equal(expected, Close());
        }

        [Fact]
        public void PairingSuccessTracksTheStoredProgramOfThePairedSide()
        {
            App.ConfigFileManager.ConfigFile = new ConfigFile { HiNameLeft = "HI-L", HiNameRight = "HI-R" };
            // Offline mode does not stop this job. In the rule tests, Begin mode does.
            App.FoundationConfigurationManager.AppMode = EnumAppMode.Offline;
            App.FoundationConfigurationManager.PairedHiSide = EnumEarSide.Right;
            // The configured code 1 is sent raw as low_battery_status 1, not as minutes, and there
            // is no low_battery_interval key.
            App.FoundationConfigurationManager.LowBatteryInterval = 1;
            // Stored program 3 gives the right-side values 7 and 3, because only the right side is
            // paired. The current program set below gives the shape and the name.
            App.FoundationConfigurationManager.CurrentProgram = 3;
            App.ProgramManager.Programs[3] = new Program { VcValueLeft = 1, VcValueRight = 7, TinnitusValueLeft = 1, TinnitusValueRight = 3 };
            // Balance 2 with shape 5 gives 2 - 5/2 = 0.
            App.HiStatus.CurrentSoundBalanceValue = 2;
            SetCurrentProgram(2);

            Tracker.TrackPairingSuccess();

            var expected = new Dictionary<string, string>
            {
                { "ste.app.ha_coupled_decoupled", "coupled" },
                { "ste.app.ha_left_right", "R:HI-R" },
                { "ste.app.broadcast_level", "High" },
                { "ste.app.low_battery_status", "1" },
                { "ste.app.system_sounds", "" },
                { "ste.app.sound_volume", "R:7" },
                { "ste.app.therapy_signal", "R:3" },
                { "ste.app.sound_balance", "0" },
                { "ste.app.spatial_configurator_type", "Auto" },
                { "ste.app.spatial_configurator_span", "7" },
                { "ste.app.program", "Music" }
            };
            Assert.Equal(expected, Close());
        }

        [Fact]
        public void PairingErrorTracksTheStatus()
        {
            // The status is sent by its enum name.
            Tracker.TrackPairingError(EnumBlePairingStatus.Timeout);

            Assert.Equal(new Dictionary<string, string> { { "ste.app.pairing_error", "Timeout" } }, Close());
        }

        [Fact]
        public void FirmwareIsTracked()
        {
            // PairedHiSide is still its default, Left, so CrcLeft 1001 is the Crc that decides
            // whether the firmware is sent.
            App.ConfigFileManager.ConfigFile = new ConfigFile { CrcLeft = 1001 };
            App.DeviceInformationManager.FirmwareRevision = "2.1.0";

            Tracker.TrackFirmwareVersion();

            Assert.Equal(new Dictionary<string, string> { { "ste.app.firmware", "2.1.0" } }, Close());
        }

        [Fact]
        public void SoundExposureTracksTodaysSummary()
        {
            // Built like Fb4HUtils.GetDateString from the local date, so it matches the key the
            // tracker looks up for today.
            var today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            App.Fb4HDataManager.Summaries[today] = new Fb4HSummary { Date = today, AveragedB = 62, MaximumdB = 85, Low = 40, Moderate = 30, High = 5 };

            Tracker.TrackSoundExposure();

            // The entry reads date~avg~max~low~mid~high. The last tracked date is stored with it,
            // so later calls add only newer days.
            var expected = new Dictionary<string, string>
            {
                { "ste.app.sound_exposure", today + "~avg:62~max:85~low:40~mid:30~high:5" },
                { "ste.app.sound_exposure_last_tracked", today }
            };
            Assert.Equal(expected, Close());
        }

        [Fact]
        public void SettingsAreTracked()
        {
            // Each call records its own key, and the close sends them all together.
            Tracker.TrackVolume(3, 4);
            Tracker.TrackTherapySignal(1, 2);
            Tracker.TrackProgram("Music");
            // The int overload sets the span, and the EnumSlnfState overload sets the type by its
            // name.
            Tracker.TrackSpatialConfigurator(5);
            Tracker.TrackSpatialConfigurator(EnumSlnfState.Rear);
            Tracker.TrackSoundBalance(-2);
            // This call takes minutes directly, so 30 is sent as it is.
            Tracker.TrackLowBatteryInterval(30);
            Tracker.TrackBroadcastLevel("Medium");

            var expected = new Dictionary<string, string>
            {
                { "ste.app.sound_volume", "L:3~R:4" },
                { "ste.app.therapy_signal", "L:1~R:2" },
                { "ste.app.program", "Music" },
                { "ste.app.spatial_configurator_span", "5" },
                { "ste.app.spatial_configurator_type", "Rear" },
                { "ste.app.sound_balance", "-2" },
                { "ste.app.low_battery_interval", "30" },
                { "ste.app.broadcast_level", "Medium" }
            };
            Assert.Equal(expected, Close());

            // The close cleared the data, so this new session holds only the IntelliZoom span,
            // read here from the right side's value 4.
            Activity.PerformResume();
            App.ActiveProgramInfoManager.LatestActiveProgramInfo[EnumEarSide.Right] = Info(0, 0, 0, 4);
            Tracker.TrackIntelliZoom();
            Assert.Equal(new Dictionary<string, string> { { "ste.app.spatial_configurator_span", "4" } }, Close());
        }

        [Fact]
        public void OnOffHistoriesAreTracked()
        {
            var tracks = new Dictionary<string, Action<bool>>
            {
                { "ste.app.remotemic", Tracker.TrackRemoteMicrophone },
                { "ste.app.volumemute", Tracker.TrackMicMuteStatus },
                { "ste.app.systemsounds_programchange", Tracker.TrackSystemSoundsProgramChange },
                { "ste.app.systemsounds_vcchange", Tracker.TrackSystemSoundsVcChange },
                { "ste.app.systemsounds_vclimit", Tracker.TrackSystemSoundsVcLimit },
                { "ste.app.systemsounds_vcpoweronposition", Tracker.TrackSystemSoundsVcPowerOnPosition },
                { "ste.app.systemsounds_lowbattery", Tracker.TrackSystemSoundsLowBattery },
                { "ste.app.tvtransmitter", Tracker.TrackTvTransmitter },
                { "ste.app.streamlinemic", Tracker.TrackStreamlineMic }
            };
            // Calling each tracker with true, false, true gives the history 1~0~1: booleans as 1
            // and 0, joined with ~.
            foreach (var track in tracks.Values)
            {
                track(true);
                track(false);
                track(true);
            }

            Assert.Equal(tracks.Keys.ToDictionary(key => key, key => "1~0~1"), Close());
        }

        [Fact]
        public void ScreenViewsAreTrackedOnce()
        {
            // Screens join with | in first-seen order, and the repeated Home is not added again.
            Tracker.TrackCurrentScreen("Home");
            Tracker.TrackCurrentScreen("Programs");
            Tracker.TrackCurrentScreen("Home");

            Assert.Equal(new Dictionary<string, string> { { "ste.app.screen", "Home|Programs" } }, Close());
        }

        [Fact]
        public void SignalStrengthIsTracked()
        {
            Tracker.TrackHIRssiSignalStrength(-60, -70);

            Assert.Equal(new Dictionary<string, string> { { "ste.app.signalstrength", "L:-60~R:-70" } }, Close());
        }

        [Fact]
        public void BondingAttemptsAreTracked()
        {
            // Attempts append as words joined by |, rather than as 1 and 0.
            Tracker.TrackHIBondingAttempts(true);
            Tracker.TrackHIBondingAttempts(false);

            Assert.Equal(new Dictionary<string, string> { { "ste.app.bondingattempts", "successful|not successful" } }, Close());
        }

        [Fact]
        public void CloseSendsOnceAndTheNextCloseStartsEmpty()
        {
            Tracker.TrackProgram("Music");
            Tracker.TrackCurrentScreen("Home");

            Assert.Equal(new Dictionary<string, string> { { "ste.app.program", "Music" }, { "ste.app.screen", "Home" } }, Close());
            // After the resume, the close still sends an action, but with no data. Close returns
            // an empty set rather than null, which shows nothing carried over from the first
            // session.
            Activity.PerformResume();
            Assert.Empty(Close());
        }
    }
}
