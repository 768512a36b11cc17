using UnityEngine;

/// <summary>
/// Asset type with no fields or methods; it holds no data and defines no behaviour.
/// </summary>
public class SkinsTagManager : ScriptableObject
{

}
