using System.Collections;
using System.Globalization;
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

    /// <summary>
    /// The value of a &lt;parameter key="" value="" type=""/&gt; element, as its type says: "int",
    /// "float", "bool", "resource" (the asset at that Resources path), or a string when no type
    /// is given.
    /// </summary>
    public static object ParameterValue(this SecurityElement parameter)
    {
        string value = parameter.Attribute("value");
        switch (parameter.Attribute("type"))
        {
            case "int":
                return int.Parse(value, CultureInfo.InvariantCulture);
            case "float":
                return float.Parse(value, CultureInfo.InvariantCulture);
            case "bool":
                return bool.Parse(value);
            case "resource":
                return UnityEngine.Resources.Load(value);
            default:
                return value;
        }
    }

    /// <summary>
    /// The next element with the tag, in document order, after the one at index (-1 to start);
    /// index becomes its position, and null is returned after the last one.
    /// </summary>
    public static SecurityElement GetNextElementWithTag(this SecurityElement element, string tag, ref int index)
    {
        ArrayList all = new ArrayList();
        AddDescendants(element, all);
        for (index++; index < all.Count; index++)
        {
            if (((SecurityElement)all[index]).Tag == tag)
            {
                return (SecurityElement)all[index];
            }
        }
        return null;
    }

    private static void AddDescendants(SecurityElement element, ArrayList all)
    {
        if (element.Children != null)
        {
            foreach (SecurityElement child in element.Children)
            {
                all.Add(child);
                AddDescendants(child, all);
            }
        }
    }
}
