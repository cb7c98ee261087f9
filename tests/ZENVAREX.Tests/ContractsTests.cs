/*
 * Tests the batch operations of ObservableRangeCollection: AddRange, InsertRange and both
 * MoveRange forms, counting the CollectionChanged actions and the Count property notices each
 * batch raises.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xunit;
using ZENVAREX.Contracts.Collections;

namespace ZENVAREX.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void RangeCollection_AddsInsertsAndMoves_WithOneResetAndCountNoticeEach()
        {
            var list = new ObservableRangeCollection<string> { "a", "b" };
            var events = new List<NotifyCollectionChangedAction>();
            var countNotices = 0;
            list.CollectionChanged += (s, e) => events.Add(e.Action);
            ((INotifyPropertyChanged)list).PropertyChanged += (s, e) => { if (e.PropertyName == "Count") countNotices++; };

            list.AddRange(new[] { "c", "d" });
            list.InsertRange(1, new[] { "x", "y" });
            Assert.Equal(new[] { "a", "x", "y", "b", "c", "d" }, list);

            // The items move to just before "x": a, x, y, b, c, d becomes a, c, d, x, y, b.
            list.MoveRange("x", new[] { "c", "d" });
            Assert.Equal(new[] { "a", "c", "d", "x", "y", "b" }, list);
            // Here the target is an index, so y and b go to position 0.
            list.MoveRange(0, new[] { "y", "b" });
            Assert.Equal(new[] { "y", "b", "a", "c", "d", "x" }, list);
            // A list view takes no event that carries several items, so each batch is one Reset.
            Assert.Equal(Enumerable.Repeat(NotifyCollectionChangedAction.Reset, 4), events);
            // There is one Count notice per batch, including the two moves, which leave the count
            // at six.
            Assert.Equal(4, countNotices);
        }
    }
}
