using System;
using App.Reporting;

/// <summary>
/// Hands back a delegate that an event is hooked to, directly or through its Invoke method. 003
/// calls it DelegateFactory (Wrap, Create) and 004 DelegateConverter (Wrap, Convert, AsynchEvent);
/// both point here. Wrap, Create and Convert give the action itself; AsynchEvent gives a delegate
/// that queues the action on the UI thread through the registered IInvoker, so it runs after the
/// raising handler has returned. It lives in the global namespace because 003 and 004 use it
/// without a using.
/// </summary>
public static class DelegateConverter
{
    public static Action<T> Wrap<T>(Action<T> action)
    {
        return action;
    }

    public static Action<T1, T2> Wrap<T1, T2>(Action<T1, T2> action)
    {
        return action;
    }

    public static Action<T1, T2> Create<T1, T2>(Action<T1, T2> action)
    {
        return action;
    }

    public static Action<T1, T2> Convert<T1, T2>(Action<T1, T2> action)
    {
        return action;
    }

    public static Action<T1, T2> AsynchEvent<T1, T2>(Action<T1, T2> action)
    {
        return delegate(T1 arg1, T2 arg2)
        {
            ServiceLocator.Resolve<IInvoker>().Schedule(delegate { action(arg1, arg2); });
        };
    }
}
