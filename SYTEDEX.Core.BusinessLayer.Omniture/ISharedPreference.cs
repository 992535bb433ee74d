namespace Foundation.Core.BusinessLayer.Utilities
{
    public interface ISharedPreference
    {
        /// <summary>
        /// Returns null when the key is unset.
        /// </summary>
        string GetValue(string key);

        void SetValue(string key, string value);
    }
}
