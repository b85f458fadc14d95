using UnityEngine;

/// <summary>
/// The scene's component of a type, made on its own object when there is none yet.
/// </summary>
public static class ComponentFinder
{
    public static T Find<T>() where T : Component
    {
        T component = Object.FindObjectOfType(typeof(T)) as T;
        if (component == null)
        {
            GameObject obj = new GameObject(typeof(T).Name);
            component = obj.AddComponent<T>();
        }
        return component;
    }
}
