/*
 * Gives a pull-type socket a receive-only typed surface over ZmqSocket. Both constructors pass
 * ZMQ_PULL (7) to the base; the parameterless one passes null in place of a context handle. Only
 * Connect, the four Receive overloads and OnReceive are redeclared. Each forwards its arguments to
 * the base member of the same signature and returns the base result.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	/// 	ZeroMQ PULL socket (single-threaded usage)
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_PULL socket (single-threaded usage)
	/// </remarks>
	public sealed class ZmqPullSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPullSocket"/> class.
		/// </summary>
		public ZmqPullSocket () : base (Interop.ZMQ_PULL, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPullSocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqPullSocket (IntPtr context) : base (Interop.ZMQ_PULL, context)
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
		/// 	Receive data from the peer.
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
			// A false result comes straight from the base; this wrapper adds no retry and no
			// decoding of its own.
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
			// The nonblocking flag passes through unchanged, so the base decides what an empty
			// queue produces.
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
			// The add and remove accessors hand handlers to the base event, so when the base
			// raises OnReceive it reaches handlers attached through this type.
			add { base.OnReceive += value; }
			remove { base.OnReceive -= value; }
		}
	}
}
