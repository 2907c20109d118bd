/*
 * Gives a publish-type socket a send-only typed surface over ZmqSocket. Both constructors pass
 * ZMQ_PUB (1) to the base; the parameterless one passes null in place of a context handle. The
 * class redeclares Bind, the six Send overloads and OnSend, each forwarding to the base member of
 * the same signature. Poll is the one real override, and its empty body makes any call to Poll on
 * this type do nothing. Because Poll is an override and not a new member, this holds even when the
 * call is made through a ZmqSocket reference.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	///		ZeroMQ PUBLISH socket.
	/// </summary>
	/// <remarks>
	/// 	ZeroMQ ZMQ_PUBLISH socket (single-threaded usage only)
	/// </remarks>
	public sealed class ZmqPublishSocket : ZmqSocket
	{
		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPublishSocket"/> class.
		/// </summary>
		public ZmqPublishSocket () : base (Interop.ZMQ_PUB, null)
		{
		}

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqPublishSocket"/> class.
		/// </summary>
		/// <param name="context">An open context.</param>
		public ZmqPublishSocket (IntPtr context) : base (Interop.ZMQ_PUB, context)
		{
		}

		/// <summary>
		///		Bind the socket to an address.
		/// </summary>
		/// <param name="address">The address to bind to.</param>
		public new void Bind (string address)
		{
			// Bind is the only address call redeclared here, and the address is handed on
			// unchecked.
			base.Bind (address);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data)
		{
			return base.Send (data);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (string data)
		{
			// A null literal argument is ambiguous between the byte[] and string forms and needs a
			// cast.
			return base.Send (data);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block if the send buffer is full.</param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data, bool nonblocking)
		{
			// nonblocking passes through as given; whether a full buffer gives false is decided by
			// the base, not here.
			return base.Send (data, nonblocking);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block if the send buffer is full.</param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (string data, bool nonblocking)
		{
			return base.Send (data, nonblocking);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block if the send buffer is full.</param>
		/// <param name="multipart">
		///		if set to <c>true</c> the message consists of more than one part.
		/// </param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (byte [] data, bool nonblocking, bool multipart)
		{
			// The multipart flag is forwarded as given; this class keeps no state about an
			// unfinished multi-part message.
			return base.Send (data, nonblocking, multipart);
		}

		/// <summary>
		///		Publish the data by sending to subscribers.
		/// </summary>
		/// <param name="data">The data to send.</param>
		/// <param name="nonblocking">if set to <c>true</c> do not block if the send buffer is full.</param>
		/// <param name="multipart">
		///		if set to <c>true</c> the message consists of more than one part.
		/// </param>
		/// <returns><c>true</c> if the data is enqued; <c>false</c> otherwise.</returns>
		public new bool Send (string data, bool nonblocking, bool multipart)
		{
			return base.Send (data, nonblocking, multipart);
		}

		/// <summary>
		///		Do nothing. This socket does not receive.
		/// </summary>
		protected override void Poll ()
		{
		}

		/// <summary>
		///		Occurs when a message is sent.
		/// </summary>
		public new event ZmqSendEvent OnSend {
			// Handlers attach to the base event; no OnReceive is redeclared, which fits the
			// send-only surface.
			add { base.OnSend += value; }
			remove { base.OnSend -= value; }
		}
	}
}
