// Stand-in for uFrame (outside library): the observer lists behind its properties, signals and events.
using System;
using System.Collections.Generic;

namespace uFrame.MVVM
{
    /// <summary>Subscribers of one source; a disposed entry is skipped even within a running dispatch.</summary>
    internal class ObserverList<T>
    {
        readonly List<Entry> _entries = new List<Entry>();

        class Entry : IDisposable
        {
            public IObserver<T> Observer;
            public ObserverList<T> Owner;
            public void Dispose()
            {
                if (Owner == null) return;
                Owner._entries.Remove(this);
                Owner = null;
            }
        }

        public IDisposable Add(IObserver<T> observer)
        {
            var entry = new Entry { Observer = observer, Owner = this };
            _entries.Add(entry);
            return entry;
        }

        public void Notify(T value)
        {
            foreach (var entry in _entries.ToArray())
                if (entry.Owner != null) entry.Observer.OnNext(value);
        }
    }

    internal class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> _next;
        public ActionObserver(Action<T> next) { _next = next; }
        public void OnNext(T value) { _next(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    internal class ActionDisposable : IDisposable
    {
        Action _dispose;
        public ActionDisposable(Action dispose) { _dispose = dispose; }
        public void Dispose()
        {
            var action = _dispose;
            _dispose = null;
            if (action != null) action();
        }
    }
}
