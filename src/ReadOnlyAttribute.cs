using UnityEngine;

/// <summary>
/// Inspector attribute to make a field display only and not editable.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute {}
