/*
 * Declares P/Invoke entry points into the native libzmq library, plus the numbers its calls take
 * and return: error codes, socket types, socket options, send flags and poll bits. The class holds
 * no state. Callers pass raw handles and pointers in and read integer results. After a failure
 * they call zmq_errno and match the result against the error constants. Some error codes are
 * static readonly values, picked when the class is first used by testing whether the platform is
 * Unix.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ZeroMQ
{
	/**
	 * Interop layer to ZeroMQ.
	 */
	public static class Interop
	{
		/// <summary>
		/// Cdecl callback type that native code invokes to release message data handed over through
		/// zmq_msg_init_data. A delegate passed this way must stay referenced from managed code for
		/// as long as native code may still call it, because the marshaled function pointer does
		/// not keep the delegate alive.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void zmq_free_fn (IntPtr data, IntPtr hint);

               [DllImport("libzmq")]
		public static extern void zmq_version (IntPtr major, IntPtr minor, IntPtr patch);

               [DllImport("libzmq")]
		public static extern int zmq_errno ();

               public const int ZMQ_HAUSNUMERO = 156384712;
               /// <summary>
               /// These codes are static readonly rather than const, so they cannot serve as switch
               /// case labels. Only PlatformID.Unix selects the fixed number; any other value,
               /// Windows included, takes the offset form. So ENOTSUP is 134 on Unix and 156384712
               /// + 1 = 156384713 elsewhere.
               /// </summary>
               public static readonly int ENOTSUP = (Environment.OSVersion.Platform == PlatformID.Unix) ? 134 : ZMQ_HAUSNUMERO + 1;
               public static readonly int EPROTONOSUPPORT = (Environment.OSVersion.Platform == PlatformID.Unix) ? 123 : ZMQ_HAUSNUMERO + 2;
               public static readonly int ENOBUFS = (Environment.OSVersion.Platform == PlatformID.Unix) ? 105 : ZMQ_HAUSNUMERO + 3;
               public static readonly int ENETDOWN = (Environment.OSVersion.Platform == PlatformID.Unix) ? 115 : ZMQ_HAUSNUMERO + 4;
               public static readonly int EADDRINUSE = (Environment.OSVersion.Platform == PlatformID.Unix) ? 112 : ZMQ_HAUSNUMERO + 5;
               public static readonly int EADDRNOTAVAIL = (Environment.OSVersion.Platform == PlatformID.Unix) ? 125 : ZMQ_HAUSNUMERO + 6;
               public static readonly int ECONNREFUSED = (Environment.OSVersion.Platform == PlatformID.Unix) ? 111 : ZMQ_HAUSNUMERO + 7;
               public static readonly int EINPROGRESS = (Environment.OSVersion.Platform == PlatformID.Unix) ? 119 : ZMQ_HAUSNUMERO + 8;
               public const int EFSM = ZMQ_HAUSNUMERO + 51;
               public const int ENOCOMPATPROTO = ZMQ_HAUSNUMERO + 52;
               public const int ETERM = ZMQ_HAUSNUMERO + 53;
               public const int EMTHREAD = ZMQ_HAUSNUMERO + 54;
               public const int EINTR = 4;
               public const int EBADF = 9;
               public const int EAGAIN = 11;
               public const int ENOMEM = 12;
               public const int EFAULT = 14;
               public const int ENODEV = 19;
               public const int EINVAL = 22;
               public const int EMFILE = 24;
               public const int EPIPE = 32;
               public const int ENAMETOOLONG = 36;
               public const int ECONNABORTED = 103;
               public const int ECONNRESET = 104;
               public const int ETIMEDOUT = 110;
               public const int EHOSTUNREACH = 113;

		// zmq_strerror ()
               [DllImport("libzmq")]
		public static extern IntPtr zmq_strerror (int errnum);

               [DllImport("libzmq")]
		public static extern int zmq_msg_init (IntPtr msg);

               [DllImport("libzmq")]
		public static extern int zmq_msg_init_size (IntPtr msg, int size);

               /// <summary>
               /// Wraps existing native memory without copying it; the library later calls ffn with
               /// data and hint so the caller can release that memory.
               /// </summary>
               [DllImport("libzmq")]
		public static extern int zmq_msg_init_data (IntPtr msg, IntPtr data, int size, zmq_free_fn ffn, IntPtr hint);

               /// <summary>
               /// Each message set up by one of the init calls needs a matching close to release
               /// its buffer.
               /// </summary>
               [DllImport("libzmq")]
		public static extern int zmq_msg_close (IntPtr msg);

               [DllImport("libzmq")]
		public static extern int zmq_msg_move (IntPtr dest, IntPtr src);

               [DllImport("libzmq")]
		public static extern int zmq_msg_copy (IntPtr dest, IntPtr src);

               /// <summary>
               /// The returned pointer stays valid only while the message is open, so copy
               /// zmq_msg_size bytes out (for example with Marshal.Copy) before closing it.
               /// </summary>
               [DllImport("libzmq")]
		public static extern IntPtr zmq_msg_data (IntPtr msg);

               [DllImport("libzmq")]
		public static extern int zmq_msg_size (IntPtr msg);

               public const int ZMQ_DELIMITER = 31;
               public const int ZMQ_VSM = 32;

               public const int ZMQ_PAIR = 0;
               public const int ZMQ_PUB = 1;
               public const int ZMQ_SUB = 2;
               public const int ZMQ_REQ = 3;
               public const int ZMQ_REP = 4;
               public const int ZMQ_XREQ = 5;
               public const int ZMQ_XREP = 6;
               /// <summary>
               /// ZMQ_UPSTREAM shares 7 with ZMQ_PULL and ZMQ_DOWNSTREAM shares 8 with ZMQ_PUSH, so
               /// a type compared against either name matches both. Obsolete turns each use into a
               /// compiler warning, and EditorBrowsable Never hides these names from code
               /// completion.
               /// </summary>
               [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
               public const int ZMQ_UPSTREAM = 7;
               [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
               public const int ZMQ_DOWNSTREAM = 8;

               public const int ZMQ_PULL = 7;
               public const int ZMQ_PUSH = 8;
               public const int ZMQ_XPUB = 9;
               public const int ZMQ_XSUB = 10;

		// zmq_init ()
               [DllImport("libzmq")]
		public static extern IntPtr zmq_init (int io_threads);

		// zmq_term ()
               [DllImport("libzmq")]
		public static extern int zmq_term (IntPtr context);

		// zmq_socket ()
               [DllImport("libzmq")]
		public static extern IntPtr zmq_socket (IntPtr context, int type);

		// zmq_close ()
               [DllImport("libzmq")]
		public static extern int zmq_close (IntPtr socket);

               public const int ZMQ_HWM = 1;
               public const int ZMQ_SWAP = 3;
               public const int ZMQ_AFFINITY = 4;
               public const int ZMQ_IDENTITY = 5;
               public const int ZMQ_SUBSCRIBE = 6;
               public const int ZMQ_UNSUBSCRIBE = 7;
               public const int ZMQ_RATE = 8;
               public const int ZMQ_RECOVERY_IVL = 9;
               public const int ZMQ_MCAST_LOOP = 10;
               public const int ZMQ_SNDBUF = 11;
               public const int ZMQ_RCVBUF = 12;
               public const int ZMQ_RCVMORE = 13;
               public const int ZMQ_FD = 14;
               public const int ZMQ_EVENTS = 15;
               public const int ZMQ_TYPE = 16;
               public const int ZMQ_LINGER = 17;
               public const int ZMQ_RECONNECT_IVL = 18;
               public const int ZMQ_BACKLOG = 19;
               public const int ZMQ_RECOVERY_IVL_MSEC = 20;
               public const int ZMQ_RECONNECT_IVL_MAX = 21;


		// zmq_setsockopt ()
               [DllImport("libzmq")]
		public static extern int zmq_setsockopt (IntPtr socket, int option, IntPtr optval, int optvallen);

		// zmq_getsockopt ()
               [DllImport("libzmq")]
		public static extern int zmq_getsockopt (IntPtr socket, int option, IntPtr optval, IntPtr optvallen);

		// zmq_bind ()
		[DllImport("libzmq", CharSet=CharSet.Ansi)]
		public static extern int zmq_bind (IntPtr socket, string addr);

		// zmq_connect ()
		[DllImport("libzmq", CharSet=CharSet.Ansi)]
		public static extern int zmq_connect (IntPtr socket, string addr);

               /// <summary>
               /// These are bit flags for zmq_send and zmq_recv and combine with a bitwise OR: a
               /// nonblocking part followed by more parts is sent with 1 | 2 = 3.
               /// </summary>
               public const int ZMQ_NOBLOCK = 1;
               public const int ZMQ_SNDMORE = 2;

		// zmq_send ()
               [DllImport("libzmq")]
		public static extern int zmq_send (IntPtr socket, IntPtr msg, int flags);

		// zmq_recv ()
               [DllImport("libzmq")]
		public static extern int zmq_recv (IntPtr socket, IntPtr msg, int flags);

		/// <summary>
		/// C# structs are laid out sequentially by default, so this field order is what lets native
		/// code read socket, fd, events and revents at the right offsets. Reordering or adding
		/// fields breaks zmq_poll.
		/// </summary>
		public struct zmq_pollitem_t
		{
			public IntPtr socket;
			public IntPtr fd;
			public short events;
			public short revents;
		}

		public const int ZMQ_POLLIN = 1;
		public const int ZMQ_POLLOUT = 2;
		public const int ZMQ_POLLERR = 4;

		/// <summary>
		/// [In, Out] lets the revents that native code writes come back into the managed array.
		/// nitems tells the library how many entries to read, so it must not exceed items.Length.
		/// </summary>
		[DllImport("libzmq")]
		public static extern int zmq_poll (
			[In, Out] zmq_pollitem_t [] items,
			int nitems, int timeout);

		public enum ZmqSocketType
		{
			Push = ZMQ_PUSH,
			Rep = ZMQ_REP
		}

		public enum ZmqSocketOption
		{
			HighWatermark = ZMQ_HWM,
			Swap = ZMQ_SWAP,
			Affinity = ZMQ_AFFINITY,
			Identity = ZMQ_IDENTITY,
			Subscribe = ZMQ_SUBSCRIBE,
			Unsubscribe = ZMQ_UNSUBSCRIBE,
			MulticastRate = ZMQ_RATE,
			RecoverySeconds = ZMQ_RECOVERY_IVL,
			MulticastLoopback = ZMQ_MCAST_LOOP,
			SendBufferSize = ZMQ_SNDBUF,
			ReceiveBufferSize = ZMQ_RCVBUF,
			ReceiveMore = ZMQ_RCVMORE,
			FileDescriptor = ZMQ_FD,
			EventState = ZMQ_EVENTS,
			Type = ZMQ_TYPE,
			Linger = ZMQ_LINGER,
			ReconnectInterval = ZMQ_RECONNECT_IVL,
			ReconnectIntervalMax = ZMQ_RECONNECT_IVL_MAX,
			RecoveryInterval = ZMQ_RECOVERY_IVL_MSEC,
			MessageBacklog = ZMQ_BACKLOG
		}

		public enum ZmqSendRecvOptions
		{
			NoBlock = ZMQ_NOBLOCK,
			SendMore = ZMQ_SNDMORE
		}

		public enum zmq_Error
		{
			EAGAIN = Interop.EAGAIN
		}

		public enum zmq_PollEvents
		{
			ZMQ_POLLIN = Interop.ZMQ_POLLIN
		}
	}
}
