/*
 * Check runs the action every time the getter returns non-null, not just the first time.
 */
using System;
using UnityEngine;

namespace edit
{
	public class DoWhenNotNull<T>
	{
		private Func<T> _watch;
		private Action _act;
		public DoWhenNotNull(Func<T> getWatch, Action act)
		{
			_watch = getWatch;
			_act = act;
		}

		public void Check()
		{
			if (_watch() != null)
			{
				_act(); 
			}
		}
	}
}
