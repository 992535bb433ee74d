/*
 * Keeps string values in the app's private Android preference file, so they last across restarts
 * of the app.
 */
using Android.Content;
using Foundation.Core.BusinessLayer.Utilities;

namespace SYTEDEX.Droid.ApplicationLayer
{
    public class SharedPreference : ISharedPreference
    {
        private const string PreferenceFileName = "SytedexPreferences";

        private readonly ISharedPreferences _preferences;

        public SharedPreference(Context context)
        {
            _preferences = context.GetSharedPreferences(PreferenceFileName, FileCreationMode.Private);
        }

        public string GetValue(string key)
        {
            // The null default is what gives ISharedPreference its null for an unset key.
            return _preferences.GetString(key, null);
        }

        public void SetValue(string key, string value)
        {
            // Apply writes to disk in the background but updates the in-memory values at once, so
            // a GetValue right after sees the new value.
            _preferences.Edit().PutString(key, value).Apply();
        }
    }
}
