/*
 * Wraps a list in a generic type with a non-generic base; a serializable subclass holds
 * EventDelegates.
 */
using System;
using System.Collections.Generic;
using UIEventDelegate;

public class SimpleReorderableList
{
}

public class ReorderableList<T> : SimpleReorderableList
{
    public List<T> List;
}

[Serializable]
public class ReorderableEventList : ReorderableList<EventDelegate>
{
}
