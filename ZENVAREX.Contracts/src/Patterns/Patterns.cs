/*
 * Small message-passing blocks that connect components through delegates. SplitArguments takes one
 * call with two or three arguments and hands each argument to its own output event, in argument
 * order. TaskAsynchronizer passes its input to its output on a thread-pool task. Synchronizer
 * passes a value, or a bare signal, to its Result event through the SynchronizationContext
 * captured when the instance was built. The custom event accessors of the splitters and
 * asynchronizers all use the same lock-free compare-and-swap loop, so handlers can be added and
 * removed from several threads without a lock. Handlers must be subscribed before input arrives,
 * because the stored delegates are invoked without a null check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZENVAREX.Contracts.Patterns
{
    /// <summary> Implements the Splitter Integration Pattern </summary>
    public class SplitArguments<S, T>
    {
        /// <summary>
        /// Multicast delegate with every handler of Out_Output1. It is null until the first add and
        /// is replaced as a whole on each add or remove, since delegates are immutable.
        /// </summary>
        private Action<S> output1;
        private Action<T> output2;

        /// <summary>
        /// Both outputs run on the calling thread, first before second. If a handler of output1
        /// throws, output2 is never called. If Out_Output1 has no subscriber, the call throws
        /// NullReferenceException before anything is forwarded.
        /// </summary>
        public void In_Input(S input1, T input2)
        {
            output1(input1);
            output2(input2);
        }

        public event Action<S> Out_Output1
        {
            // Lock-free add: read the field, build a new combined delegate, and install it only if
            // the field still holds the value that was read. CompareExchange returns the value it
            // found, so a mismatch means another thread changed the field, and the loop retries
            // from that newer value.
            add
            {
                Action<S> current = output1;
                Action<S> snapshot;
                do
                {
                    snapshot = current;
                    Action<S> updated = (Action<S>)System.Delegate.Combine(snapshot, value);
                    // Example: threads X and Y both read null. X installs A. Y's exchange then
                    // finds A instead of null and fails, so Y retries by combining B onto A, and
                    // neither handler is lost.
                    current = System.Threading.Interlocked.CompareExchange(ref output1, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            // Delegate.Remove leaves the list unchanged when the handler is absent, removes only
            // the last occurrence when the handler was added twice, and yields null when the last
            // handler goes.
            remove
            {
                Action<S> current = output1;
                Action<S> snapshot;
                do
                {
                    snapshot = current;
                    Action<S> updated = (Action<S>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output1, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }

        /// <summary>
        /// Same compare-and-swap accessors as Out_Output1, applied to output2.
        /// </summary>
        public event Action<T> Out_Output2
        {
            add
            {
                Action<T> current = output2;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output2, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                Action<T> current = output2;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output2, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }
    }

    /// <summary> Implements the Splitter Integration Pattern </summary>
    public class SplitArguments<R, S, T>
    {
        /// <summary>
        /// One delegate field per argument, each null until its event gets a handler.
        /// </summary>
        private Action<R> output1;
        private Action<S> output2;
        private Action<T> output3;

        /// <summary>
        /// Forwards R, S, then T on the calling thread. A missing subscriber throws only when its
        /// turn comes, so the earlier outputs have already run by then.
        /// </summary>
        public void In_Input(R input1, S input2, T input3)
        {
            output1(input1);
            output2(input2);
            output3(input3);
        }

        /// <summary>
        /// Same compare-and-swap add and remove as in the two-argument splitter, one pair per
        /// output field.
        /// </summary>
        public event Action<R> Out_Output1
        {
            add
            {
                Action<R> current = output1;
                Action<R> snapshot;
                do
                {
                    snapshot = current;
                    Action<R> updated = (Action<R>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output1, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                Action<R> current = output1;
                Action<R> snapshot;
                do
                {
                    snapshot = current;
                    Action<R> updated = (Action<R>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output1, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }

        public event Action<S> Out_Output2
        {
            add
            {
                Action<S> current = output2;
                Action<S> snapshot;
                do
                {
                    snapshot = current;
                    Action<S> updated = (Action<S>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output2, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                Action<S> current = output2;
                Action<S> snapshot;
                do
                {
                    snapshot = current;
                    Action<S> updated = (Action<S>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output2, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }

        public event Action<T> Out_Output3
        {
            add
            {
                Action<T> current = output3;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output3, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                // Removes from current rather than snapshot; both hold the field value read
                // before the swap.
                Action<T> current = output3;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Remove(current, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output3, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }
    }
    /// <summary> Implements the Synchronous Message Passing </summary>
    public class Synchronizer<T>
    {
        /// <summary>
        /// Chosen once, on the thread that constructs the instance. Later Process calls from any
        /// thread are sent back to it.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;

        /// <summary> Constructor </summary>
        public Synchronizer()
        {
            // On a WPF UI thread this is the dispatcher's context, so Result handlers run on the
            // UI thread. On a thread without a context it is null.
            synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
            {
                // The base SynchronizationContext runs Send inline on the caller's thread, so
                // without a captured context Process acts as a direct call.
                synchronizationContext = new SynchronizationContext();
            }
        }
        
        /// <summary> Hands over an argument to be synchronized </summary>
        public void Process(T t)
        {
            // Send blocks the caller until Result has finished on the context's thread, and an
            // exception from a handler comes back to the caller. The value t travels through the
            // lambda's closure, so the state argument stays unused. Result needs a subscriber, or
            // the invocation throws.
            synchronizationContext.Send((state) => Result(t), null);
        }

        /// <summary>  Synchronized result </summary>
        public event Action<T> Result;
    }

    /// <summary> Implements the Synchronous Message Passing </summary>
    public class Synchronizer
    {
        /// <summary>
        /// Same capture-and-Send logic as Synchronizer&lt;T&gt;, except that Result gets no value.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;

        /// <summary> Constructor </summary>
        public Synchronizer()
        {
            synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
            {
                synchronizationContext = new SynchronizationContext();
            }
        }

        /// <summary> Synchronizes the result </summary>
        public void Process()
        {
            // Blocks until every Result handler has run on the captured context.
            synchronizationContext.Send((state) => Result(), null);
        }

        /// <summary>  Synchronized result </summary>
        public event Action Result;
    }


    /// <summary> Options how the the agent should act when Input() is called. </summary>
    public enum ThreadOptions
    {
        /// <summary>Processes within a background thread.</summary>
        IsBackgroundThread,

        /// <summary>Processes within an independent thread.</summary>
        IsIndipendantThread
    }

    /// <summary> Implements the asynchronous message passing </summary>
    public class TaskAsynchronizer<T>
    {
        /// <summary>
        /// Handlers of Out_Output. The task reads this field when it starts, not when In_Input is
        /// called.
        /// </summary>
        private Action<T> output;

        /// <summary> Implements the asynchronous message passing </summary>
        public void In_Input(T input)
        {
            // Returns at once. Because the handlers run later on a thread-pool task, a handler
            // added or removed before the task starts changes who receives this input. Two quick
            // calls may run at the same time and finish in either order. A handler exception stays
            // in the Task, which is not kept, so it never reaches the caller.
            Task.Factory.StartNew(() => output(input));
        }

        /// <summary> Asynchronous result </summary>
        public event Action<T> Out_Output
        {
            // Same lock-free compare-and-swap add and remove as in SplitArguments.
            add
            {
                Action<T> current = output;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                Action<T> current = output;
                Action<T> snapshot;
                do
                {
                    snapshot = current;
                    Action<T> updated = (Action<T>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }
    }

    /// <summary> Implements the asynchronous message passing </summary>
    public class TaskAsynchronizer<S, T>
    {
        private Action<S, T> output;

        /// <summary>
        /// Both arguments are captured together and delivered in a single two-argument call on a
        /// thread-pool task, with the same timing and exception rules as the one-argument form.
        /// </summary>
        public void In_Input(S input1, T input2)
        {
            Task.Factory.StartNew(() => output(input1, input2));
        }

        /// <summary>
        /// Compare-and-swap accessors over the single two-argument delegate.
        /// </summary>
        public event Action<S, T> Out_Output
        {
            add
            {
                Action<S, T> current = output;
                Action<S, T> snapshot;
                do
                {
                    snapshot = current;
                    Action<S, T> updated = (Action<S, T>)System.Delegate.Combine(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
            remove
            {
                Action<S, T> current = output;
                Action<S, T> snapshot;
                do
                {
                    snapshot = current;
                    Action<S, T> updated = (Action<S, T>)System.Delegate.Remove(snapshot, value);
                    current = System.Threading.Interlocked.CompareExchange(ref output, updated, snapshot);
                }
                while ((object)current != snapshot);
            }
        }

    }

    /// <summary> Options how to handle a possible locked thread </summary>
    public enum LockOptions
    {
        /// <summary> Create a new thread and let the resource be modified within it. The calling thread is not disturbed. </summary>
        LockedThread,

        /// <summary> Move the action method to the modified thread and return the result. The calling thread is disturbed. </summary>
        UnlockedThread
    }
}
