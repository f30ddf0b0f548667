/*
 * While enabled, listens for a string event and activates a random disabled object from a
 * GameObjectPool each time that event is raised.
 */
using UnityEngine;

namespace GameBasics
{
	public class SpawnObjectOnString : MonoBehaviour 
	{

		public GameObjectPool objectPool; 
		public string str = "SpawnObj"; 
	
		private void Awake ()
		{
			if ( objectPool == null )
			{
				objectPool = GetComponent<GameObjectPool>();
			}
		}
		
		private void OnEnable ()
		{
			StringEvents.instance.AddListener( str, OnString ); 
		}
		
		private void OnDisable()
		{
			StringEvents.instance.RemoveListener(str,OnString); 
		}
		
		private void OnString( object args )
		{
			GameObject newOne = objectPool.GetRandomDisabled(); 
			// When GetRandomDisabled returns nothing, the event is ignored.
			if ( newOne ) 
			{
				newOne.SetActive( true ); 
			}
		} 
	
	}
}
