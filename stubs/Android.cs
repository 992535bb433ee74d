// Stand-in for the Android host (Mono.Android of Xamarin.Android): there is no device, emulator or
// Android workload here. It holds only the members that the app calls, with Xamarin.Android's names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;

namespace Java.Lang
{
    public class Object
    {
    }

    public class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }

    public class Integer : Object
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }
}

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        void Apply();
    }

    public abstract class Context
    {
        /// <summary>
        /// Preference files by name, kept in memory for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, SharedPreferences> PreferenceFiles = new Dictionary<string, SharedPreferences>();

        public Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public Resources Resources
        {
            get { return new Resources(); }
        }

        /// <summary>
        /// The mode is ignored and values live only in memory, unlike Android, which keeps each
        /// named preferences file on the device's storage.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            SharedPreferences preferences;
            if (!PreferenceFiles.TryGetValue(name, out preferences))
            {
                preferences = new SharedPreferences();
                PreferenceFiles.Add(name, preferences);
            }
            return preferences;
        }

        private class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public string GetString(string key, string defValue)
            {
                string value;
                return _values.TryGetValue(key, out value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _values[key] = value;
                return this;
            }

            /// <summary>
            /// Empty here: PutString already wrote the value and nothing is saved, whereas on
            /// Android an editor's changes stay unseen until Apply or Commit, which also writes
            /// them to the preferences file.
            /// </summary>
            public void Apply()
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        private const int FirstStringId = 0x7f0b0000;

        /// <summary>
        /// The n-th string of the app's Resources/values/Strings.xml, copied beside the built app,
        /// has the id FirstStringId + n.
        /// </summary>
        public string GetString(int id)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "Strings.xml");
            var strings = XDocument.Load(path).Root.Elements("string").ToList();
            var index = id - FirstStringId;
            if (index < 0 || index >= strings.Count)
            {
                // An unknown id gives ArgumentException here, unlike Android, which throws
                // Resources.NotFoundException.
                throw new ArgumentException("No string resource has the id 0x" + id.ToString("x8"));
            }
            return strings[index].Value;
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.Runtime;

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            Context = this;
        }

        /// <summary>
        /// The application's context.
        /// </summary>
        public static Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        /// <summary>
        /// What the host calls when the activity comes to the front.
        /// </summary>
        public void PerformResume()
        {
            OnResume();
        }

        /// <summary>
        /// What the host calls when the activity leaves the front.
        /// </summary>
        public void PerformPause()
        {
            OnPause();
        }
    }
}
