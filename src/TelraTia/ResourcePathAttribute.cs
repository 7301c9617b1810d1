using System;

namespace TelraTia
{
    /// <summary>
    /// The Resources path a ScriptableSingleton's asset loads from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ResourcePathAttribute : Attribute
    {
        private readonly string m_Path;

        public ResourcePathAttribute(string path)
        {
            m_Path = path;
        }

        public string Path
        {
            get { return m_Path; }
        }
    }
}
