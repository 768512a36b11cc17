/*
 * Parameterless PropertyAttribute for fields and methods, inherited by overriding members.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Method, Inherited = true)]
public class HelpBoxAttribute : PropertyAttribute
{
    public HelpBoxAttribute()
        : base()
    {

    }
}
