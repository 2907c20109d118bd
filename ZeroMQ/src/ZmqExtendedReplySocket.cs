/*
 * Gives an extended reply socket a typed surface over ZmqSocket. Both constructors pass ZMQ_XREP
 * (6) to the base; the parameterless one passes null in place of a context handle. Bind, six Send
 * overloads, four Receive overloads and both events are redeclared with new. Each hands its
 * arguments to the base member of the same signature and returns that result, so all socket work
 * happens in the base. No Connect is redeclared here.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	///		ZeroMQ extended REPLY socket.
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_XREP socket (single-threaded usage only)
	/// </remarks>
	public sealed class ZmqExtendedReplySocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqExtendedReplySocket"/> class.
		/// </summary>
		public ZmqExtendedReplySocket () : base (Interop.ZMQ_XREP, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqExtendedReplySocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqExtendedReplySocket (IntPtr context) : base (Interop.ZMQ_XREP, context)
		{
		}

		/// <summary>
		///		Bind the socket to an address.
		/// </summary>
		/// <param name="address">The address to bind to.</param>
		public new void Bind (string address)
		{
			// The address is handed on unchecked. If binding fails, the failure surfaces however
			// the base reports it, since nothing here catches.
			base.Bind (address);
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
			// Send(null) without a cast fails to compile, because null converts to both byte[] and
			// string.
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
			// The multipart flag passes straight through. This class tracks no open multi-part
			// message, so keeping parts in order is up to the caller.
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
			// The base must assign data before a normal return, as C# requires for out parameters,
			// though data may be null when the result is false.
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the peer.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data)
		{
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
			// The nonblocking choice is forwarded as given, and a false result is not turned into
			// an exception here.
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
			// Because these members hide rather than override, a ZmqSocket-typed reference calls
			// the base member directly. The outcome matches, since this member only forwards.
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Occurs when a message is sent.
		/// </summary>
		public new event ZmqSendEvent OnSend {
			// OnSend handlers receive the sent bytes and a nullable multipart flag, per
			// ZmqSendEvent; they are stored by the base event.
			add { base.OnSend += value; }
			remove { base.OnSend -= value; }
		}

		/// <summary>
		/// 	Occurs when a message is received.
		/// </summary>
		public new event ZmqReceiveEvent OnReceive {
			// The remove accessor also forwards, so a handler attached through a ZmqSocket
			// reference can be detached through this type.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
