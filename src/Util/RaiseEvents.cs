/*
 * Carries a single read-only value in event arguments and raises events so that one failing
 * handler does not stop the others.
 */
using System;
using System.ComponentModel;

namespace Util
{
    public class ReadOnlyEventArgs<T> : EventArgs
    {
        public T Parameter { get; private set; }

        public ReadOnlyEventArgs(T input)
        {
            Parameter = input;
        }
    }

    public class RaiseEventArgs
    {
        public static void RaiseEvent<TEventArgs>
            (EventHandler<TEventArgs> e, object sender, TEventArgs a)
            where TEventArgs : EventArgs
        {
            if (e != null)
                foreach (EventHandler<TEventArgs> @delegate in e.GetInvocationList())
                    try
                    {
                        // A handler whose target needs marshaling, such as a form control called
                        // from another thread, runs through its synchronous Invoke. Exceptions
                        // from any handler are swallowed.
                        if (@delegate.Target is ISynchronizeInvoke synch && synch.InvokeRequired)
                            synch.Invoke(@delegate, new object[] { sender, a });
                        else
                            @delegate.Invoke(sender, a);
                    }
                    catch { }
        }
    }
}
