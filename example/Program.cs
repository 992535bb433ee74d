// Plays Android's part in starting the app: creates the application, then resumes and pauses its
// main activity.
using System;
using Android.Runtime;
using SYTEDEX.Droid.UILayer;

var application = new SytedexApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();

var activity = new MainActivity();
activity.PerformResume();
activity.PerformPause();
