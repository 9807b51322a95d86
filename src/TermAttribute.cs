using UnityEngine;

/// <summary>
/// Marks a string field as a localisation term, picked from the terms in the editor.
/// </summary>
public class TermAttribute : PropertyAttribute
{
}
