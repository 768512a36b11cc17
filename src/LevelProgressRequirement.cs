using System;

/// <summary>
/// From FromLevel on, each level needs RequiredProgress to be completed.
/// </summary>
[Serializable]
public struct LevelProgressRequirement
{
    public int FromLevel;
    public float RequiredProgress;
}
