/*
 * Gives a pair-type socket a two-way typed surface over ZmqSocket. Both constructors pass ZMQ_PAIR
 * (0) to the base; the parameterless one passes null in place of a context handle. The class
 * redeclares Connect, six Send overloads, four Receive overloads and both events. Each is declared
 * with new, forwards its arguments to the base member of the same signature and returns that
 * result. No Bind is redeclared here.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	///		ZeroMQ PAIR socket.
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_PAIR socket (single-threaded usage only)
	/// </remarks>
	public sealed class ZmqPairSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPairSocket"/> class.
		/// </summary>
		public ZmqPairSocket () : base (Interop.ZMQ_PAIR, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPairSocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqPairSocket (IntPtr context) : base (Interop.ZMQ_PAIR, context)
		{
		}

		/// <summary>
		/// 	Connect the socket to a peer at the specified address.
		/// </summary>
		/// <param name="address">The address to connect to.</param>
		public new void Connect (string address)
		{
			// Any exception the base throws for a bad or unreachable address passes through, since
			// nothing here catches it.
			base.Connect (address);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The message to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data)
		{
			// A null literal argument is ambiguous between the byte[] and string overloads and
			// needs a cast to compile.
			return base.Send (data);
		}

		/// <summary>
		/// 	Send data to the peer.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <returns><c>true</c> if the send succeeds; <c>false</c> otherwise.</returns>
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
			// nonblocking is forwarded as given, and a false result is returned as is rather than
			// turned into an exception.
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
			// With multipart set, this class still keeps no state saying a message is unfinished.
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
			// C# requires the base to assign data before it returns normally, so data always holds
			// some value afterwards, possibly null when the result is false.
			return base.Receive (out data);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the peer.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data)
		{
			// Turning the received bytes into text is left to the base; this overload does no
			// decoding.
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
			// Hiding with new means a ZmqSocket-typed reference calls the base member directly;
			// both routes run the same base code.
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
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Occurs when a message is sent.
		/// </summary>
		public new event ZmqSendEvent OnSend {
			// Handlers take the sent bytes and a nullable multipart flag, as ZmqSendEvent defines,
			// and are stored by the base event rather than here.
			add { base.OnSend += value; }
			remove { base.OnSend -= value; }
		}

		/// <summary>
		/// 	Occurs when a message is received.
		/// </summary>
		public new event ZmqReceiveEvent OnReceive {
			// ZmqReceiveEvent passes no arguments, so a handler learns nothing about the message
			// from the call itself.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
