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

    public void Reset(Func<object, T> create, Action<T> destroy, int capacity)
    {
        this.create = create;
        this.destroy = destroy;
        this.capacity = capacity;
        items.Clear();
    }

    public T Get(object data = null)
    {
        if (items.Count > 0)
        {
            T item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return item;
        }
        return create(data);
    }

    public void Recycle(T item)
    {
        if (items.Count < capacity)
        {
            items.Add(item);
        }
        else
        {
            destroy(item);
        }
    }
}
