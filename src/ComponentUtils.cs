/*
 * Returns a GameObject's existing component of type T, adding one only when none is found.
 */
using UnityEngine;

public static class ComponentUtils
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (!component)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
