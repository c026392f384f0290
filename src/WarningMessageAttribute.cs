/*
 * Field attribute that stores a warning message string; a single field may carry several.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field,
    AllowMultiple = true)]
public class WarningMessageAttribute : PropertyAttribute
{
    public readonly string message;

    public WarningMessageAttribute(string message)
    {
        this.message = message;
    }
}
