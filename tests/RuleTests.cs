/*
 * Checks the rules the jobs rest on: how a new value merges into the stored pattern, when firmware
 * and sound exposure are sent again, which calls Begin mode and opted-out statistics stop, that a
 * close waits for an assigned app mode, and where the low battery interval and broadcast level
 * come from. Each test runs inside the session opened by the AppTest base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using Foundation.Core.BusinessLayer.DataStructures;
using Xunit;

namespace SYTEDEX.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests : AppTest
    {
        /// <summary>
        /// A -1 means no value for that side. 11,10 then 12,13 gives L:11|12~R:10|13, while a -1
        /// leaves that side's pattern as it was.
        /// </summary>
        [Theory]
        [InlineData(12, 13, "L:11|12~R:10|13")]
        [InlineData(12, -1, "L:11|12~R:10")]
        [InlineData(-1, 13, "L:11~R:10|13")]
        public void PatternsMergeIntoTheStoredOne(int left, int right, string expected)
        {
            Tracker.TrackVolume(11, 10);
            Tracker.TrackVolume(left, right);

            Assert.Equal(expected, Close()["ste.app.sound_volume"]);
        }

        [Fact]
        public void FirmwareIsTrackedOncePerChangeOfThePairedSidesCrc()
        {
            // Only the right side is paired, so only changes to CrcRight allow a new send.
            App.FoundationConfigurationManager.PairedHiSide = EnumEarSide.Right;
            App.DeviceInformationManager.FirmwareRevision = "3.0";
            App.ConfigFileManager.ConfigFile = new ConfigFile { CrcLeft = 1, CrcRight = 2001 };
            Tracker.TrackFirmwareVersion();
            Assert.Equal("3.0", Close()["ste.app.firmware"]);

            Activity.PerformResume();
            // The same Crc again sends nothing, and a change to CrcLeft on the unpaired side sends
            // nothing either, so this close is empty.
            Tracker.TrackFirmwareVersion();
            App.ConfigFileManager.ConfigFile.CrcLeft = 2;
            Tracker.TrackFirmwareVersion();
            Assert.Empty(Close());

            Activity.PerformResume();
            // A new right Crc, 2002, sends the revision again.
            App.ConfigFileManager.ConfigFile.CrcRight = 2002;
            Tracker.TrackFirmwareVersion();
            Assert.Equal("3.0", Close()["ste.app.firmware"]);
        }

        [Fact]
        public void SoundExposureIsAddedOnlyAfterTheLastTrackedDate()
        {
            var now = DateTime.Now;
            var today = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var yesterday = now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var entry = "~avg:60~max:80~low:1~mid:2~high:3";

            // The summary under today's key gets the Date today, then yesterday, then today. Only
            // the first is later than the last tracked date, so the pattern keeps a single entry.
            foreach (var date in new[] { today, yesterday, today })
            {
                App.Fb4HDataManager.Summaries[today] = new Fb4HSummary { Date = date, AveragedB = 60, MaximumdB = 80, Low = 1, Moderate = 2, High = 3 };
                Tracker.TrackSoundExposure();
            }

            Assert.Equal(today + entry, Close()["ste.app.sound_exposure"]);
        }

        [Fact]
        public void BeginModeAndStatisticsOffStopTheCallsThatCheckThem()
        {
            // Begin mode blocks the calls that check the mode. Pairing error, signal strength and
            // bonding attempts still send, and the -1 right RSSI is left out.
            App.FoundationConfigurationManager.AppMode = EnumAppMode.Begin;
            Tracker.TrackPairingSuccess();
            Tracker.TrackFirmwareVersion();
            Tracker.TrackSoundExposure();
            Tracker.TrackVolume(1, 2);
            Tracker.TrackIntelliZoom();
            Tracker.TrackRemoteMicrophone(true);
            Tracker.TrackTvTransmitter(true);
            Tracker.TrackCurrentScreen("Home");
            Tracker.TrackPairingError(EnumBlePairingStatus.Failure);
            Tracker.TrackHIRssiSignalStrength(-60, -1);
            Tracker.TrackHIBondingAttempts(true);

            var expected = new Dictionary<string, string>
            {
                { "ste.app.pairing_error", "Failure" },
                { "ste.app.signalstrength", "L:-60" },
                { "ste.app.bondingattempts", "successful" }
            };
            Assert.Equal(expected, Close());

            Activity.PerformResume();
            // Back in Normal mode, opting out blocks every call here, including those Begin mode
            // let through. Opting in again before the close does not restore them, so an empty
            // action is sent.
            App.FoundationConfigurationManager.AppMode = EnumAppMode.Normal;
            Tracker.DisableTracking();
            Tracker.TrackFirstLaunch();
            Tracker.TrackPairingError(EnumBlePairingStatus.Failure);
            Tracker.TrackHIRssiSignalStrength(-60, -1);
            Tracker.TrackHIBondingAttempts(true);
            Tracker.TrackMicMuteStatus(true);
            Tracker.EnableTracking();
            Assert.Empty(Close());
        }

        [Fact]
        public void CloseKeepsTheDataUntilTheAppModeIsAssigned()
        {
            // With the mode NotAssigned, the close sends nothing, yet the program is kept and sent
            // at the next close once the mode is Normal.
            App.FoundationConfigurationManager.AppMode = EnumAppMode.NotAssigned;
            Tracker.TrackProgram("Music");
            Assert.Null(Close());

            Activity.PerformResume();
            App.FoundationConfigurationManager.AppMode = EnumAppMode.Normal;
            Assert.Equal("Music", Close()["ste.app.program"]);
        }

        /// <summary>
        /// Right code 2 maps to 60 minutes. Right code 9 is unknown and maps to -1, so the
        /// configured code 1 is used instead, as 30 minutes. The left code 0, which would be 15
        /// minutes, is not used in either case.
        /// </summary>
        [Theory]
        [InlineData(0, 2, "60")]
        [InlineData(0, 9, "30")]
        public void LowBatteryIntervalTakesTheRightSideThenTheConfiguredOne(int leftCode, int rightCode, string expected)
        {
            App.FoundationConfigurationManager.LowBatteryInterval = 1;
            App.ActiveProgramInfoManager.LatestActiveProgramInfo[EnumEarSide.Left] = Info(leftCode, 0, 0, 0);
            App.ActiveProgramInfoManager.LatestActiveProgramInfo[EnumEarSide.Right] = Info(rightCode, 0, 0, 0);
            SetCurrentProgram(0);

            Tracker.TrackFirstLaunch();

            Assert.Equal(expected, Close()["ste.app.low_battery_interval"]);
        }

        [Theory]
        [InlineData(0, "Low")]
        [InlineData(1, "Medium")]
        public void BroadcastLevelFollowsTheGain(int gainIndex, string expected)
        {
            // GainArray's 0.25 is expected as Low and 0.5 as Medium.
            App.FoundationConfigurationManager.AcousticGain = AcousticConstants.GainArray[gainIndex];
            SetCurrentProgram(0);

            Tracker.TrackPairingSuccess();

            Assert.Equal(expected, Close()["ste.app.broadcast_level"]);
        }
    }
}
