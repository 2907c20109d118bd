/*
 * Moves string messages over ZeroMQ publish/subscribe, with each instance fixed at construction as
 * either a sender or a receiver. A receiver connects its subscriber socket once in the constructor
 * and reads through ReadNext, while a sender creates, binds and disposes a fresh publisher for
 * every Send. Calling the method that does not match the instance's AccessType throws
 * InvalidPropertyException.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Core.Exceptions;
using ZeroMQ;

namespace Queue {
    public class QueueAccess : IQueueAccess, IDisposable {
        private readonly ZmqSubscribeSocket subscriber;
        private readonly AccessType accessType;
        private readonly string host;
        private readonly List<string> queue;

        public QueueAccess() : this("tcp://127.0.0.1:50000", AccessType.Sender) { }

        public QueueAccess(string host, AccessType accessType) {
            this.accessType = accessType;
            this.host = host;

            // Only receivers get a socket here, so subscriber stays null for senders, which
            // Dispose checks.
            if (accessType == AccessType.Receiver) {
                queue = new List<string>();
                subscriber = new ZmqSubscribeSocket();
                subscriber.Connect(host);
                subscriber.Subscribe(String.Empty);
            }
        }

        public void Send(string message) {
            if (accessType != AccessType.Sender) {
                throw new InvalidPropertyException("Queue access is not set as a sender", "AccessType");
            }

            // The publisher binds the endpoint that receivers connect to, and it is disposed after
            // each message.
            using (var publisher = new ZmqPublishSocket()) {
                publisher.Identity = Guid.NewGuid().ToByteArray();
                publisher.RecoverySeconds = 10;

                publisher.Bind(host);

                // This pause gives subscribers time to attach after binding, because pub/sub drops
                // messages published before a subscriber is connected.
                Thread.Sleep(500);

                publisher.Send(message);
            }
        }

        public string ReadNext() {
            if (accessType != AccessType.Receiver) {
                throw new InvalidPropertyException("Queue access is not set as a receiver", "AccessType");
            }

            string result = null;

            subscriber.Receive(out result);

            return result;
        }

        public void Dispose() {
            if (subscriber != null) {
                subscriber.Dispose();
            }
        }
    }

    [ServiceContract]
    public interface IQueueAccess {
        [OperationContract]
        void Send(string message);

        [OperationContract]
        string ReadNext();
    }

    public enum AccessType {
        Sender,
        Receiver
    }
}
