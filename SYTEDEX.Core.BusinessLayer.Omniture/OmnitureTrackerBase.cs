/*
 * Collects usage analytics as key/value pairs in the in-memory LocalStorageAnalytics dictionary,
 * and every write goes through AddToLocalStorageAnalytics, which replaces any earlier value for
 * the key. Most public Track methods first return early unless IsUsageStatisticsEnabled is set,
 * and most also skip the Begin app mode. TrackFirstLaunch and TrackPairingSuccess record a
 * snapshot of the current settings: coupling, broadcast level, battery interval, per-ear volume
 * and tinnitus values, sound balance and spatial span. Per-ear values come from the latest active
 * program info in Normal mode and from the stored Program in Offline mode. Repeated events build
 * up history strings instead of single values: "~" separates boolean events, while "|" separates
 * hearing instrument values, bonding attempts, screens and daily exposure entries. Subclasses
 * supply the launch, close and enable/disable behaviour and must set the protected dependency
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using BluetoothLE.Core.BusinessLayer.Utilities;
using SYTEDEX.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.Manager;

namespace SYTEDEX.Core.BusinessLayer.Omniture
{
    /// <summary>
    /// Generates and Tracks Omniture Screen data based on its inputs
    /// </summary>
    public abstract class OmnitureTrackerBase
    {
        #region Protected Properties

        /// <summary>
        /// Gives the latest active program info keyed by ear side, which is read for the battery
        /// interval, volume, tinnitus and span. This class never assigns any of the protected
        /// dependency fields below and uses them without null checks, so a subclass must set them
        /// before any Track call.
        /// </summary>
        protected IActiveProgramInfoManager ActiveProgramInfoManager;

        /// <summary>
        /// Supplies the config file, which holds the coupled/decoupled flag, the left and right
        /// instrument names and the per-side CRC values used by IsCrcChanged.
        /// </summary>
        protected IConfigFileManager ConfigFileManager;

        /// <summary>
        /// App-wide settings read on almost every path. AppMode chooses the Begin, Normal and
        /// Offline branches, and the same object supplies the language, brand, gain, paired side,
        /// current program and fallback battery interval.
        /// </summary>
        protected IFoundationConfigurationManager FoundationConfigurationManager;

        /// <summary>
        /// Holds IsUsageStatisticsEnabled, the switch checked before most writes into the analytics
        /// dictionary.
        /// </summary>
        protected IConfigurationManager ConfigurationManager;

        /// <summary>
        /// Stores the last seen CRC as a string under OmnitureScreenKeys.CrcSharedPreferenceTag, so
        /// the stored value persists between calls of IsCrcChanged.
        /// </summary>
        protected ISharedPreference SharedPreference;

        /// <summary>
        /// Supplies the firmware revision string recorded when the CRC changes.
        /// </summary>
        protected IDeviceInformationManager DeviceInformationManager;

        /// <summary>
        /// Resolves FoundationConfigurationManager.CurrentProgram to a Program whose stored volume
        /// and tinnitus values are used in Offline mode.
        /// </summary>
        protected IProgramManager ProgramManager;

        /// <summary>
        /// Returns the daily sound exposure summary read by TrackSoundExposure.
        /// </summary>
        protected IFb4HDataManager FitbitDataManager;

        /// <summary>
        /// Converts between DateTime values and the date strings used by the exposure summary.
        /// </summary>
        protected Fb4HUtils Fb4HUtils;

        /// <summary>
        /// Maps a raw low battery interval setting to the value that is tracked.
        /// </summary>
        protected BleUtilities BleUtilities;

        /// <summary>
        /// Supplies the current sound balance value and current program, which feed the sound
        /// balance slider value.
        /// </summary>
        protected IHiStatus HiStatus;

        /// <summary>
        /// Turns the sound balance value and the program's SoundControlShape into the slider
        /// position stored under ste.app.sound_balance.
        /// </summary>
        protected CommandUtils CommandUtils;

        #endregion

        #region Properties

        /// <summary>
        /// Stores data that will be passed locally to Analytics system.
        /// </summary>
        protected IDictionary<string, object> LocalStorageAnalytics = new Dictionary<string, object>();

        /// <summary>
        /// This class never calls the four abstract members itself; the concrete tracker decides
        /// what they do.
        /// </summary>
        public abstract void TrackLaunch(object context);

        public abstract void TrackClose();

        public abstract void EnableTracking();

        public abstract void DisableTracking();

        /// <summary>
        /// Supplies the CRC preference tag and the success and failure tokens for bonding attempts.
        /// It is public, is never assigned here and is used without a null check.
        /// </summary>
        public OmnitureScreenKeys OmnitureScreenKeys;

        #endregion

        /// <summary>
        /// Records a full snapshot of settings. At the top it checks only the statistics switch, so
        /// in Begin mode it still writes language, brand, flight mode, pairing result, tracking
        /// status and system sounds. The helpers it calls (TrackCoupling, TrackBroadcastLevel,
        /// TrackVolume and the rest) return early in Begin mode, so those keys are skipped there.
        /// </summary>
        public virtual void TrackFirstLaunch()
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled)
            {
                return;
            }
            // Read once and passed to TrackCoupling.
            var configFile = ConfigFileManager.GetConfigFile();


            AddToLocalStorageAnalytics("ste.app.language", FoundationConfigurationManager.Language.ToString());
            AddToLocalStorageAnalytics("ste.app.brand", FoundationConfigurationManager.AppBrand.ToString());
            // The flag is 1 only when the app is Offline and the instrument is not in RF state.
            // For example, Offline with IsHiInRfState false gives 1, while Normal mode gives 0
            // whatever the RF state.
            AddToLocalStorageAnalytics("ste.app.flight_mode", (FoundationConfigurationManager.IsHiInRfState || EnumAppMode.Offline != FoundationConfigurationManager.AppMode) ? 0 : 1);
            // The pairing result comes from the mode alone: Normal gives "Pairing Success" and any
            // other mode gives "Pairing Failure". A later TrackPairingError overwrites this key
            // with the enum name.
            AddToLocalStorageAnalytics("ste.app.pairing_error", EnumAppMode.Normal == FoundationConfigurationManager.AppMode ? "Pairing Success" : "Pairing Failure");    // Pairing Error Tracking
            // Always 1 at this point, because the method has already returned when statistics are
            // off.
            AddToLocalStorageAnalytics("ste.app.tracking_status", ConfigurationManager.IsUsageStatisticsEnabled ? 1 : 0);   // App Tracking Status  
            TrackCoupling(configFile);

            string broadcastLevel;
            // The gain is compared for exact equality with the first two GainArray entries. Any
            // other gain, including one not in the array, is reported as "High".
            if (FoundationConfigurationManager.AcousticGain == AcousticConstants.GainArray[0])
            {
                broadcastLevel = "Low";
            }
            else if(FoundationConfigurationManager.AcousticGain == AcousticConstants.GainArray[1])
            {
                broadcastLevel = "Medium";
            }
            else
            {
                broadcastLevel = "High";
            }

            TrackBroadcastLevel(broadcastLevel);

            // Uses the interval read from connected instruments when it is available and the
            // configured interval otherwise; see GetLowBatteryInterval.
            TrackLowBatteryInterval(GetLowBatteryInterval());
            // Each snapshot resets system_sounds to an empty string.
            AddToLocalStorageAnalytics("ste.app.system_sounds", string.Empty);

            // The program can be null. GetVolumeValues and GetTinnitusValues read it only in
            // Offline mode and check it for null there.
            var program = ProgramManager.GetProgram(FoundationConfigurationManager.CurrentProgram);
            var volumeLeft = -1;
            var volumeRight = -1;
            // The out parameters overwrite the -1 initialisers. A side left at -1 has no value,
            // and SaveHiPatternsForLeftAndRight keeps that side's stored pattern unchanged.
            GetVolumeValues(program, out volumeLeft, out volumeRight);

            var tinnitusLeft = -1;
            var tinnitusRight = -1;
            GetTinnitusValues(program, out tinnitusLeft, out tinnitusRight);

            // Computed before any of the three tracking calls, from the status object's current
            // balance and its current program's shape.
            int scValue = CommandUtils.GetSoundBalanceSliderValue(this.HiStatus.CurrentSoundBalanceValue,
                                                                 this.HiStatus.CurrentProgram.SoundControlShape);

            // Volume and therapy values are appended to the stored left/right patterns, while the
            // sound balance overwrites its key.
            TrackVolume(volumeLeft, volumeRight);
            TrackTherapySignal(tinnitusLeft, tinnitusRight);
            TrackSoundBalance(scValue);
            // Resets the spatial configurator type to "Auto" on each snapshot;
            // TrackSpatialConfigurator(EnumSlnfState) overwrites it later.
            AddToLocalStorageAnalytics("ste.app.spatial_configurator_type", "Auto");
            // Overwrites any span already stored by TrackSpatialConfigurator(int).
            TrackIntelliZoom();

        }

        /// <summary>
        /// In Normal mode the interval is read from the active program info. The right side is
        /// assigned after the left, so when both are present the right value is returned. With only
        /// the left present, the left value is returned. If the result is still -1 (not Normal
        /// mode, no info, or a mapped value of -1), the configured interval is mapped instead.
        /// </summary>
        private int GetLowBatteryInterval()
        {
            int lowBatteryInterval = -1;

            if (EnumAppMode.Normal == FoundationConfigurationManager.AppMode)
            {
                Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfo = ActiveProgramInfoManager.GetLatestActiveProgramInfo();
                ActiveProgramInfo activeProgramInfoLeft = null;
                ActiveProgramInfo activeProgramInfoRight = null;
                // A null or empty dictionary leaves both sides null, so control falls through to
                // the configured fallback.
                if (activeProgramInfo != null && activeProgramInfo.Count != 0)
                {
                    activeProgramInfo.TryGetValue(EnumEarSide.Left, out activeProgramInfoLeft);
                    activeProgramInfo.TryGetValue(EnumEarSide.Right, out activeProgramInfoRight);
                }

                if (null != activeProgramInfoLeft)
                {
                    //Low Battery state chages based on HA side. For HA const is considered.
                    lowBatteryInterval = BleUtilities.GetLowBatteryIntervalValue(activeProgramInfoLeft.PowerManagement.LowBatteryInterval);
                }

                if (null != activeProgramInfoRight)
                {
                    //Low Battery state chages based on HA side. For HA const is considered.
                    lowBatteryInterval = BleUtilities.GetLowBatteryIntervalValue(activeProgramInfoRight.PowerManagement.LowBatteryInterval);
                }
            }

            // Also reached when a side's mapped value is itself -1, so the fallback replaces it.
            if (-1 == lowBatteryInterval)
            {
                //Low Battery state chages based on HA side. For HA const is considered.
                lowBatteryInterval = BleUtilities.GetLowBatteryIntervalValue(FoundationConfigurationManager.LowBatteryInterval);
            }

            return lowBatteryInterval;
        }

        /// <summary>
        /// Compares the CRC for the paired side with the stored one. When they differ, or nothing
        /// is stored, it saves the new CRC and returns true, so a second call with the same CRC
        /// returns false. Example: with "1234" stored, a CRC of 1234 gives false, while a CRC of 99
        /// stores "99" and gives true. A stored string that is not numeric makes Convert.ToInt32
        /// throw.
        /// </summary>
        private bool IsCrcChanged()
        {
            int crc = GetCrcForPairedEarSide();

            var crcSharedPref = SharedPreference.GetValue(OmnitureScreenKeys.CrcSharedPreferenceTag);

            if (!string.IsNullOrEmpty(crcSharedPref) && Convert.ToInt32(crcSharedPref) == crc)
            {
                return false;
            }
            else
            {
                SharedPreference.SetValue(OmnitureScreenKeys.CrcSharedPreferenceTag, crc.ToString());
                return true;
            }
        }

        /// <summary>
        /// Both and Left read CrcLeft, and Right reads CrcRight. Any other PairedHiSide value
        /// returns 0 without reading the config file.
        /// </summary>
        private int GetCrcForPairedEarSide()
        {
            var crc = 0;
            switch (FoundationConfigurationManager.PairedHiSide)
            {
                case EnumEarSide.Both:
                    crc = ConfigFileManager.GetConfigFile().CrcLeft;
                    break;
                case EnumEarSide.Left:
                    crc = ConfigFileManager.GetConfigFile().CrcLeft;
                    break;
                case EnumEarSide.Right:
                    crc = ConfigFileManager.GetConfigFile().CrcRight;
                    break;
            }
            return crc;
        }

        /// <summary>
        /// Tracks firmware for left or right HI or for both HI if they have the same firmware version
        /// </summary>
        public void TrackFirmwareVersion()
        {
            // Short-circuit evaluation keeps IsCrcChanged, and its write to the shared preference,
            // from running in Begin mode or with statistics off. Because IsCrcChanged records the
            // new CRC, two calls in a row add the firmware entry only once.
            if (EnumAppMode.Begin == FoundationConfigurationManager.AppMode || !ConfigurationManager.IsUsageStatisticsEnabled)
                return;
            if (IsCrcChanged())
            {
                AddToLocalStorageAnalytics("ste.app.firmware", DeviceInformationManager.FirmwareRevision);
            }
        }

        /// <summary>
        /// Gets the current volume position for each ear. Normal mode reads
        /// UserControl.CurrentVcPosition from the latest active program info. Offline mode reads
        /// the program's stored values for the paired side, where Both or any value other than Left
        /// and Right sets both sides. Any other mode leaves both values at -1.
        /// </summary>
        private void GetVolumeValues(Program program, out int volumeLeft, out int volumeRight)
        {
            volumeLeft = -1;
            volumeRight = -1;

            if (EnumAppMode.Normal == FoundationConfigurationManager.AppMode)
            {
                Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfo = ActiveProgramInfoManager.GetLatestActiveProgramInfo();
                ActiveProgramInfo activeProgramInfoLeft = null;
                ActiveProgramInfo activeProgramInfoRight = null;
                if (activeProgramInfo != null && activeProgramInfo.Count != 0)
                {
                    activeProgramInfo.TryGetValue(EnumEarSide.Left, out activeProgramInfoLeft);
                    activeProgramInfo.TryGetValue(EnumEarSide.Right, out activeProgramInfoRight);
                }

                if (activeProgramInfoLeft != null)
                {
                    volumeLeft = activeProgramInfoLeft.UserControl.CurrentVcPosition;
                }

                if (activeProgramInfoRight != null)
                {

                    volumeRight = activeProgramInfoRight.UserControl.CurrentVcPosition;
                }
            }
            else
            {
                // Offline mode with a null program, and modes other than Normal or Offline, keep
                // both sides at -1.
                if (EnumAppMode.Offline == FoundationConfigurationManager.AppMode && program != null)
                {
                    if (FoundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                    {
                        volumeLeft = program.VcValueLeft;
                    }
                    else if (FoundationConfigurationManager.PairedHiSide == EnumEarSide.Right)
                    {
                        volumeRight = program.VcValueRight;
                    }
                    else
                    {
                        volumeLeft = program.VcValueLeft;
                        volumeRight = program.VcValueRight;
                    }

                }

            }
        }

        /// <summary>
        /// Follows the same rules as GetVolumeValues, but reads UserControl.TinnitusVc in Normal
        /// mode and the program's TinnitusValueLeft/Right in Offline mode.
        /// </summary>
        private void GetTinnitusValues(Program program, out int tinnitusLeft, out int tinnitusRight)
        {
            tinnitusLeft = -1;
            tinnitusRight = -1;

            if (EnumAppMode.Normal == FoundationConfigurationManager.AppMode)
            {
                Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfo = ActiveProgramInfoManager.GetLatestActiveProgramInfo();
                ActiveProgramInfo activeProgramInfoLeft = null;
                ActiveProgramInfo activeProgramInfoRight = null;
                if (activeProgramInfo != null && activeProgramInfo.Count != 0)
                {
                    activeProgramInfo.TryGetValue(EnumEarSide.Left, out activeProgramInfoLeft);
                    activeProgramInfo.TryGetValue(EnumEarSide.Right, out activeProgramInfoRight);
                }
                if (activeProgramInfoLeft != null)
                {
                    tinnitusLeft = activeProgramInfoLeft.UserControl.TinnitusVc;
                }

                if (activeProgramInfoRight != null)
                {
                    tinnitusRight = activeProgramInfoRight.UserControl.TinnitusVc;
                }
            }
            else
            {
                if (EnumAppMode.Offline == FoundationConfigurationManager.AppMode && program != null)
                {
                    if (FoundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
                    {
                        tinnitusLeft = program.TinnitusValueLeft;
                    }
                    else if (FoundationConfigurationManager.PairedHiSide == EnumEarSide.Right)
                    {
                        tinnitusRight = program.TinnitusValueRight;
                    }
                    else
                    {
                        tinnitusLeft = program.TinnitusValueLeft;
                        tinnitusRight = program.TinnitusValueRight;
                    }

                }

            }
        }

        /// <summary>
        /// Unlike most Track methods, this one is not skipped in Begin mode, so pairing failures
        /// are recorded before pairing completes. It overwrites the key with the enum name.
        /// </summary>
        public void TrackPairingError(EnumBlePairingStatus pairingError)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled)
            {
                return;
            }
            AddToLocalStorageAnalytics("ste.app.pairing_error", pairingError.ToString());

        }

        /// <summary>
        /// Writes the snapshot part of TrackFirstLaunch, skipping language, brand, flight mode,
        /// pairing result and tracking status. It returns in Begin mode, and its battery key and
        /// value differ from those of TrackFirstLaunch.
        /// </summary>
        public virtual void TrackPairingSuccess()
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            var configFile = ConfigFileManager.GetConfigFile();


            TrackCoupling(configFile);

            string broadcastLevel;
            if (FoundationConfigurationManager.AcousticGain == AcousticConstants.GainArray[0])
            {
                broadcastLevel = "Low";
            }
            else if (FoundationConfigurationManager.AcousticGain == AcousticConstants.GainArray[1])
            {
                broadcastLevel = "Medium";
            }
            else
            {
                broadcastLevel = "High";
            }

            TrackBroadcastLevel(broadcastLevel);

            // Stores the raw configured interval under low_battery_status, without mapping it
            // through BleUtilities and separately from the low_battery_interval key.
            AddToLocalStorageAnalytics("ste.app.low_battery_status", FoundationConfigurationManager.LowBatteryInterval);
            AddToLocalStorageAnalytics("ste.app.system_sounds", string.Empty);

            var program = ProgramManager.GetProgram(FoundationConfigurationManager.CurrentProgram);
            int volumeLeft = -1;
            int volumeRight = -1;
            GetVolumeValues(program, out volumeLeft, out volumeRight);


            int tinnitusLeft = -1;
            int tinnitusRight = -1;
            GetTinnitusValues(program, out tinnitusLeft, out tinnitusRight);

            int scValue = CommandUtils.GetSoundBalanceSliderValue(this.HiStatus.CurrentSoundBalanceValue,
                                                                 this.HiStatus.CurrentProgram.SoundControlShape);

            TrackVolume(volumeLeft, volumeRight);
            TrackTherapySignal(tinnitusLeft, tinnitusRight);
            TrackSoundBalance(scValue);

            AddToLocalStorageAnalytics("ste.app.spatial_configurator_type", "Auto");
            TrackIntelliZoom();
        }

        /// <summary>
        ///  Driving variable is LocalStorageAnalytics[ste.app.sound_exposure_last_tracked]
        /// </summary>
        public void TrackSoundExposure()
        {
            // Any exception, for example ParseExact failing on a stored date or a null summary
            // date, is caught and ignored, so the method simply returns.
            try
            {
                string dateOnlyFormat = "yyyy-MM-dd"; // ISO 8601
                if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
                {
                    return;
                }

                StringBuilder soundExposure = new StringBuilder();
                // This equals DateTime.MinValue, so on the first run any summary date compares as
                // later.
                DateTime prevDateOnly = new DateTime(1, 1, 1); //null equivalent
                if (LocalStorageAnalytics.ContainsKey("ste.app.sound_exposure_last_tracked"))
                {
                    // Read back with the same yyyy-MM-dd invariant-culture format used when it is
                    // written below, so the stored and parsed forms agree.
                    prevDateOnly = DateTime.ParseExact(LocalStorageAnalytics["ste.app.sound_exposure_last_tracked"].ToString(), dateOnlyFormat, CultureInfo.InvariantCulture);
                }

                // Only the summary for today's date is requested.
                var summary = FitbitDataManager.GetFb4HSummary(Fb4HUtils.GetDateString(DateTime.Now));
                if (null != summary)
                {
                    // Each entry has the form "<date>~avg:<a>~max:<m>~low:<l>~mid:<md>~high:<h>",
                    // and entries are joined by "|".
                    DateTime lastExposureDateOnly = Fb4HUtils.GetDateObject(summary.Date);

                    // Only a summary dated after the last tracked date is appended, so a day is
                    // added once.
                    if (lastExposureDateOnly > prevDateOnly)
                    {
                        if (LocalStorageAnalytics.ContainsKey("ste.app.sound_exposure"))
                        {
                            // Appends to the existing history; for example, a stored "E1" becomes
                            // "E1|E2".
                            soundExposure.Append(LocalStorageAnalytics["ste.app.sound_exposure"] + "|" +
                                                summary.Date + "~avg:"
                                                + summary.AveragedB
                                                + "~max:" + summary.MaximumdB
                                                + "~low:" + summary.Low
                                                + "~mid:" + summary.Moderate
                                                + "~high:" + summary.High);
                        }
                        else
                        {
                            soundExposure.Append(summary.Date + "~avg:"
                                                + summary.AveragedB
                                                + "~max:" + summary.MaximumdB
                                                + "~low:" + summary.Low
                                                + "~mid:" + summary.Moderate
                                                + "~high:" + summary.High);
                        }
                        AddToLocalStorageAnalytics("ste.app.sound_exposure", soundExposure.ToString());

                        // Records the summary's date. A second call on the same day with the same
                        // summary date fails the comparison above and appends nothing.
                        AddToLocalStorageAnalytics("ste.app.sound_exposure_last_tracked", lastExposureDateOnly.ToString(dateOnlyFormat));
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Adds the values to the left/right volume pattern under ste.app.sound_volume instead of
        /// replacing it.
        /// </summary>
        public void TrackVolume(int left, int right)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            SaveHiPatternsForLeftAndRight(left, right, "ste.app.sound_volume");
        }

        public void TrackProgram(string programName)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            AddToLocalStorageAnalytics("ste.app.program", programName);
        }

        /// <summary>
        /// A value of -1 is ignored. Any other value overwrites the stored span.
        /// </summary>
        public void TrackSpatialConfigurator(int iZoom)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            if (iZoom != -1)
            {
                AddToLocalStorageAnalytics("ste.app.spatial_configurator_span", iZoom);
            }
        }

        public void TrackSpatialConfigurator(EnumSlnfState slnf)
        {
            // Starts as "Auto", so an enum value not listed in the switch is recorded as "Auto".
            string slnfState = "Auto";
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            switch (slnf)
            {
                case EnumSlnfState.Auto:
                    slnfState = "Auto";
                    break;

                case EnumSlnfState.Front:
                    slnfState = "Front";
                    break;

                case EnumSlnfState.Rear:
                    slnfState = "Rear";
                    break;

                case EnumSlnfState.Left:
                    slnfState = "Left";
                    break;

                case EnumSlnfState.Right:
                    slnfState = "Right";
                    break;

                default:
                    break;
            }
            AddToLocalStorageAnalytics("ste.app.spatial_configurator_type", slnfState);
        }

        public void TrackTherapySignal(int left, int right)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            SaveHiPatternsForLeftAndRight(left, right, "ste.app.therapy_signal");
        }

        /// <summary>
        /// Overwrites the stored slider value instead of building a history.
        /// </summary>
        public void TrackSoundBalance(int scValue)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            AddToLocalStorageAnalytics("ste.app.sound_balance", scValue);
        }

        /// <summary>
        /// Overwrites the stored interval; TrackFirstLaunch calls this with the value from
        /// GetLowBatteryInterval.
        /// </summary>
        public void TrackLowBatteryInterval(int lowBatteryInterval)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            AddToLocalStorageAnalytics("ste.app.low_battery_interval", lowBatteryInterval);
        }

        public void TrackFitBit()
        {
            if (ConfigurationManager.IsUsageStatisticsEnabled && EnumAppMode.Begin != FoundationConfigurationManager.AppMode)
            {
                return;
            }
        }

        public void TrackBroadcastLevel(string broadcastLevel)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            AddToLocalStorageAnalytics("ste.app.broadcast_level", broadcastLevel);
        }

        public void TrackSystemSettings()
        {
            if (ConfigurationManager.IsUsageStatisticsEnabled && EnumAppMode.Begin != FoundationConfigurationManager.AppMode)
            {
                return;
            }
        }

        /// <summary>
        /// Method to Track the Coupled / Decoupled State
        /// </summary>
        /// <param name="configFile"></param>
        private void TrackCoupling(ConfigFile configFile)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            // Overwrites the coupling state each time, taken from the config file's VcDecoupled
            // flag.
            AddToLocalStorageAnalytics("ste.app.ha_coupled_decoupled", configFile.VcDecoupled ? "decoupled" : "coupled");

            if (FoundationConfigurationManager.PairedHiSide == EnumEarSide.Left)
            {
                AddToLocalStorageAnalytics("ste.app.ha_left_right", "L:" + configFile.HiNameLeft);
            }
            else if (EnumEarSide.Right == FoundationConfigurationManager.PairedHiSide)
            {
                AddToLocalStorageAnalytics("ste.app.ha_left_right", "R:" + configFile.HiNameRight);
            }
            else
            {
                // Both, or any value other than Left and Right, records both names, for example
                // "L:<left name>, R:<right name>".
                AddToLocalStorageAnalytics("ste.app.ha_left_right", "L:" + configFile.HiNameLeft + ", R:" + configFile.HiNameRight);
            }
        }

        /// <summary>
        /// Keeps a history per ear in the form "L:a|b~R:c|d", with the left pattern before "~" and
        /// the right pattern after it. Each call appends one value per side, a side passed as -1 is
        /// unchanged, and nothing is written when both are -1. Example: with no stored value, (3,5)
        /// gives "L:3~R:5"; then (4,-1) gives "L:3|4~R:5"; then (-1,6) gives "L:3|4~R:5|6". The
        /// side values are integers, so "L" and "R" can appear only as side prefixes.
        /// </summary>
        private void SaveHiPatternsForLeftAndRight(int left, int right, string dictionaryKey)
        {
            string localValue = string.Empty;

            if (LocalStorageAnalytics.ContainsKey(dictionaryKey))
            {

                localValue = LocalStorageAnalytics[dictionaryKey].ToString();
                string existingValue = LocalStorageAnalytics[dictionaryKey].ToString();
                // If the key holds an empty string, nothing is written for this call.
                if (!string.IsNullOrEmpty(existingValue))
                {
                    if (-1 != left)
                    {
                        // If a left pattern exists, the new value goes just before "~" when a
                        // right pattern follows it, and at the end of the string otherwise.
                        if (existingValue.Contains("L"))
                        {
                            int tildeIndex = existingValue.IndexOf('~');
                            if (-1 == tildeIndex)
                            {
                                localValue = localValue + "|" + left; // P1|P2|P3|P4|P5|L:1                              
                            }
                            else
                            {
                                string startString = existingValue.Substring(0, tildeIndex) + "|" + left;
                                string endString = existingValue.Substring(tildeIndex, existingValue.Length - tildeIndex);
                                localValue = startString + endString; // P1|P2|P3|P4|P5~R:P1|P2|P3|P4|P5
                            }
                        }
                        else
                        {
                            // With no left pattern yet, a new "L:x" is started and the whole
                            // existing right pattern is kept after "~".
                            localValue = "L:" + left; //L:11
                            if (existingValue.Contains("R"))
                            {
                                localValue = localValue + "~" + existingValue;  // L:11~R:P1|P2|P3|P4|P5
                            }
                        }
                    }

                    if (-1 != right)
                    {
                        if (localValue.Contains("R")) // We might have appended left value already, so the check is localValue.Contains("R") instead of existingValue
                        {
                            localValue = localValue + "|" + right;
                        }
                        else
                        {
                            localValue = localValue + "~R:" + right;    // L:P1|P2|P3|P4|P5~R:10
                        }
                    }
                    // Only L or only R. Don't append ~
                    if (localValue.Contains("~"))
                    {
                        // A '~' with no right pattern after it, or no left pattern before it, is
                        // cut off. A side passed as -1 keeps its stored pattern. For example,
                        // (-1, 5) on "L:1~R:2" gives "L:1~R:2|5".
                        if (!localValue.Contains("R"))
                        {
                            localValue = localValue.Substring(0, localValue.IndexOf("~"));   // If only L then no ~
                        }

                        if (!localValue.Contains("L"))
                        {
                            localValue = localValue.Substring(localValue.IndexOf("~") + 1, localValue.Length - localValue.IndexOf("~") - 1);  // If only R then no ~
                        }
                    }

                    // When both sides are -1, the stored value is left untouched.
                    if (-1 != left || -1 != right)
                    {
                        AddToLocalStorageAnalytics(dictionaryKey, localValue);
                    }
                }
            }
            else
            {
                // Nothing was appended for any field
                if (-1 != left)
                {
                    // For a new key, each side gets its own prefix and "~" is added only when both
                    // sides are present; for example, (-1,5) gives "R:5".
                    localValue = "L:" + left; //L:11
                }
                if (-1 != right)
                {

                    if (localValue.Length > 0)
                    {
                        localValue = localValue + "~";
                    }
                    localValue = localValue + "R:" + right;
                }

                if (-1 != left || -1 != right)
                {
                    AddToLocalStorageAnalytics(dictionaryKey, localValue);
                }
            }

        }

        /// <summary>
        /// Unlike the volume and tinnitus helpers, this reads the active program info in every mode
        /// except Begin, Offline included. The left side is used first, then the right. With
        /// neither, a fixed value of 7 is stored.
        /// </summary>
        public void TrackIntelliZoom()
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }

            var activeProgram = ActiveProgramInfoManager.GetLatestActiveProgramInfo();
            ActiveProgramInfo activeProgramInfoLeft = null;
            ActiveProgramInfo activeProgramInfoRight = null;
            if (activeProgram != null && activeProgram.Count != 0)
            {
                activeProgram.TryGetValue(EnumEarSide.Left, out activeProgramInfoLeft);
                activeProgram.TryGetValue(EnumEarSide.Right, out activeProgramInfoRight);
            }
            if (activeProgramInfoLeft != null)
            {
                AddToLocalStorageAnalytics("ste.app.spatial_configurator_span", activeProgramInfoLeft.UserControl.IntelliZoom);  // Intellizoom as in Xml
            }
            else if (activeProgramInfoRight != null)
            {
                AddToLocalStorageAnalytics("ste.app.spatial_configurator_span", activeProgramInfoRight.UserControl.IntelliZoom);  // Intellizoom as in Xml
            }
            else
            {
                AddToLocalStorageAnalytics("ste.app.spatial_configurator_span", 7); // InitialValue
            }
        }

        /// <summary>
        /// Builds a history of "1"/"0" values joined by "~"; for example, true, false, true gives
        /// "1~0~1". An empty stored value restarts the history without a leading "~".
        /// </summary>
        public void TrackRemoteMicrophone(bool activated)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            if (LocalStorageAnalytics.ContainsKey("ste.app.remotemic"))
            {
                var sLocalRemoteMic = LocalStorageAnalytics["ste.app.remotemic"].ToString();

                if (sLocalRemoteMic == null)
                {
                    sLocalRemoteMic = string.Empty;
                }
                if (sLocalRemoteMic.Length > 0)
                {
                    sLocalRemoteMic = sLocalRemoteMic + "~" + ((activated == true) ? "1" : "0");    // 0/1 ~ 0/1
                }
                else
                {
                    sLocalRemoteMic = ((activated == true) ? "1" : "0"); // 0/1
                }
                AddToLocalStorageAnalytics("ste.app.remotemic", sLocalRemoteMic);
            }
            else
            {
                AddToLocalStorageAnalytics("ste.app.remotemic", ((activated == true) ? "1" : "0"));
            }

        }

        /// <summary>
        /// Follows the same "~"-joined "1"/"0" history as TrackRemoteMicrophone, under
        /// ste.app.volumemute.
        /// </summary>
        public void TrackMicMuteStatus(bool micMuteStatus)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            if (LocalStorageAnalytics.ContainsKey("ste.app.volumemute"))
            {
                var sMicMute = LocalStorageAnalytics["ste.app.volumemute"].ToString();

                if (sMicMute == null)
                {
                    sMicMute = string.Empty;
                }
                if (sMicMute.Length > 0)
                {
                    sMicMute = sMicMute + "~" + ((micMuteStatus == true) ? "1" : "0");    // 0/1 ~ 0/1
                }
                else
                {
                    sMicMute = ((micMuteStatus == true) ? "1" : "0"); // 0/1
                }
                AddToLocalStorageAnalytics("ste.app.volumemute", sMicMute);
            }
            else
            {
                AddToLocalStorageAnalytics("ste.app.volumemute", ((micMuteStatus == true) ? "1" : "0"));
            }
        }

        /// <summary>
        /// This method and the six after it only choose a key; AddKeyValueToLocalStorageAnalytics
        /// checks the statistics switch and the mode and appends the value.
        /// </summary>
        public void TrackSystemSoundsProgramChange(bool systemSoundStatus)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.systemsounds_programchange", systemSoundStatus);
        }

        public void TrackSystemSoundsVcChange(bool systemSoundStatus)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.systemsounds_vcchange", systemSoundStatus);
        }

        public void TrackSystemSoundsVcLimit(bool systemSoundStatus)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.systemsounds_vclimit", systemSoundStatus);
        }

        public void TrackSystemSoundsVcPowerOnPosition(bool systemSoundStatus)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.systemsounds_vcpoweronposition", systemSoundStatus);
        }

        public void TrackSystemSoundsLowBattery(bool systemSoundStatus)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.systemsounds_lowbattery", systemSoundStatus);
        }

        public void TrackTvTransmitter(bool activated)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.tvtransmitter", activated);
        }

        public void TrackStreamlineMic(bool activated)
        {
            AddKeyValueToLocalStorageAnalytics("ste.app.streamlinemic", activated);
        }

        /// <summary>
        /// Appends "1" or "0" to the key's history, joined by "~". For example, a stored "1" and a
        /// status of false give "1~0". A missing key or an empty stored value starts the history
        /// with the single digit.
        /// </summary>
        private void AddKeyValueToLocalStorageAnalytics(string key, bool status)
        {
            //Do the tracking only if Tracking has been ON from app launch to Completed pairing
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            var sStatus = status == true ? "1" : "0";
            if (LocalStorageAnalytics.ContainsKey(key))
            {
                var sLocalStatus = LocalStorageAnalytics[key].ToString();

                if (sLocalStatus == null)
                {
                    sLocalStatus = string.Empty;
                }
                if (sLocalStatus.Length > 0)
                {
                    sLocalStatus = sLocalStatus + "~" + sStatus;
                }
                else
                {
                    sLocalStatus = sStatus;
                }
                AddToLocalStorageAnalytics(key, sLocalStatus);
            }
            else
            {
                AddToLocalStorageAnalytics(key, sStatus);
            }
        }

        /// <summary>
        /// Created on first use by TrackCurrentScreen. As a set it keeps each title once per batch,
        /// and its enumeration order is not defined, so the joined string's order is not
        /// guaranteed.
        /// </summary>
        public HashSet<string> ScreenTrackingSet;

        /// <summary>
        /// Only collects the title. The screen list reaches the analytics dictionary when
        /// AddScreenViewsToTrackingData is called.
        /// </summary>
        public void TrackCurrentScreen(string screenTitle)
        {
            if (!ConfigurationManager.IsUsageStatisticsEnabled || EnumAppMode.Begin == FoundationConfigurationManager.AppMode)
            {
                return;
            }
            if (ScreenTrackingSet == null)
            {
                ScreenTrackingSet = new HashSet<string>();
            }
            ScreenTrackingSet.Add(screenTitle);
        }


        /// <summary>
        /// Writes the collected screen titles to the analytics data.
        /// </summary>
        public void AddScreenViewsToTrackingData()
        {
            // This method does not check the statistics switch or the mode, but titles are only
            // collected while tracking is allowed. Example: {"Home","Settings"} gives
            // "Home|Settings".
            if (ScreenTrackingSet != null)
            {
                StringBuilder screenTrackingStr = new StringBuilder();
                foreach (var title in ScreenTrackingSet)
                {
                    if (screenTrackingStr.Length == 0)
                    {
                        screenTrackingStr.Append(title);
                    }
                    else
                    {
                        screenTrackingStr.Append("|" + title);
                    }
                }
                if (!string.IsNullOrEmpty(screenTrackingStr.ToString()))
                {
                    // The set is cleared only when something was joined, and the key is
                    // overwritten, so each call replaces the previous batch instead of adding to
                    // it.
                    ScreenTrackingSet.Clear();
                    AddToLocalStorageAnalytics("ste.app.screen", screenTrackingStr.ToString());
                }
            }
        }

        //Replacement for Add
        protected void AddToLocalStorageAnalytics(string key, object value)
        {
            // Removing and then adding has the same effect as an indexer assignment: it never
            // throws on a duplicate key and always leaves the newest value.
            if (LocalStorageAnalytics.ContainsKey(key))
            {
                LocalStorageAnalytics.Remove(key);
                LocalStorageAnalytics.Add(key, value);
            }
            else
            {
                LocalStorageAnalytics.Add(key, value);
            }
        }

        /// <summary>
        /// Method to track the signal strength of the left and right HI
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public void TrackHIRssiSignalStrength(int left, int right)
        {
            // Checks only the statistics switch, so signal strength is also recorded in Begin
            // mode. It uses the same L/R pattern format as volume.
            if (!ConfigurationManager.IsUsageStatisticsEnabled)
            {
                return;
            }
            SaveHiPatternsForLeftAndRight(left, right, "ste.app.signalstrength");
        }

        /// <summary>
        /// Method to Track the bonding attempts
        /// </summary>
        /// <param name="successful"></param>
        public void TrackHIBondingAttempts(bool successful)
        {
            // Appends a success or failure token from OmnitureScreenKeys, joined by "|"; for
            // example, failure, failure, success gives "<fail>|<fail>|<success>". Like
            // TrackHIRssiSignalStrength, it is not skipped in Begin mode.
            if (!ConfigurationManager.IsUsageStatisticsEnabled)
            {
                return;
            }
            var localValue = new StringBuilder();

            if (LocalStorageAnalytics.ContainsKey("ste.app.bondingattempts"))
            {
                localValue.Append(LocalStorageAnalytics["ste.app.bondingattempts"] + "|" + (successful ? OmnitureScreenKeys.HiBondingAttemptSuccess : OmnitureScreenKeys.HiBondingAttemptFailed));
            }
            else
            {
                localValue.Append(successful ? OmnitureScreenKeys.HiBondingAttemptSuccess : OmnitureScreenKeys.HiBondingAttemptFailed);
            }
            AddToLocalStorageAnalytics("ste.app.bondingattempts", localValue.ToString());
        }
    }
}
