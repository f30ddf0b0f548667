/*
 * Holds a reference to an InsideOf trigger tracker for other components to read.
 */
using UnityEngine;
namespace SilhouetteGame
{
    public class IsWithin : MonoBehaviour
    {
			public InsideOf isWithin;
			
	}
}
