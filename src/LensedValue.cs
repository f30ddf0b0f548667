/*
 * Computes a value by passing a base value through a priority-ordered chain of transform
 * functions, pushing the recomputed result to a BehaviorSubject whenever a lens is added or
 * removed through its token.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx; 

public class Lens<T>  {
	public Lens(int priority, System.Func<T,T> transformation ) {
		this.priority = priority;
		this.transformation = transformation;
	}

	public int priority;
	public Func<T,T> transformation;

}

public class LensedValue<T> {
	
	T value;

	List<Lens<T>> lenses;

	public BehaviorSubject<T> lenseChanged;
	
	public LensedValue() : this(Activator.CreateInstance<T>()) { }

	public LensedValue(T initialValue) {
		value = initialValue;
		lenses = new List<Lens<T>>();
		lenseChanged = new BehaviorSubject<T>(initialValue);
	}
	
	public LenseToken AddLens(Lens<T> lens) {
		lenses.Add(lens);
		lenseChanged.OnNext(GetValue());
		return new LenseToken(() => {
			lenses.Remove(lens);
			lenseChanged.OnNext(GetValue());
		});
	}

	public T GetValue() {
		T returnvalue;
		if (value is ICloneable) {
			// ICloneable values are cloned, so lenses receive the clone instead of the stored
			// value.
			returnvalue = (T)(value as ICloneable).Clone();
		} else {
			returnvalue = value;
		}
		// Ascending priority: priority 1 runs before priority 5, so the higher priority transforms
		// last.
		lenses.Sort((x,y)=>x.priority-y.priority);	
		foreach (Lens<T>lens in lenses) {
			returnvalue = lens.transformation(returnvalue);
		}
		return returnvalue;
	}

}

public class LenseToken {
	
	public LenseToken(Action action) {
		this.action = action;
	}

	public void Remove() {
		action();
	}

	Action action;
} 
