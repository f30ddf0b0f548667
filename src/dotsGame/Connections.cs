/*
 * Holds two ints; hashF and hashR combine them in forward and reverse order. For a=1 and b=2 they
 * give 22136 and 22166.
 */
using System;

namespace dotsGame
{
	[Serializable]
	public class Connections
	{
		public int a;
		public int b;


		public int hashF 
		{
			get
			{
				int hash = 23;
				hash = hash * 31 + a;
				hash = hash * 31 + b;
				return hash;
			}
		}
		public int hashR
		{
			get
			{
				int hash = 23;
				hash = hash * 31 + b;
				hash = hash * 31 + a;
				return hash;
			}
		}
	}
}
