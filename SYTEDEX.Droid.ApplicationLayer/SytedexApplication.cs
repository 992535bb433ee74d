/*
 * Android application object that builds the app's managers at start and wires them into one
 * OmnitureTracker, reached through the static AppInstance. AppInstance stays null until OnCreate
 * runs, so OnCreate must come before any activity uses it. The managers that other code fills are
 * both exposed here and passed to the tracker, so the tracker reads whatever changes are made
 * through these properties. The tracker's other helpers are created inline and are reached only
 * through it.
 */
using System;
using Android.App;
using Android.Runtime;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using SYTEDEX.Core.BusinessLayer.Configuration;
using SYTEDEX.Core.BusinessLayer.Omniture;
using SYTEDEX.Droid.ApplicationLayer;

namespace SYTEDEX.Droid.UILayer
{
    [Application]
    public class SytedexApplication : Application
    {
        /// <summary>
        /// Constructor that Xamarin needs in order to wrap the Java-side object. It does no setup;
        /// that waits for OnCreate.
        /// </summary>
        public SytedexApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        #region Static Properties

        /// <summary>
        /// Set once in OnCreate and null before it.
        /// </summary>
        public static SytedexApplication AppInstance { get; private set; }

        /// <summary>
        /// The activity in front.
        /// </summary>
        public static Activity CurrentActivityContext { get; set; }

        #endregion

        #region Properties

        public OmnitureTracker OmnitureTracker { get; private set; }

        public FoundationConfigurationManager FoundationConfigurationManager { get; private set; }

        public ConfigFileManager ConfigFileManager { get; private set; }

        public ProgramManager ProgramManager { get; private set; }

        public ActiveProgramInfoManager ActiveProgramInfoManager { get; private set; }

        public Fb4HDataManager Fb4HDataManager { get; private set; }

        public HiStatus HiStatus { get; private set; }

        public DeviceInformationManager DeviceInformationManager { get; private set; }

        #endregion

        /// <summary>
        /// Builds everything once per process. Calling it again replaces the managers and the
        /// tracker, and drops any state they held.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();

            // The tracker reads the application instance in its constructor.
            AppInstance = this;

            // These are created before the tracker so that the same instances can be both exposed
            // as properties and handed to it.
            FoundationConfigurationManager = new FoundationConfigurationManager();
            ConfigFileManager = new ConfigFileManager();
            ProgramManager = new ProgramManager();
            ActiveProgramInfoManager = new ActiveProgramInfoManager();
            Fb4HDataManager = new Fb4HDataManager();
            HiStatus = new HiStatus();
            DeviceInformationManager = new DeviceInformationManager();

            // The arguments follow the order of the tracker's constructor. ConfigurationManager
            // starts with usage statistics off, and the SharedPreference is bound to this
            // application's context.
            OmnitureTracker = new OmnitureTracker(
                new ConfigurationManager(),
                ConfigFileManager,
                ProgramManager,
                ActiveProgramInfoManager,
                Fb4HDataManager,
                new Fb4HUtils(),
                FoundationConfigurationManager,
                new ProgramListManager(),
                new OmnitureScreenKeys(),
                HiStatus,
                new CommandUtils(),
                new BleUtilities(),
                new SharedPreference(this),
                DeviceInformationManager);
        }
    }
}
