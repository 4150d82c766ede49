/*
 * Typed event objects for handlers with zero to four arguments, built on a shared base that holds
 * a single delegate field. The register classes expose adding, removing and subscribing with the
 * matching Action type. The FEvent subclasses add a public BroadCastEvent. Code that is given only
 * a register type can therefore listen but cannot raise the event. Broadcasting casts the stored
 * delegate to the Action of the same arity and invokes it, and it does nothing when no handler is
 * registered.
 */
using System;

/// <summary>
/// Only the FEvent classes make raising public; each one forwards to the protected _BroadCastEvent
/// of its register.
/// </summary>
public class FEvent : FEventRegister
{
    public void BroadCastEvent()
    {
        _BroadCastEvent();
    }
}

public class FEvent<T0> : FEventRegister<T0>
{
    public void BroadCastEvent(T0 arg0)
    {
        _BroadCastEvent(arg0);
    }
}

public class FEvent<T0, T1> : FEventRegister<T0, T1>
{
    public void BroadCastEvent(T0 arg0, T1 arg1)
    {
        _BroadCastEvent(arg0, arg1);
    }
}

public class FEvent<T0, T1, T2> : FEventRegister<T0, T1, T2>
{
    public void BroadCastEvent(T0 arg0, T1 arg1, T2 arg2)
    {
        _BroadCastEvent(arg0, arg1, arg2);
    }
}

public class FEvent<T0, T1, T2, T3> : FEventRegister<T0, T1, T2, T3>
{
    public void BroadCastEvent(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
    {
        _BroadCastEvent(arg0, arg1, arg2, arg3);
    }
}

public abstract class FEventRegister : FEventRegisterBase
{
    public void AddEventHandler(Action cb)
    {
        _AddEventHandler(cb);
    }

    public void RemoveEventHandler(Action cb)
    {
        _RemoveEventHandler(cb);
    }

    /// <summary>
    /// Returns the IRelease handle produced by the base, as an alternative to calling
    /// RemoveEventHandler later.
    /// </summary>
    public IRelease Subscribe(Action cb)
    {
        return _Subscribe(cb);
    }

    /// <summary>
    /// The null check makes a broadcast with no handlers a no-op; otherwise the stored delegate is
    /// cast to Action and invoked.
    /// </summary>
    protected void _BroadCastEvent()
    {
        if (_delegate != null)
        {
            (_delegate as Action)();
        }
    }
}

/// <summary>
/// Same pattern as the parameterless register, with the argument type fixed by T0 for adding,
/// removing, subscribing and broadcasting alike.
/// </summary>
public abstract class FEventRegister<T0> : FEventRegisterBase
{
    public void AddEventHandler(Action<T0> cb)
    {
        _AddEventHandler(cb);
    }

    public void RemoveEventHandler(Action<T0> cb)
    {
        _RemoveEventHandler(cb);
    }

    public IRelease Subscribe(Action<T0> cb)
    {
        return _Subscribe(cb);
    }

    /// <summary>
    /// The argument is passed unchanged to the handlers, and nothing is done when the delegate is
    /// null.
    /// </summary>
    protected void _BroadCastEvent(T0 arg0)
    {
        if (_delegate != null)
        {
            (_delegate as Action<T0>)(arg0);
        }
    }
}

public abstract class FEventRegister<T0, T1> : FEventRegisterBase
{
    public void AddEventHandler(Action<T0, T1> cb)
    {
        _AddEventHandler(cb);
    }

    public void RemoveEventHandler(Action<T0, T1> cb)
    {
        _RemoveEventHandler(cb);
    }

    public IRelease Subscribe(Action<T0, T1> cb)
    {
        return _Subscribe(cb);
    }

    /// <summary>
    /// The two- to four-argument registers repeat the same check-then-cast-and-invoke step,
    /// differing only in arity.
    /// </summary>
    protected void _BroadCastEvent(T0 arg0, T1 arg1)
    {
        if (_delegate != null)
        {
            (_delegate as Action<T0, T1>)(arg0, arg1);
        }
    }
}

public abstract class FEventRegister<T0, T1, T2> : FEventRegisterBase
{
    public void AddEventHandler(Action<T0, T1, T2> cb)
    {
        _AddEventHandler(cb);
    }

    public void RemoveEventHandler(Action<T0, T1, T2> cb)
    {
        _RemoveEventHandler(cb);
    }

    public IRelease Subscribe(Action<T0, T1, T2> cb)
    {
        return _Subscribe(cb);
    }

    protected void _BroadCastEvent(T0 arg0, T1 arg1, T2 arg2)
    {
        if (_delegate != null)
        {
            (_delegate as Action<T0, T1, T2>)(arg0, arg1, arg2);
        }
    }
}

public abstract class FEventRegister<T0, T1, T2, T3> : FEventRegisterBase
{
    public void AddEventHandler(Action<T0, T1, T2, T3> cb)
    {
        _AddEventHandler(cb);
    }

    public void RemoveEventHandler(Action<T0, T1, T2, T3> cb)
    {
        _RemoveEventHandler(cb);
    }

    public IRelease Subscribe(Action<T0, T1, T2, T3> cb)
    {
        return _Subscribe(cb);
    }

    protected void _BroadCastEvent(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
    {
        if (_delegate != null)
        {
            (_delegate as Action<T0, T1, T2, T3>)(arg0, arg1, arg2, arg3);
        }
    }
}
