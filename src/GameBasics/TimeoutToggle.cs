/*
 * A boolean that stays true for a set time after Set; calling Set again restarts the timeout from
 * that moment.
 */
using UnityEngine;

namespace GameBasics
{
	public class TimeoutToggle 
	{
		
		public bool value;
		TimeCounter tc = new TimeCounter(); 
		
		public void Set ( float remain )
		{
			value = true; 
			tc.Clear();
			tc = new TimeCounter(); 
			tc.AddActionReletive( remain, () => {
				value = false; 
			});
		}
	}
}
