using System;
using System.Collections.Generic;

/// <summary>
/// A plain object pool. Get hands out a recycled item when one is kept, otherwise a new one from
/// create; Recycle keeps at most capacity items and hands the rest to destroy.
/// </summary>
public class SimplePool<T>
{
    Func<object, T> create;
    Action<T> destroy;
    int capacity;
    List<T> items = new List<T>();

    /// <summary>
    /// Sets the pool up; items kept from an earlier setup are handed to the old destroy first.
    /// </summary>
    public void Reset(Func<object, T> create, Action<T> destroy, int capacity)
    {
        Clear();
        this.create = create;
        this.destroy = destroy;
        this.capacity = capacity;
    }

    public T Get(object data = null)
    {
        while (items.Count > 0)
        {
            T item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            // A kept Unity object can have been destroyed meanwhile (with its old parent, or by a
            // scene change); such an item compares equal to null and is skipped.
            if (!IsDestroyed(item))
            {
                return item;
            }
        }
        return create(data);
    }

    public void Recycle(T item)
    {
        if (IsDestroyed(item))
        {
            return;
        }
        // An item recycled twice is kept once, so it is never handed out to two users.
        if (items.Contains(item))
        {
            return;
        }
        if (items.Count < capacity)
        {
            items.Add(item);
        }
        else if (destroy != null)
        {
            destroy(item);
        }
    }

    void Clear()
    {
        if (destroy != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (!IsDestroyed(items[i]))
                {
                    destroy(items[i]);
                }
            }
        }
        items.Clear();
    }

    static bool IsDestroyed(T item)
    {
        if (item == null)
        {
            return true;
        }
        UnityEngine.Object unityObject = item as UnityEngine.Object;
        // Unity's == treats a destroyed object as null.
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }
}
