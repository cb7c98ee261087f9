/*
 * Runs subscribers' handlers on a newly created thread for each call. In_Input starts a thread
 * that raises Out_Output, with the given value in the generic version and with no arguments in the
 * other. ThreadOptions decides whether that thread is a background thread, which won't keep the
 * process alive. LockOptions decides whether raises are serialized through a per-instance lock.
 * Subscribe to Out_Output before calling In_Input, since the event is raised without a null check.
 */
using System;
using System.Threading;

namespace ZENVAREX.Contracts.Patterns {
    public class Asynchronizer<T> {
        private ThreadOptions _ThreadOption;
        private LockOptions _LockOption;
        private readonly object _Lock = new object();
        public Asynchronizer(ThreadOptions threadOption, LockOptions lockOption) {
            _ThreadOption = threadOption;
            _LockOption = lockOption;
        }
        public void In_Input(T input) {
            // Each call gets its own thread, so outputs from successive calls may run in any
            // order.
            Thread queueThread = new Thread(() => Process(input));
            if (_ThreadOption == ThreadOptions.IsBackgroundThread) { queueThread.IsBackground = true; }
            queueThread.Start();
        }
        public event Action<T> Out_Output;
        private void Process(T input) {
            // If the lock option matches neither value, the input is dropped without raising the
            // event.
            if (_LockOption == LockOptions.UnlockedThread) { Out_Output(input); }
            else if (_LockOption == LockOptions.LockedThread) { lock (_Lock) { Out_Output(input); } }
        }
    }
    public class Asynchronizer {
        private ThreadOptions _ThreadOption;
        private LockOptions _LockOption;
        private readonly object _Lock = new object();
        public Asynchronizer(ThreadOptions threadOption, LockOptions lockOption) {
            _ThreadOption = threadOption;
            _LockOption = lockOption;
        }
        public void In_Input() {
            Thread queueThread = new Thread(() => Process());
            if (_ThreadOption == ThreadOptions.IsBackgroundThread) { queueThread.IsBackground = true; }
            queueThread.Start();
        }
        public event Action Out_Output;
        private void Process() {
            if (_LockOption == LockOptions.UnlockedThread) { Out_Output(); }
            else if (_LockOption == LockOptions.LockedThread) { lock (_Lock) { Out_Output(); } }
        }
    }
}
