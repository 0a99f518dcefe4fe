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
    }
}
