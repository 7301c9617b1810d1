namespace TelraTia.PackDefinitionModule
{
    /// <summary>
    /// One item of a pack, by name.
    /// </summary>
    public class PackItem
    {
        public PackItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
