/*
 * xUnit tests that drive the ZeroMQ wrapper sockets over inproc endpoints. Most tests bind one
 * socket, connect its peer, send strings and read them back through Next, which polls with
 * nonblocking receives. Other tests check option round-trips, the OnReceive event and how a native
 * failure becomes a ZmqException. The static pollerKeeper socket lives for the whole class, so
 * disposing each test's sockets never closes the last one.
 */
using System;
using System.Reflection;
using System.Threading;
using Xunit;
using ZeroMQ;

// ZmqSocket keeps one process-wide context and poller, so tests that open sockets run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ZeroMQTests
    {
        // Mono 6.8 aborts the whole process when a thread is aborted just after it started, and
        // ZmqSocket aborts its poller when the last socket is disposed: one socket stays open.
        static readonly ZmqPullSocket pollerKeeper;

        static ZeroMQTests()
        {
            pollerKeeper = new ZmqPullSocket();
        }

        /// <summary>
        /// Matches the Receive(out string, bool) overloads, so a method group such as first.Receive
        /// can be handed straight to Next.
        /// </summary>
        delegate bool TryReceive(out string data, bool nonblocking);

        // Waits up to five seconds for a message, so a broken exchange fails instead of hanging.
        static string Next(TryReceive receive)
        {
            string data;
            // 500 tries with a 10 ms sleep after each miss gives 5000 ms of sleeping before the
            // TimeoutException, plus the time the receives themselves take.
            for (int i = 0; i < 500; i++)
            {
                if (receive(out data, true))
                    return data;
                Thread.Sleep(10);
            }
            throw new TimeoutException("no message");
        }

        [Fact]
        public void PairSocketsExchangeMessagesBothWays()
        {
            using (var first = new ZmqPairSocket())
            using (var second = new ZmqPairSocket())
            {
                // ZmqPairSocket republishes Connect only; its base's Bind makes the other end.
                typeof(ZmqSocket).GetMethod("Bind", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(first, new object[] { "inproc://pair" });
                second.Connect("inproc://pair");

                Assert.True(second.Send("ping"));
                Assert.Equal("ping", Next(first.Receive));
                Assert.True(first.Send("pong"));
                Assert.Equal("pong", Next(second.Receive));
            }
        }

        [Fact]
        public void SubscriberGetsOnlyItsPrefix()
        {
            using (var publisher = new ZmqPublishSocket())
            using (var subscriber = new ZmqSubscribeSocket())
            {
                publisher.Bind("inproc://news");
                subscriber.Connect("inproc://news");
                subscriber.Subscribe("jobs.");
                // Gives the subscription time to reach the publisher, because a publisher drops
                // messages for subscriptions it has not yet seen.
                Thread.Sleep(200);

                // This message does not start with "jobs.", so it is filtered out and the first
                // message the subscriber reads must be "jobs.new".
                publisher.Send("sport.result");
                publisher.Send("jobs.new");
                Assert.Equal("jobs.new", Next(subscriber.Receive));
            }
        }

        [Fact]
        public void PushReachesPull()
        {
            using (var push = new ZmqPushSocket())
            using (var pull = new ZmqPullSocket())
            {
                push.Bind("inproc://work");
                pull.Connect("inproc://work");

                Assert.True(push.Send("task"));
                Assert.Equal("task", Next(pull.Receive));
            }
        }

        [Fact]
        public void RequestGetsReply()
        {
            using (var reply = new ZmqReplySocket())
            using (var request = new ZmqRequestSocket())
            {
                reply.Bind("inproc://service");
                request.Connect("inproc://service");

                // Request and reply sockets strictly alternate, so the steps must run in this
                // order: request sends, reply receives, then reply sends and request receives.
                request.Send("question");
                Assert.Equal("question", Next(reply.Receive));
                reply.Send("answer");
                Assert.Equal("answer", Next(request.Receive));
            }
        }

        [Fact]
        public void ExtendedReplyRoutesByIdentity()
        {
            using (var router = new ZmqExtendedReplySocket())
            using (var dealer = new ZmqExtendedRequestSocket())
            {
                // The identity is set before Connect because ZeroMQ only uses a socket's identity
                // at the moment it connects.
                dealer.Identity = new byte[] { 7, 7 };
                Assert.Equal(new byte[] { 7, 7 }, dealer.Identity);
                router.Bind("inproc://router");
                dealer.Connect("inproc://router");

                dealer.Send("question");
                byte[] identity;
                // The router hands over the sender's identity as the first frame, and ReceiveMore
                // reports that the message's data frame is still waiting.
                Assert.True(router.Receive(out identity));
                Assert.Equal(new byte[] { 7, 7 }, identity);
                Assert.True(router.ReceiveMore);
                Assert.Equal("question", Next(router.Receive));

                // The identity frame goes first so the router knows which connected peer gets the
                // "answer" frame that follows.
                router.Send(identity, false, true);
                router.Send("answer");
                Assert.Equal("answer", Next(dealer.Receive));
            }
        }

        [Fact]
        public void IntegerOptionsReadBackWithTheirNativeSizes()
        {
            using (var push = new ZmqPushSocket())
            {
                // Each value is written and then read back, so a wrong option size or type would
                // show up as a mismatch.
                push.Linger = -1;
                Assert.Equal(-1, push.Linger);
                push.HighWatermark = 5;
                Assert.Equal(5, push.HighWatermark);
                Assert.Equal(Interop.ZMQ_PUSH, push.Type);
            }
        }

        [Fact]
        public void OnReceiveFiresWhenAMessageWaits()
        {
            using (var received = new ManualResetEvent(false))
            using (var push = new ZmqPushSocket())
            using (var pull = new ZmqPullSocket())
            {
                // The handler only signals the event, and WaitOne(5000) returns false if no
                // message arrives within five seconds.
                pull.OnReceive += () => received.Set();
                push.Bind("inproc://events");
                pull.Connect("inproc://events");

                push.Send("wake");
                Assert.True(received.WaitOne(5000));
            }
        }

        [Fact]
        public void NativeFailureThrowsZmqExceptionWithErrno()
        {
            using (var push = new ZmqPushSocket())
            {
                var error = Assert.Throws<ZmqException>(() => push.Bind("no-transport"));
                Assert.Equal(Interop.EINVAL, error.ErrNo);
                Assert.Equal("Invalid argument", error.Message);
            }
        }
    }
}
