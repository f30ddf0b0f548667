using System.Collections.Generic;

/// <summary>
/// A key that maps to a list of values, in the order they were added.
/// </summary>
public class OneToMany<K, V>
{
    Dictionary<K, List<V>> map = new Dictionary<K, List<V>>();

    public void Add(K key, V value)
    {
        List<V> list;
        if (!map.TryGetValue(key, out list))
        {
            list = new List<V>();
            map.Add(key, list);
        }
        list.Add(value);
    }

    public bool TryGet(K key, out List<V> values)
    {
        return map.TryGetValue(key, out values);
    }
}
