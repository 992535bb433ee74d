/*
 * Launcher activity. On each resume it records itself as the front activity and reports a launch
 * to the tracker, and on each pause it reports a close, which sends the data gathered in between.
 */
using Android.App;

namespace SYTEDEX.Droid.UILayer
{
    [Activity(MainLauncher = true)]
    public class MainActivity : Activity
    {
        protected override void OnResume()
        {
            base.OnResume();
            SytedexApplication.CurrentActivityContext = this;
            SytedexApplication.AppInstance.OmnitureTracker.TrackLaunch(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SytedexApplication.AppInstance.OmnitureTracker.TrackClose();
        }
    }
}
