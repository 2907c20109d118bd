/*
 * Holds the exception type that pairs a message with a native error number, and the two delegate
 * types that socket events use. Receive handlers get no arguments; send handlers get the sent
 * bytes and a nullable multipart flag.
 */
using System;

namespace ZeroMQ
{
	/// <summary>
	/// 	Handles ZeroMQ exceptions.
	/// </summary>
	public class ZmqException : Exception
	{
		/// <summary>
		/// 	Gets the error number value.
		/// </summary>
		/// <value>The error number value as stored from zmq_errno.</value>
		public int ErrNo { get; private set; }

		/// <summary>
		/// 	Initializes a new instance of the <see cref="ZmqException"/> class.
		/// </summary>
		/// <param name="errno">The errno.</param>
		/// <param name="message">The message.</param>
		public ZmqException (int errno, string message) : base (message)
		{
			// ErrNo has a private setter, so this constructor is the only place it is set.
			this.ErrNo = errno;
		}
	}

	/// <summary>
	/// 	A callback event for data received on the socket.
	/// </summary>
	public delegate void ZmqReceiveEvent ();

	/// <summary>
	/// 	A callback event for data sent on a socket.
	/// </summary>
	/// <param name="data">the data sent on the socket</param>
	/// <param name="multipart">if set to <c>true</c> the data is part of a multi-part message</param>
	public delegate void ZmqSendEvent (byte[] data, bool? multipart);
}
