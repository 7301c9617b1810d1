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
    /// The first direct child after position index with the given tag, setting index to its
    /// position; null when there is none.
    /// </summary>
    public static SecurityElement GetNextElementWithTag(this SecurityElement element, string tag, ref int index)
    {
        if (element.Children != null)
        {
            for (int i = index + 1; i < element.Children.Count; i++)
            {
                if (((SecurityElement)element.Children[i]).Tag == tag)
                {
                    index = i;
                    return (SecurityElement)element.Children[i];
                }
            }
        }
        return null;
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
}
