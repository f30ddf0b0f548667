/*
 * Builds GameObjects under a parent at runtime. GenerateObject creates a named child and attaches
 * the given component types in order. GenerateDragable uses it to make a sprite-backed draggable
 * or scroll item, unless a child with the sprite's name already exists. The two EnsureChildExists
 * overloads find or create a named child and add any components it lacks. Every method returns the
 * GameObject so callers can keep configuring it.
 */
using UnityEngine;
using System;
using GameBasics;

public class BasicObjectGeneration
{



    /// <summary>
    /// Passing no types yields a child holding only its Transform.
    /// </summary>
    public static GameObject GenerateObject(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);

        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        return go;
    }

    /// <summary>
    /// Makes sure that on startup, an object will be ready to interact with
    /// </summary>
    public static GameObject GenerateDragable(Sprite initSprite, int counter, Transform parent, Type snapBehavior, ScrollBar scrollbar)
    {
        Transform newChild = null;

        // see if one exists
        foreach (Transform child in parent)
        {
            // The loop does not stop at a match, so if several children share the sprite's name
            // the last one is returned, with its position and components left as they are.
            if (child.name == initSprite.name)
            {
                newChild = child;
            }
        }

        // hasn;t been revealed, create new
        if (newChild == null)
        {
            GameObject g = GenerateObject(
                                        parent,
                                        initSprite.name
                                        , typeof(Selectable)
                                        , typeof(Jiggle)
                                        , typeof(SnapToSpot)
                                        , typeof(SpriteRenderer)
                                        , snapBehavior
                                        );
            g.GetComponent<SpriteRenderer>().sprite = initSprite;
            // The collider is added after the sprite is assigned so Unity can size it to the
            // sprite's bounds.
            g.AddComponent<BoxCollider2D>();

            if (scrollbar != null)
            {
                ScrollItem scrollItem = g.AddComponent<ScrollItem>();
                scrollbar.scrollItems.Add(scrollItem);
            }
            else
            {
                g.AddComponent<DragWithMouse>();

            }

            newChild = g.transform;
            newChild.localScale = new Vector3(1, 1, 1);
            // Children are laid out 4 units apart along local x and pushed to z = -1, so counter 3
            // gives (12, 0, -1).
            newChild.localPosition = new Vector3(4 * counter, 0, -1);
        }

        return newChild.gameObject;
    }

    public static GameObject EnsureChildExists(Transform parent, string name)
    {
        Debug.Log(parent);
        Transform newTrans = parent.FindChild(name);
        if (newTrans == null)
        {
            newTrans = new GameObject(name).transform;
            newTrans.SetParent(parent);
        }

        return newTrans.gameObject;
    }

    public static GameObject EnsureChildExists(Transform parent, string name, params Type[] components)
    {
        GameObject child = EnsureChildExists(parent, name);

        // Only types not already present are added, so repeated calls never stack duplicate
        // components.
        foreach (Type c in components)
        {
            if (child.GetComponent(c) == null)
            {
                child.AddComponent(c);
            }
        }

        return child;
    }


}
