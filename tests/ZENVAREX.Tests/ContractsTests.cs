using System.Collections.Generic;
using System.Collections.Specialized;
using Xunit;
using ZENVAREX.Contracts.Collections;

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
    }
}
