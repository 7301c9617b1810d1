namespace TelraTia.SaveManagerModule.FileStorage
{
    /// <summary>
    /// A file of keyed values that SaveManager keeps its secure keys in. Values change in memory;
    /// Save writes them.
    /// </summary>
    public interface ISaveFile
    {
        bool Save();
        bool ContainsKey(string key);
        void Remove(string key);
        int Load(string key, int defaultValue);
        float Load(string key, float defaultValue);
        string Load(string key, string defaultValue);
        void Save(string key, object value);
    }
}
