/*
 * Gives a subscribe-type socket a typed surface over ZmqSocket. Both constructors pass ZMQ_SUB (2)
 * to the base; the parameterless one passes null in place of a context handle. The class
 * redeclares Subscribe, Unsubscribe, Connect, the four Receive overloads and OnReceive. Every
 * member forwards to the base member of the same signature, so prefix filtering, receiving and
 * event raising all happen there.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	///		ZeroMQ SUBSCRIBE socket
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_SUBSCRIBE socket (single-threaded usage only)
	/// </remarks>
	public sealed class ZmqSubscribeSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqSubscribeSocket"/> class.
		/// </summary>
		public ZmqSubscribeSocket () : base (Interop.ZMQ_SUB, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqSubscribeSocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqSubscribeSocket (IntPtr context) : base (Interop.ZMQ_SUB, context)
		{
		}

		/// <summary>
		///		Subscribe to a prefix filter.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		public new void Subscribe (byte [] prefix)
		{
			// The byte[] and string forms are separate overloads, so a null literal argument does
			// not compile without a cast.
			base.Subscribe (prefix);
		}

		/// <summary>
		/// 	Subscribe to a prefix filter.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		public new void Subscribe (string prefix)
		{
			base.Subscribe (prefix);
		}

		/// <summary>
		/// 	Unsubscribe from a prefix filter.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		public new void Unsubscribe (byte [] prefix)
		{
			// The prefix is forwarded as given; nothing here checks that it matches an earlier
			// Subscribe call.
			base.Unsubscribe (prefix);
		}

		/// <summary>
		/// 	Unsubscribe from a prefix filter.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		public new void Unsubscribe (string prefix)
		{
			base.Unsubscribe (prefix);
		}

		/// <summary>
		///		Connect the socket to a peer at the specified address.
		/// </summary>
		/// <param name="address">The address.</param>
		public new void Connect (string address)
		{
			// Connect is the only address call redeclared on this type; no Bind is redeclared.
			base.Connect (address);
		}

		/// <summary>
		///		Receive data from the peer.
		/// </summary>
		/// <param name="data">An array of bytes received from the Response socket.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out byte [] data)
		{
			return base.Receive (out data);
		}

		/// <summary>
		///		Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the Response socket.</param>
		/// <returns><c>true</c> if the receive succeeds; <c>false</c> otherwise.</returns>
		public new bool Receive (out string data)
		{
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
			// Hiding with new means the base member runs directly when the socket is held as a
			// ZmqSocket. The outcome is the same, because this member only forwards.
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		/// 	Receive data from the peer.
		/// </summary>
		/// <param name="data">A string received from the Response socket.</param>
		/// <param name="nonblocking">if set to <c>true</c> return immediately from a blocking call.</param>
		/// <returns>
		/// 	<c>true</c> if the receive succeeds; <c>false</c> otherwise.
		/// </returns>
		public new bool Receive (out string data, bool nonblocking)
		{
			return base.Receive (out data, nonblocking);
		}

		/// <summary>
		///		Occurs when a message is received.
		/// </summary>
		public new event ZmqReceiveEvent OnReceive {
			// Handlers go to the base event, so this class holds none itself.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
