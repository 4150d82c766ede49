using System;

/// <summary>
/// Keeps the handlers of one event in a single multicast delegate; each FEventRegister arity
/// casts it back to its own Action type.
/// </summary>
public abstract class FEventRegisterBase
{
    protected Delegate _delegate;

    protected void _AddEventHandler(Delegate cb)
    {
        _delegate = Delegate.Combine(_delegate, cb);
    }

    protected void _RemoveEventHandler(Delegate cb)
    {
        _delegate = Delegate.Remove(_delegate, cb);
    }

    /// <summary>
    /// Adds the handler; Release on the result removes it again (once).
    /// </summary>
    protected IRelease _Subscribe(Delegate cb)
    {
        _AddEventHandler(cb);
        return new Subscription(() => _RemoveEventHandler(cb));
    }

    private class Subscription : IRelease
    {
        private Action _release;

        public Subscription(Action release)
        {
            _release = release;
        }

        public void Release()
        {
            if (_release != null)
            {
                _release();
                _release = null;
            }
        }
    }
}

public interface IRelease
{
    void Release();
}
