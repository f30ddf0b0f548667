using UnityEngine;
using System.Collections.Generic;

//This is just the easiest way to get most of the functions
public static class GameObjectExtensions
{
    /// <summary>
    /// Returns the existing component or adds a new one. It never adds a second one.
    /// </summary>
    public static T EnsureComponentB<T>(this GameObject t) where T : Component
    {
        if (t.GetComponent<T>() != null)
            return t.GetComponent<T>();
        else
            return t.AddComponent<T>();
    }

    public static T EnsureComponent<T>(this GameObject t) where T : Component
    {
        return t.EnsureComponentB<T>();
    }

    /// <summary>
    /// The T of each direct child that has one; the object itself and grandchildren are left out.
    /// </summary>
    public static T[] GetComponentsInDirectChildren<T>(this Transform t) where T : Component
    {
        List<T> found = new List<T>();
        foreach (Transform child in t)
        {
            T c = child.GetComponent<T>();
            if (c != null)
                found.Add(c);
        }
        return found.ToArray();
    }

    public static void EnsureRemoveComponentB<T>(this GameObject t) where T : Component
    {
        T component = t.GetComponent<T>();
        if (component != null)
        {
            // Destroy is deferred to the end of the frame in play mode. In edit mode,
            // DestroyImmediate is used instead.
            if (Application.isPlaying)
            { 
                Component.Destroy(component);
            } else {
                Component.DestroyImmediate(component);
            }
        }
    }
    /// <summary>
    /// Returns true only when the child was created. A new child keeps its world origin position,
    /// because assigning parent preserves world position.
    /// </summary>
    public static bool MakeChildIfDoesntExist(this Transform parent, string name, out Transform child)
    {
        child = parent.FindChild(name);

        if (child != null)
            return false;

        child = new GameObject(name).transform;
        child.parent = parent;

        return true;
    }

    /// <summary>
    /// Same as MakeChildIfDoesntExist, but returns the child without saying whether it was created.
    /// </summary>
    public static Transform tMakeChildIfDoesntExist(this Transform parent, string name)
    {
        Transform child = parent.FindChild(name);

        if (child == null)
        { 
            child = new GameObject(name).transform;
            child.parent = parent;
        }

        return child;
    }

    public static Transform GetLastParent(this Transform t)
    {
        // t must have a parent. The walk returns the topmost ancestor.
        Transform trans = t.parent;

        for (; trans.parent != null; trans = trans.parent)
        { }

        return trans;
    }


    /// <summary>
    /// An ease of use if you need to check all the transforms of the object (including its own transform)
    /// </summary>
    public static Transform[] GetAllTransforms(this Transform m)
    {

        // The object itself comes first, then descendants depth-first. A root A with children B
        // (holding C) and D gives A, B, C, D.
        List<Transform> trans = new List<Transform>() { m };
        m.GetChildrenRecursively(ref trans);

        return trans.ToArray();
    }

    public static void GetChildrenRecursively(this Transform trans, ref List<Transform> list)
    {
        foreach (Transform child in trans)
        {
            list.Add(child);
            child.GetChildrenRecursively(ref list);
        }
    }
}
