using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using Xunit;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void RangeCollection_AddsInsertsAndMovesBeforeAnItem_WithOneEventEach()
        {
            var list = new ObservableRangeCollection<string> { "a", "b" };
            var events = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => events.Add(e.Action);

            list.AddRange(new[] { "c", "d" });
            list.InsertRange(1, new[] { "x", "y" });
            Assert.Equal(new[] { "a", "x", "y", "b", "c", "d" }, list);

            list.MoveRange("x", new[] { "c", "d" });
            Assert.Equal(new[] { "a", "c", "d", "x", "y", "b" }, list);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Move }, events);
        }

        [Fact]
        public void SplitArguments_RaisesEachPartInOrder()
        {
            var split = new SplitArguments<int, string>();
            var seen = new List<object>();
            split.Out_Output1 += i => seen.Add(i);
            split.Out_Output2 += s => seen.Add(s);
            split.In_Input(7, "seven");
            Assert.Equal(new object[] { 7, "seven" }, seen);
        }

        [Fact]
        public void Asynchronizer_RaisesOnAnotherThread()
        {
            var asynchronizer = new Asynchronizer<int>(ThreadOptions.IsBackgroundThread, LockOptions.LockedThread);
            int thread = 0, value = 0;
            var done = new ManualResetEventSlim();
            asynchronizer.Out_Output += i => { value = i; thread = Environment.CurrentManagedThreadId; done.Set(); };
            asynchronizer.In_Input(5);
            Assert.True(done.Wait(5000));
            Assert.Equal(5, value);
            Assert.NotEqual(Environment.CurrentManagedThreadId, thread);
        }
    }
}
