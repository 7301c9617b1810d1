using System.Collections;

namespace TelraTia.Configurations.JSON
{
    /// <summary>
    /// A named list from a JSON configuration: {"Name": "...", "Entries": [...]}, whose entries are
    /// strings or further titled lists.
    /// </summary>
    public class TitledList
    {
        private const string NAME_KEY = "Name";
        private const string ENTRIES_KEY = "Entries";

        private readonly string m_Name;
        private readonly ArrayList m_Entries;

        public TitledList(Hashtable json) : this(json[NAME_KEY] as string, json[ENTRIES_KEY] as ArrayList)
        {
        }

        public TitledList(string name, ArrayList entries)
        {
            m_Name = name;
            m_Entries = entries ?? new ArrayList();
        }

        public string Name
        {
            get { return m_Name; }
        }

        public ArrayList Entries
        {
            get { return m_Entries; }
        }
    }
}
