/*
 * Gives an extended request socket a typed surface over ZmqSocket. Both constructors pass ZMQ_XREQ
 * (5) to the base; the parameterless one passes null in place of a context handle. Connect, six
 * Send overloads, four Receive overloads and both events are redeclared with new. Each hands its
 * arguments to the base member of the same signature and returns that result unchanged. No Bind is
 * redeclared here.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	///		ZeroMQ extended REQUEST socket.
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_XREQ socket (single-threaded usage only)
	/// </remarks>
	public sealed class ZmqExtendedRequestSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqExtendedRequestSocket"/> class.
		/// </summary>
		public ZmqExtendedRequestSocket () : base (Interop.ZMQ_XREQ, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqExtendedRequestSocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqExtendedRequestSocket (IntPtr context) : base (Interop.ZMQ_XREQ, context)
		{
		}

		/// <summary>
		/// 	Connect the socket to a peer at the specified address.
		/// </summary>
		/// <param name="address">The address to connect to.</param>
		public new void Connect (string address)
		{
			// Nothing here checks the address; an empty or malformed one reaches the base as
			// given.
			base.Connect (address);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data)
		{
			return base.Send (data);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (string data)
		{
			// A null literal argument needs a cast, since it matches both the byte[] and string
			// overloads.
			return base.Send (data);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block waiting for the call to succeed.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data, bool nonblocking)
		{
			// The boolean result is the base's own, and no retry happens here when a nonblocking
			// send returns false.
			return base.Send (data, nonblocking);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block waiting for the call to succeed.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (string data, bool nonblocking)
		{
			return base.Send (data, nonblocking);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block waiting for the call to succeed.</param>
		/// <param name="multipart">if set to <c>true</c> the message contains more than one part.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data, bool nonblocking, bool multipart)
		{
			// multipart is forwarded untouched. No per-message state is kept here, so the base and
			// the caller decide how parts are grouped.
			return base.Send (data, nonblocking, multipart);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block waiting for the call to succeed.</param>
		/// <param name="multipart">if set to <c>true</c> the message contains more than one part.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (string data, bool nonblocking, bool multipart)
		{
			return base.Send (data, nonblocking, multipart);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">An array of bytes received from the peer.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out byte [] data)
		{
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the peer.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data)
		{
			// Any decoding of the received bytes into text is done by the base; this overload only
			// forwards.
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">An array of bytes received from the peer.</param>
		/// <param name="nonblocking">if set to <c>true</c> return immediately from a blocking call.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out byte [] data, bool nonblocking)
		{
			// The base assigns data before any normal return, as out parameters require, and data
			// may be null on a false result.
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the peer.</param>
		/// <param name="nonblocking">if set to <c>true</c> return immediately from a blocking call.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data, bool nonblocking)
		{
			// These new members are bypassed when the socket is held as ZmqSocket; the base member
			// then runs directly, with the same effect.
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Occurs when a message is sent.
		/// </summary>
		public new event ZmqSendEvent OnSend {
			// Handlers receive the bytes that were sent and a nullable multipart flag, as
			// ZmqSendEvent declares, and live in the base event.
			add { base.OnSend += value; }
			remove { base.OnSend -= value; }
		}

		/// <summary>
		/// 	Occurs when a message is received.
		/// </summary>
		public new event ZmqReceiveEvent OnReceive {
			// ZmqReceiveEvent carries no arguments, so a handler attached here gets no message
			// data from the call itself.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
