/*
 * Destroys this GameObject when the next PreClickEvent button hit is published.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

public class DestroyOnPageTurn : MonoBehaviour 
{
    
    void Start()
    {
        PreClickEvent.buttonHit
			.Subscribe(_ => { Destroy(gameObject); } )
				.DisposeWith(gameObject); 
    }
    	
}
