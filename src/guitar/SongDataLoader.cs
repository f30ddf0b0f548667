/*
 * An empty ScriptableObject type with no members of its own.
 */
using UnityEngine;

namespace guitar
{

    public class SongDataLoader : ScriptableObject
    {
    }

}
