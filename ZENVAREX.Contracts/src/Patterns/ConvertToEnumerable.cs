/*
 * Two small event-based adapters. One wraps a single item in a one-element list and raises it as a
 * sequence. The other waits until both of two inputs have arrived, then raises them together in
 * one call.
 */
using System;
using System.Collections.Generic;

namespace ZENVAREX.Contracts.Patterns {
    public class ConvertToEnumerable<T> {
        public event Action<IEnumerable<T>> Enumerable;
        public void SingleItem(T item) {
            List<T> enumerable = new List<T> { item };
            Enumerable(enumerable);
        }
    }
    public class JoinToMultipleArguments<S, T> {
        private S _Input1;
        private bool _Input1Present;
        private T _Input2;
        private bool _Input2Present;
        public JoinToMultipleArguments() { _Input1Present = false; _Input2Present = false; }
        public void In_Input1(S input1) {
            _Input1 = input1;
            _Input1Present = true;
            TrySendOutput();
        }
        public void In_Input2(T input2) {
            _Input2 = input2;
            _Input2Present = true;
            TrySendOutput();
        }
        /// <summary>
        /// Both flags reset before raising, so each output needs fresh values on both inputs. A
        /// repeated input before its partner arrives simply overwrites the earlier value.
        /// </summary>
        private void TrySendOutput() {
            if (_Input1Present && _Input2Present) {
                _Input1Present = false;
                _Input2Present = false;
                Out_Output(_Input1, _Input2);
            }
        }
        public event Action<S, T> Out_Output;
    }
}
