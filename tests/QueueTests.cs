/*
 * Checks QueueAccess both ways. ReadNext called on the side built with no arguments throws
 * InvalidPropertyException naming AccessType. A Sender on a port also delivers its text to a
 * Receiver on the same port.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Core.Exceptions;
using Queue;
using Xunit;

namespace Tests
{
    public class QueueTests
    {
        static QueueTests()
        {
            // the queue's sockets must not be the last ones: see ZeroMQTests
            RuntimeHelpers.RunClassConstructor(typeof(ZeroMQTests).TypeHandle);
        }

        [Fact]
        public void WrongSideThrowsInvalidPropertyExceptionNamingAccessType()
        {
            var sender = new QueueAccess();
            var error = Assert.Throws<InvalidPropertyException>(() => sender.ReadNext());
            Assert.Equal("AccessType", error.PropertyName);
        }

        [Fact]
        public void SenderReachesReceiver()
        {
            using (var receiver = new QueueAccess("tcp://127.0.0.1:50100", AccessType.Receiver))
            {
                // ReadNext blocks until a message arrives, so it runs on another task. The 5 s
                // wait makes a lost message fail the test instead of hanging it.
                var read = Task.Run(() => receiver.ReadNext());
                new QueueAccess("tcp://127.0.0.1:50100", AccessType.Sender).Send("hello");
                Assert.True(read.Wait(5000));
                Assert.Equal("hello", read.Result);
            }
        }
    }
}
