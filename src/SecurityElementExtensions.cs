using System.Collections;
using System.Security;

/// <summary>
/// Lookups over parsed XML elements.
/// </summary>
public static class SecurityElementExtensions
{
    /// <summary>
    /// The direct children with the given tag, or null when there are none.
    /// </summary>
    public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
    {
        ArrayList found = null;
        if (element.Children != null)
        {
            foreach (SecurityElement child in element.Children)
            {
                if (child.Tag == tag)
                {
                    found = found ?? new ArrayList();
                    found.Add(child);
                }
            }
        }
        return found;
    }
}
