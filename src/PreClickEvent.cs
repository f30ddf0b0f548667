/*
 * Shares one static subject through which button hits are broadcast.
 */
using UnityEngine;
using UniRx;

public class PreClickEvent : MonoBehaviour 
{
    public static Subject<Unit> buttonHit = new Subject<Unit>();
	
}
