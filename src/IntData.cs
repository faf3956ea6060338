using UnityEngine;

/// <summary>
/// A shared int asset, such as the count of missed choices.
/// </summary>
public class IntData : ScriptableObject
{
    public int value;
}
