using System.Collections.Generic;

/// <summary>
/// Remembers each subscription so Clear can remove them all together.
/// </summary>
public class SubscriptionPack 
{
	List<Subscription> subscriptions = new List<Subscription>();
	static readonly List<Subscription> pendingRemovals = new List<Subscription>();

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
	
	private static void RemovePending()
	{
		lock ( pendingRemovals )
		{
			foreach ( var pending in pendingRemovals )
			{
				StringEvents.instance.RemoveListener( pending.str, pending.del );
			}
			pendingRemovals.Clear();
		}
	}
	
	public void Add( string str, StringEventDelegate del )
	{
		RemovePending();
		subscriptions.Add( new Subscription ( str, del ) ); 
		StringEvents.instance.AddListener( str, del ); 
	}
	
	public void Clear() 
	{
		// The finalizer runs on the garbage collector's thread, so it queues its subscriptions
		// for the next Add or Clear on the main thread instead of calling this.
		RemovePending();
		foreach ( var subscription in subscriptions )
		{
			StringEvents.instance.RemoveListener(subscription.str, subscription.del );
		}
		subscriptions.Clear(); 
	}
	
	~SubscriptionPack()
	{
		lock ( pendingRemovals )
		{
			pendingRemovals.AddRange( subscriptions );
		}
	}
}
