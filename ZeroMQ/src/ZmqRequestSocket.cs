/*
 * Gives a request-type socket a typed surface over ZmqSocket. Both constructors pass ZMQ_REQ (3)
 * to the base; the parameterless one passes null in place of a context handle. Every method and
 * event is declared with new, passes its arguments straight to the base member of the same
 * signature and returns that result unchanged, so all sending, receiving and event raising happens
 * in the base. The redeclared set is Connect, Receive, Send and both events; no Bind is redeclared
 * here.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	/// 	ZeroMQ Request Socket
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_REQ socket (single-threaded usage)
	/// </remarks>
	public sealed class ZmqRequestSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqRequestSocket"/> class.
		/// </summary>
		public ZmqRequestSocket () : base (Interop.ZMQ_REQ, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqRequestSocket"/> class.
		/// </summary>
		/// <param name="context">A valid context.</param>
		public ZmqRequestSocket (IntPtr context) : base (Interop.ZMQ_REQ, context)
		{
		}

		/// <summary>
		/// 	Connect the socket to a peer at the specified address.
		/// </summary>
		/// <param name="address">The address to connect to.</param>
		public new void Connect (string address)
		{
			// The address goes on exactly as given; nothing here checks it, so an empty or
			// malformed address reaches the base unchanged.
			base.Connect (address);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">An array of bytes received from the Response socket.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out byte [] data)
		{
			// Because this member hides the base one rather than overriding it, a call through a
			// ZmqSocket-typed reference binds to the base member directly. Both routes end in the
			// same base code, since this one only forwards.
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the Response socket.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data)
		{
			// data is whatever the base assigns before returning; this overload does no decoding
			// or copying of its own.
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">An array of bytes received from the Response socket.</param>
		/// <param name="nonblocking">if set to <c>true</c> return immediately from a blocking call.</param>
		/// <returns>
		/// 	<c>true</c> if the receive succeeds; <c>false</c> otherwise.
		/// </returns>
		public new bool Receive (out byte [] data, bool nonblocking)
		{
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the Response socket.</param>
		/// <param name="nonblocking">if set to <c>true</c> no blocking of the call occurs.</param>
		/// <returns>
		/// 	<c>true</c> if the receive succeeds; <c>false</c> otherwise.
		/// </returns>
		public new bool Receive (out string data, bool nonblocking)
		{
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		/// <remarks>May or may not block until the call succeeds.</remarks>
		public new bool Send (byte [] data)
		{
			// Passing a null literal to Send is ambiguous between the byte[] and string overloads
			// and does not compile; cast it to pick one.
			return base.Send (data);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		/// <remarks>May or may not block until the call succeeds.</remarks>
		public new bool Send (string data)
		{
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
			// The multipart flag is handed on untouched. This class keeps no record of whether a
			// multi-part message is still open, so part ordering rests with the base and the
			// caller.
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
		/// 	Occurs when a message is sent.
		/// </summary>
		public new event ZmqSendEvent OnSend {
			// Handlers added here go to the base event, so this class keeps no handler list of its
			// own, and subscribing through a ZmqSocket reference reaches the same handlers.
			add { base.OnSend += value; }
			remove { base.OnSend -= value; }
		}

		/// <summary>
		/// 	Occurs when a message is received.
		/// </summary>
		public new event ZmqReceiveEvent OnReceive {
			// Removing a handler that was never added is also passed to the base, and whatever the
			// base does in that case applies here.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
