using UnityEngine;

// Delegates shared across the project at top level (Events.cs nests its own GameEvent ones).

public delegate void EventDelegate();
public delegate void EventDelegate<T>(T args);

// StringEvents: a listener gets the raise's argument; the translator hook also gets the key.
public delegate void StringEventDelegate(object args);
public delegate void TranslatorEventDelegate(string str, object args);

public delegate void TriggerEventDelegate(Collider2D other);

// DragWithMouse
public delegate void DragReleasedEventHandler();
public delegate void StartedDragEventHandler();
public delegate void ReturnedToStartEventHandler();

// BubbleManager
public delegate void EventHandlerFunction();

// OverrideTextBoxColor
public delegate void ColorSetEvent();
