using System.Collections.Generic;

/// <summary>
/// Remembers each subscription so Clear can remove them all together.
/// </summary>
public class SubscriptionPack 
{
	List<Subscription> subscriptions = new List<Subscription>();

	private class Subscription
	{
		public string str; 
		public StringEventDelegate del; 
		
		public Subscription ( string str, StringEventDelegate del ) 
		{
			this.str = str; 
			this.del = del; 
		}
	}
	
	public void Add( string str, StringEventDelegate del )
	{
		subscriptions.Add( new Subscription ( str, del ) ); 
		StringEvents.instance.AddListener( str, del ); 
	}
	
	public void Clear() 
	{
		// The finalizer also calls this, from the garbage collector's thread, which may differ
		// from the main thread.
		foreach ( var subscription in subscriptions )
		{
			StringEvents.instance.RemoveListener(subscription.str, subscription.del );
		}
		subscriptions.Clear(); 
	}
	
	~SubscriptionPack()
	{
		Clear(); 
	}
}
