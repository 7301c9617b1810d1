using TelraTia.JsonUtilities;

namespace TelraTia.Configurations
{
    /// <summary>
    /// A configuration read from the JSON file Configs/&lt;Key&gt; in Resources, with the
    /// attributes of the Swrve resource of the same name laid over it.
    /// </summary>
    public abstract class SwrveDynamicConfiguration : DynamicConfiguration
    {
        protected abstract string Key { get; }

        /// <summary>
        /// Takes the values of the file; a null file keeps the previous ones.
        /// </summary>
        protected abstract void OnSwrveUpdatedJsonFile(JSONFile jsonFile);

        /// <summary>
        /// Hands over the local file, then, when Swrve changed any of its values, the updated file,
        /// and raises the update event.
        /// </summary>
        public override void Load()
        {
            JSONFile file = CreateInstance<JSONFile>();
            file.Initialize(JSONFile.DefaultPathWithKey(Key));
            OnSwrveUpdatedJsonFile(file);

            string localJson = file.ToJson(true);
            file.UpdateFromSwrve();
            if (file.ToJson(true) != localJson)
            {
                OnSwrveUpdatedJsonFile(file);
                OnUpdatedFromServer();
            }
        }
    }
}
