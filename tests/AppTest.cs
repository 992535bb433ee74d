using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Runtime;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.DataStructures;
using SYTEDEX.Droid.ApplicationLayer;
using SYTEDEX.Droid.UILayer;
using Xunit;

// The application, the SDK stand-in and the console are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SYTEDEX.Tests
{
    /// <summary>
    /// Starts the app as example/ does, with tracking enabled in Normal mode and the main activity
    /// resumed, and reads what the Adobe stand-in receives from the captured standard output.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        private readonly TextWriter _console = Console.Out;

        private readonly StringWriter _output = new StringWriter();

        protected readonly SytedexApplication App;

        protected readonly MainActivity Activity = new MainActivity();

        protected AppTest()
        {
            Console.SetOut(_output);
            App = new SytedexApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            App.OnCreate();
            App.FoundationConfigurationManager.Language = "en";
            App.FoundationConfigurationManager.AppBrand = "Brand";
            App.FoundationConfigurationManager.AppMode = EnumAppMode.Normal;
            Tracker.EnableTracking();
            Activity.PerformResume();
        }

        protected OmnitureTracker Tracker
        {
            get { return SytedexApplication.AppInstance.OmnitureTracker; }
        }

        protected string Output
        {
            get { return _output.ToString(); }
        }

        /// <summary>
        /// The data of each line that the stand-in wrote for the call.
        /// </summary>
        protected List<Dictionary<string, string>> Received(string call)
        {
            return Output.Split(Environment.NewLine)
                .Select(line => line.Split('\t'))
                .Where(fields => fields[0] == call)
                .Select(fields => fields.Skip(1).Select(field => field.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]))
                .ToList();
        }

        /// <summary>
        /// Pauses the activity and returns the data sent at that close, or null when nothing was sent.
        /// </summary>
        protected Dictionary<string, string> Close()
        {
            _output.GetStringBuilder().Clear();
            Activity.PerformPause();
            return Received("Analytics.TrackAction(track)").SingleOrDefault();
        }

        protected void SetCurrentProgram(int programNameLabel)
        {
            App.HiStatus.CurrentProgram = new Program { SoundControlShape = 5, ProgramNameLabel = programNameLabel };
        }

        protected static ActiveProgramInfo Info(int lowBatteryCode, int vc, int tinnitus, int intelliZoom)
        {
            return new ActiveProgramInfo
            {
                PowerManagement = new PowerManagement { LowBatteryInterval = lowBatteryCode },
                UserControl = new UserControl { CurrentVcPosition = vc, TinnitusVc = tinnitus, IntelliZoom = intelliZoom }
            };
        }

        public void Dispose()
        {
            Console.SetOut(_console);
        }
    }
}
