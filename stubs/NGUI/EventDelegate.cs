// Stand-in for NGUI's EventDelegate: wraps a parameterless method; lists of them are run by Execute,
// which drops the oneShot ones once they have run.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null)
            callback();
    }

    // Adds del unless the list already holds one for the same method.
    public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot)
    {
        if (list == null || del == null)
            return;
        foreach (EventDelegate d in list)
        {
            if (d == del || (d != null && d.callback != null && d.callback.Equals(del.callback)))
                return;
        }
        del.oneShot = oneShot;
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        Add(list, del, false);
        return del;
    }

    // Runs every delegate of the list in order; one removed by an earlier one is skipped.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        EventDelegate[] snapshot = list.ToArray();
        foreach (EventDelegate del in snapshot)
        {
            if (del == null || !list.Contains(del))
                continue;
            if (del.oneShot)
                list.Remove(del);
            del.Execute();
        }
    }
}
