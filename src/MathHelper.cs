using UnityEngine;
using System.Collections.Generic;

public class MathHelper{
	

	/// <summary>
	/// Frame-rate scaled lerp with a floor speed of amount*4 per second, so the approach does not
	/// slow forever near the target. Example: amount 2, deltaTime 0.02, distance 3 gives a lerp
	/// step of 0.12, below the 0.16 floor, so it moves 0.16.
	/// </summary>
	public static Vector3 CapLerp(Vector3 current,Vector3 target,float amount){
		Vector3 test = Vector3.Lerp(current,target,amount * Time.deltaTime);
		
		
		if(Vector3.Distance(current,test) < amount * 4 * Time.deltaTime){
			return Vector3.MoveTowards(current,target,amount * 4 * Time.deltaTime);
		}else{
			return test;
		}
		
	}
	
	/// <summary>
	/// Same as CapLerp, but the floor speed is minSpeed per second instead of amount*4.
	/// </summary>
	public static Vector2 CapLerp2(Vector2 current,Vector2 target,float lerpamount,float minSpeed){
		Vector2 test = Vector2.Lerp(current,target,lerpamount * Time.deltaTime);
		
		
		if(Vector2.Distance(current,test) < minSpeed * Time.deltaTime){
			return Vector2.MoveTowards(current,target,minSpeed * Time.deltaTime);
		}else{
			return test;
		}
		
	}
	
	/// <summary>
	/// Only logs an error and does not throw, so execution continues.
	/// </summary>
	public static void AssertEqual (int a, int b, int c)
	{
		if (!CompareInts(a,b,c))
		{
			Debug.LogError("Amounts are not equal");
		}
	}
	
	public static void AssertEqual (int a, int b, int c, int d)
	{
		if (!CompareInts(a,b,c, d))
		{
			Debug.LogError("Amounts are not equal");
		}
	}
	
	
	/// <summary>
	/// True only when all values are equal.
	/// </summary>
	public static bool CompareInts(int a, int b, int c)
	{
		if(a != b || b != c)
			return false;
		return true;
	}
	
	public static bool CompareInts(int a, int b, int c, int d)
	{
		if(a != b || b != c || c != d)
			return false;
		return true;
	}
	
	/// <summary>
	/// Picks from [min, max) without except. If no value is left, Random.Range(0, 0) returns 0 and
	/// Values[0] throws.
	/// </summary>
	public static int RandomRangeExcept(int min, int max, int except)
	{
		List<int> Values = new List<int>();
		for (int i = min; i < max; i++)
		{
			if(i != except)
				Values.Add(i);
		}
		
		return Values[UnityEngine.Random.Range(0, Values.Count)];
	}
	
	/// <summary>
	/// Same step as CapLerp, but keeps current.z so only x and y move.
	/// </summary>
	public static Vector3 CapLerp2D(Vector3 current,Vector3 target,float amount)
	{
	    Vector3 result;
		var test = Vector3.Lerp(current,target,amount * Time.deltaTime);
		if(Vector3.Distance(current,test) < amount * 4 * Time.deltaTime)
	        result = Vector3.MoveTowards(current,target,amount * 4 * Time.deltaTime);
	    else
	        result = test;
        result.z = current.z;
	    return result;
	}
	
	public static float Distance2D(Vector3 positiona, Vector3 positionb)
	{
		return Vector2.Distance(new Vector2(positiona.x, positiona.y),
			new Vector2(positionb.x, positionb.y));
	}
	
	/// <summary>
	/// Takes x and y from positionb and z from positiona.
	/// </summary>
	public static Vector3 Snap2D (Vector3 positiona, Vector3 positionb)
	{
		return new Vector3(positionb.x, positionb.y, positiona.z );
	}
	
	public static int[] GenerateNumberOfUniqueIntsInRangeB(int num, int min, int max)
	{
		// Counts max as included, so min 1 and max 5 gives 5.
		int range = (max + 1) - min; // The amount of numbers in the range
		// Returns null when there are fewer values than requested.
		if(range < num)
		{
			Debug.LogError("Range is not big enough to return the number of unique values");
			return null;
		}
		List<int> found = new List<int>(); // List of numbers its return
		int index = 0; // The number we are currently on, and starting point for the next
		
		// Go through and get the values
		for (int i = 0; i < num; i++)
		{
			// Random.Range on ints excludes max, so max is only reached by stepping forward in the
			// circular walk.
			index = UnityEngine.Random.Range(min, max);
			int maxTries = 0; // How many times we have tried to find a count
			
			// Try to find an unique value
			for (int f = 0; f < 4; f++)
			{
				index = UnityEngine.Random.Range(min, max);
				if(!found.Contains(index))
					break;
			}
			
			// Run a circular next, but make sure we dont not fall into an infinite loop
			while(found.Contains(index))
			{
				index = CircularNextInt(index, min, max);
				maxTries += 1;
				// found holds fewer than range values, so the walk reaches a free one within range
				// steps. This cap only bounds the loop.
				if(maxTries > range)
				{
					Debug.LogError("Breaking while loop, failed to find a unique value");
					break;
				}
			}
			
			found.Add(index); // Add the value
		}
		
		
		return found.ToArray();
	}
	
	/// <summary>
	/// No random retries: after one random start it walks forward to the next free value, so values
	/// just after taken ones come up more often.
	/// </summary>
	public static int[] GenerateNumberOfUniqueIntsInRange(int num, int min, int max)
	{
		int range = (max + 1) - min; // The amount of numbers in the range
		if(range < num)
		{
			Debug.LogError("Range is not big enough to return the number of unique values");
			return null;
		}
		List<int> found = new List<int>(); // List of numbers its return
		int index = 0; // The number we are currently on, and starting point for the next
		
		// Go through and get the values
		for (int i = 0; i < num; i++)
		{
			index = UnityEngine.Random.Range(min, max);
			int maxTries = 0; // How many times we have tried to find a count
			
			// Run a circular next, but make sure we dont not fall into an infinite loop
			while(found.Contains(index))
			{
				index = CircularNextInt(index, min, max);
				maxTries += 1;
				if(maxTries > range)
				{
					break;
				}
			}
			
			found.Add(index); // Add the value
		}
		
		
		return found.ToArray();
	}
	
	/// <summary>
	/// Circular next for a range min to max.
	/// </summary>
	public static int CircularNextInt(int value, int min, int max)
	{
		// max is included, and stepping past it wraps, so (5, 1, 5) gives 1.
		value += 1;
		if (value > max)
		{
			value = min;
		}
		
		return value;
	}
	
	/// <summary>
	/// The torque axis is perpendicular to forward and the direction, scaled by the angle in
	/// degrees. It is zero when aligned or exactly opposite.
	/// </summary>
	public static Vector3 GetTorqueForLookRotation(Transform current, Transform target, float force)
	{
		var directionToTarget = target.position - current.position;
		float num = Vector3.Angle(current.forward, directionToTarget);
		Vector3 vector = Vector3.Cross(current.forward, directionToTarget);
		
		return vector * num * force;
	}
	
	/// <summary>
	/// Treats -right as the facing direction. Only z is returned, the rotation axis for the XY
	/// plane.
	/// </summary>
	public static float GetTorque2DForLookRotation(Transform current, Vector3 target, float force)
	{
		var directionToTarget = target - current.position;
		float num = Vector3.Angle(current.right * -1, directionToTarget);
		Vector3 vector = Vector3.Cross(current.right * -1, directionToTarget);
		
		return (vector * num * force).z;
	}
}
