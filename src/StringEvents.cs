/*
 * A lazily created global registry that maps event strings to listener lists. Raise first hands
 * the string to an optional translator delegate, then calls the listeners registered for that
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class StringEvents 
{
	static StringEvents _instance; 
	public static StringEvents instance 
	{
		get { 
			if ( _instance == null ) 
			{
				_instance = new StringEvents(); 
			}
			return _instance; 
		}
	}
	
	Dictionary<string, List<StringEventDelegate>> delegates = new Dictionary<string, List<StringEventDelegate>>(); 
	public TranslatorEventDelegate translatorEvent; 
	
	
	/// <summary>
	/// Duplicates are not checked, so adding the same delegate twice makes it run twice per raise.
	/// </summary>
	public void AddListener( string str, StringEventDelegate del )
	{
		List<StringEventDelegate> list; 
		if ( ! delegates.TryGetValue( str, out list ) )
		{
			list = new List<StringEventDelegate>(); 
			list.Add( del ); 
			delegates.Add( str, list ); 
		} else {
			list.Add( del ); 
		}
	}
	
	public void RemoveListener( string str, StringEventDelegate del )
	{
		List<StringEventDelegate> list;
		if ( delegates.TryGetValue( str, out list ) )
		{
			if ( list.Contains( del ) )
			{
				list.Remove( del ); 
				// Removes one occurrence; the key is dropped once its list is empty.
				if ( list.Count == 0 )
				{
					delegates.Remove( str ); 
				}
			}
		}
	}
	
	public void Raise( string str, object args = null )
	{
		InvokeTranslatorEvent( str, args ); 
		RaiseWithoutTranslation( str, args ); 
	}
	
	public void RaiseWithoutTranslation( string str, object args )
	{
		List<StringEventDelegate> list; 
		if ( delegates.TryGetValue( str, out list ) )
		{
			// Listeners run from a snapshot, so a listener that adds or removes listeners during
			// dispatch affects only the next raise.
			var delegateCopy = new StringEventDelegate[list.Count];
			// COPY THEN EXECUTE
			list.CopyTo(delegateCopy);
			foreach (var d in delegateCopy)
			{
				if (d != null) d(args);
			}
		}
	}
	
		
	private void InvokeTranslatorEvent ( string str, object args )
	{
		if ( translatorEvent != null ) 
		{
			translatorEvent(str, args ); 
		} 
	}
	

}
