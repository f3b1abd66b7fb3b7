/*
 * Method attribute that stores a function name, a display name and an argument array; several may
 * be stacked on one method.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
    public ButtonAttribute(string function, string name, params object[] parameters)
    {
        Function = function;
        Name = name;
        // Calling with no extra arguments yields an empty array here.
        Parameters = parameters;
    }

    public string Function { get; private set; }
    public string Name { get; private set; }
    public object[] Parameters { get; private set; }
}
