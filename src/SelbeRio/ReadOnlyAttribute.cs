using UnityEngine;

/// <summary>
/// Marks an inspector field as shown but not edited.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
