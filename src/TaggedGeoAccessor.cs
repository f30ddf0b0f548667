/*
 * Lazily finds the first active object with the given tag and caches its GameObject, Transform and
 * T component. Each getter calls Init again while its own cache is null. So a missing object, or a
 * missing component on a found object, is searched for again on every later access.
 */
using UnityEngine;

public class TaggedGeoAccessor<T> where  T : Component
{
    private Transform _trans;
    private GameObject _geo;
    private T _component;
    private string _tag;

    public TaggedGeoAccessor(string tag)
    {
        this._tag = tag;
    }

    public T component
    {
        get
        {
            if(_component == null)
            {
                Init();
            }
            return _component;
        }
    }


    public Transform transform
    {
        get
        {
            if(_trans == null)
            {
                Init();
            }
            return _trans;
        }
    }

    public GameObject gameobject
    {
        get
        {
            if(_geo == null)
            {
                Init();        
            }
            return _geo;
        }
    }

    public bool exists
    {
        get
        {
            return gameobject != null;
        }
    }


    void Init()
    {
        // Returning early when no object is found leaves all caches null, so the next access
        // retries.
        _geo = GameObject.FindWithTag(_tag);
        if(_geo == null)
            return;
        _trans = _geo.transform;
        _component = _geo.GetComponent<T>();
    }
}
