using System.ComponentModel;
using System.Threading;
using CalnoRix.Collections;
using Xunit;

namespace SecReport.Tests.Library
{
    // L3: PriorityQueue serves the highest priority first, FIFO within a priority
    public class CollectionsTests
    {
        [Fact]
        public void PriorityQueue_ServesHighestPriorityFirstAndFifoWithin()
        {
            PriorityQueue<string> oQueue = new PriorityQueue<string>();
            oQueue.Enqueue(0, "low");
            oQueue.Enqueue("normal1");
            oQueue.Enqueue(5, "high");
            oQueue.Enqueue("normal2");
            Assert.Equal(4, oQueue.Count);
            Assert.Equal("high", oQueue.Dequeue());
            Assert.Equal("normal1", oQueue.Dequeue());
            Assert.Equal("normal2", oQueue.Dequeue());
            Assert.Equal("low", oQueue.Dequeue());
            Assert.True(oQueue.IsEmpty);
            Assert.ThrowsAny<System.Exception>(() => oQueue.Dequeue());
        }
        [Fact]
        public void BlockingQueue_ReaderWaitsForWriterAndIsReleased()
        {
            sxBlockingQueue<string> oQueue = new sxBlockingQueue<string>();
            string sRead = null;
            Thread oReader = new Thread(() => sRead = oQueue.Dequeue());
            oReader.Start();
            Assert.False(oReader.Join(200));
            oQueue.Enqueue("low", 0);
            Assert.True(oReader.Join(5000));
            Assert.Equal("low", sRead);

            oQueue.Enqueue("a");
            oQueue.Enqueue("b", 3);
            Assert.Equal("b", oQueue.Dequeue());
            Assert.Equal("a", oQueue.Dequeue());

            oQueue.ReleaseReader();
            Assert.Null(oQueue.Dequeue());
        }

        private class Item
        {
            public string sName { get; set; }
        }

        [Fact]
        public void SortableList_SortsByPropertyWithNullsFirstAscending()
        {
            sxSortableBindingList<Item> lst = new sxSortableBindingList<Item>();
            lst.Add(new Item { sName = "b" });
            lst.Add(new Item { sName = null });
            lst.Add(new Item { sName = "a" });
            PropertyDescriptor oProp = TypeDescriptor.GetProperties(typeof(Item))["sName"];

            ((IBindingList)lst).ApplySort(oProp, ListSortDirection.Ascending);
            Assert.Equal(new[] { null, "a", "b" }, new[] { lst[0].sName, lst[1].sName, lst[2].sName });
            ((IBindingList)lst).ApplySort(oProp, ListSortDirection.Descending);
            Assert.Equal(new[] { "b", "a", null }, new[] { lst[0].sName, lst[1].sName, lst[2].sName });
        }
    }
}
