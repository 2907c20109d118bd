/*
 * Wraps native ZeroMQ sockets for .NET. The abstract base creates a native socket on either a
 * caller-supplied context or a process-wide context that the first construction creates. The push
 * and reply subclasses republish chosen protected members as public. Option getters and setters,
 * Send and Receive move values between managed arrays and unmanaged blocks from AllocHGlobal,
 * turning EAGAIN into a false return and other native failures into ZmqException. Every live
 * socket sits in a static linked list that one background thread walks round-robin, polling each
 * for input and raising OnReceive, while Send raises OnSend on the thread pool. Disposing the last
 * socket stops that thread, terminates the shared context and resets the static state, so a later
 * construction starts afresh.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

#endregion

namespace ZeroMQ
{
  /// <summary>
  /// This class provides an abstract base of all generic ZeroMQ sockets.  While all the
  /// methods are protected, there are public interfaces provided for each actual and
  /// relevant socket type.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class ZmqSocket : MarshalByRefObject, IDisposable
  {
    /// <summary>
    /// Using this class' constructor will initialise the ZMQ context if it has not yet been done.
    /// The address created makes this socket available across safe thread boundaries.
    /// </summary>
    /// <param name="type">The socket type.</param>
    /// <param name="context">An optional context to use for creating this socket.</param>
    protected ZmqSocket(Int32 type, IntPtr? context)
    {
      // The shared context, socket list and poller are built together the first time any socket is
      // constructed, and again after the last socket was disposed and reset s_context to zero.
      // Later constructions skip this block even when they pass their own context.
      if(s_context == IntPtr.Zero)
      {
        // The list must exist before the poller starts, because Schedule takes an enumerator over
        // it as soon as the thread runs. Being a background thread, the poller does not keep the
        // process alive on its own.
        s_socket_list = new LinkedList<ZmqSocket>();
        s_poller = new Thread(Schedule) { IsBackground = true };
        s_poller.Start();

        // The shared context gets as many I/O threads as there are processors, e.g. 8 on an
        // eight-core machine.
        s_context = Interop.zmq_init(Environment.ProcessorCount);
        if(s_context == IntPtr.Zero)
          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // A null or zero context falls back to the shared one, so new ZmqPushSocket(IntPtr.Zero)
      // behaves like the parameterless constructor.
      if(context != null && context != IntPtr.Zero)
        Context = context.Value;
      else
        Context = s_context;

      // The type code from the subclass constructor is passed to the native library unchanged; a
      // zero handle means creation failed.
      Socket = Interop.zmq_socket(Context, type);

      if(Socket == IntPtr.Zero)
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));

      // The poller holds this same lock while it polls, so the add waits until the current poll
      // ends. The change to the list makes the poller's enumerator throw on its next step, and the
      // poller then restarts from the head and sees this socket.
      lock(s_socket_list)
      {
        s_socket_list.AddLast(this);
      }
    }

    #region Global Socket Options

    /// <summary>
    /// Gets the version number of ZeroMQ that this class has been built against.
    /// </summary>
    public string Version
    {
      get
      {
        // The version string is computed on the first read and cached per instance; later reads
        // return the cached string without a native call.
        if(string.IsNullOrEmpty(m_version))
        {
          // Three separate Int32 slots receive the major, minor and patch numbers that zmq_version
          // writes through these pointers.
          IntPtr major = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));
          IntPtr minor = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));
          IntPtr patch = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));

          Interop.zmq_version(major, minor, patch);

          // The three numbers are joined with dots, e.g. 2, 1 and 10 give "2.1.10".
          m_version = Marshal.ReadInt32(major) + "." + Marshal.ReadInt32(minor) + "." + Marshal.ReadInt32(patch);

          Marshal.FreeHGlobal(major);
          Marshal.FreeHGlobal(minor);
          Marshal.FreeHGlobal(patch);
        }

        return m_version;
      }
    }

    /// <summary>
    /// Internal method that returns the value of a specified option of type 'long'.
    /// </summary>
    /// <returns>The current value of the setting for this socket.</returns>
    protected Int64 GetIntSocketOpt(Int32 option)
    {
      // Obtain data as a byte array from socket
      IntPtr value = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int64)));
      // The native call takes the option length through a pointer, so a pointer-sized slot is
      // allocated for it next to the 8-byte value slot. It holds the slot's size on the way in and
      // the size of the value written on the way out.
      IntPtr length = Marshal.AllocHGlobal(IntPtr.Size);
      Marshal.WriteIntPtr(length, new IntPtr(Marshal.SizeOf(typeof(Int64))));

      // A nonzero return is a native failure; the error number and its text from zmq_strerror go
      // into the exception.
      if(Interop.zmq_getsockopt(Socket, option, value, length) != 0)
      {
        Marshal.FreeHGlobal(value);
        Marshal.FreeHGlobal(length);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // An int option such as the type or linger comes back as 4 bytes and is widened, so -1 stays
      // -1; the others are read as Int64. Every integer property and the boolean properties built
      // on them go through this one path.
      Int64 result = Marshal.ReadIntPtr(length).ToInt32() == Marshal.SizeOf(typeof(Int32)) ? Marshal.ReadInt32(value) : Marshal.ReadInt64(value);

      Marshal.FreeHGlobal(value);
      Marshal.FreeHGlobal(length);

      return result;
    }

    /// <summary>
    /// Internal method that sets the value of a specific option of type 'long'.
    /// </summary>
    /// <param name="option">The option id to set.</param>
    /// <param name="value">The value to assign for this option.</param>
    /// <param name="size">The option's native size: 8 bytes, or 4 for an int option.</param>
    protected void SetIntSocketOpt(Int32 option, Int64 value, Int32 size = sizeof(Int64))
    {
      // The value is written into an unmanaged block of the option's size, and that same size is
      // passed as the option length.
      IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int64)));

      if(size == sizeof(Int32))
        Marshal.WriteInt32(pointer, (Int32)value);
      else
        Marshal.WriteInt64(pointer, value);

      // A nonzero return means the native library rejected the option or value; the block is
      // released before the exception leaves.
      if(Interop.zmq_setsockopt(Socket, option, pointer, size) != 0)
      {
        Marshal.FreeHGlobal(pointer);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      Marshal.FreeHGlobal(pointer);
    }

    /// <summary>
    /// Internal method that returns the value of a specified option of type byte[].
    /// </summary>
    /// <returns>The current value of the setting for this socket.</returns>
    protected byte[] GetByteSocketOpt(Int32 option)
    {
      // The first read uses a 4000-byte buffer so the native call has room for the value and can
      // report its real length.
      IntPtr array = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * 4000);
      IntPtr length = Marshal.AllocHGlobal(IntPtr.Size);
      Marshal.WriteIntPtr(length, new IntPtr(4000));

      if(Interop.zmq_getsockopt(Socket, option, array, length) != 0)
      {
        Marshal.FreeHGlobal(array);
        Marshal.FreeHGlobal(length);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // The reported size is read from the pointer-sized length slot.
      Int32 size = Marshal.ReadIntPtr(length).ToInt32();

      // For a value shorter than 4000 bytes, the buffer is replaced by one of exactly that size
      // and the option is read a second time. E.g. a 5-byte identity is first read into 4000
      // bytes, reports 5, is read again into a 5-byte buffer, and 5 bytes are copied. At 4000 or
      // more, the first buffer is kept.
      if(size < 4000)
      {
        Marshal.FreeHGlobal(array);

        array = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * size);

        if(Interop.zmq_getsockopt(Socket, option, array, length) != 0)
        {
          Marshal.FreeHGlobal(array);
          Marshal.FreeHGlobal(length);

          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
        }

        // After the second read the length slot is read again, this time as an Int32.
        size = Marshal.ReadInt32(length);
      }

      Marshal.FreeHGlobal(length);

      // Bytes are copied one by one into a managed array of the final size; a size of 0 yields an
      // empty array.
      byte[] result = new Byte[size];

      for(Int32 i = 0; i < result.Length; i++)
      {
        result[i] = Marshal.ReadByte(array, i);
      }

      Marshal.FreeHGlobal(array);

      return result;
    }

    /// <summary>
    /// Internal method that sets the value of a specific option of type byte[].
    /// </summary>
    /// <param name="option">The option id to set.</param>
    /// <param name="value">The value to assign for this option.</param>
    protected void SetByteSocketOpt(Int32 option, byte[] value)
    {
      // The unmanaged block is sized to the array. A null array throws NullReferenceException at
      // value.Length before any memory is taken.
      IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * value.Length);

      for(Int32 i = 0; i < value.Length; i++)
      {
        Marshal.WriteByte(pointer, i, value[i]);
      }

      // The array's byte count is the option length, so an empty array sets a zero-length value.
      if(Interop.zmq_setsockopt(Socket, option, pointer, value.Length) != 0)
      {
        Marshal.FreeHGlobal(pointer);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      Marshal.FreeHGlobal(pointer);
    }

    /// <summary>
    /// Gets or sets the high-watermark for the message pipe of this socket.  The high-watermark is a hard 
    /// limit on the maximum number of outstanding messages 0MQ shall queue in memory for any single peer 
    /// that the specified socket is communicating with.
    /// </summary>
    public Int64 HighWatermark
    {
      // Like the other Int64 properties, both accessors go to the native socket on every access;
      // nothing is cached on the managed side.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.HighWatermark); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.HighWatermark, value); }
    }

    /// <summary>
    /// Gets or sets the disk offload (swap) size in bytes. The default is 0. Dictates how much data 
    /// shall be stored on disk should the memory queue reach the high-watermark.
    /// </summary>
    public Int64 Swap
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.Swap); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.Swap, value); }
    }

    /// <summary>
    /// Gets or sets the I/O thread affinity bitmap on a per Context basis.  A value of 0 means no affinity,
    /// meaning that the work scheduling is left to the OS scheduler.  Setting this to a non-zero value will
    /// bind I/O threads of the context to one or more CPUs.
    /// </summary>
    public Int64 Affinity
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.Affinity); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.Affinity, value); }
    }

    /// <summary>
    /// Gets or sets a unique identifier for the socket. As soon as such an identifier is defined by calling 
    /// this method, the connection endpoint learns about it.
    /// </summary>
    public Byte[] Identity
    {
      // Identity is read through the byte-option path, which returns exactly as many bytes as the
      // native library reports.
      get { return GetByteSocketOpt((int)Interop.ZmqSocketOption.Identity); }
      set
      {
        // Lengths up to 255 pass and 256 throws before any native call. A null value throws
        // NullReferenceException here instead.
        if(value.Length > 255)
        {
          throw new ArgumentOutOfRangeException("value", "Identity can not be longer than 255 bytes.");
        }

        SetByteSocketOpt((int)Interop.ZmqSocketOption.Identity, value);
      }
    }

    /// <summary>
    /// Gets or sets the maximum send or receive data rate for multicast transports using the current 
    /// socket.  The default is 100 Kb/s (kilobits-per-second).
    /// </summary>
    public Int64 MulticastRate
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.MulticastRate); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.MulticastRate, value); }
    }

    /// <summary>
    /// Gets or sets the recovery interval in seconds for multicast transports using the specified socket.  
    /// The default is 10 seconds.
    /// </summary>
    public Int64 RecoverySeconds
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.RecoverySeconds); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.RecoverySeconds, value); }
    }

    /// <summary>
    /// Gets or sets whether multicast data sent by this socket can be received by local sockets.
    /// </summary>
    public Boolean MulticastLoopback
    {
      // Any positive native value reads as true, and the setter writes 1 or 0.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.MulticastLoopback) > 0; }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.MulticastLoopback, value ? 1 : 0); }
    }

    /// <summary>
    /// Gets or sets the underlying kernel transmit buffer size for the socket.  If set to zero, the
    /// OS default will be used.
    /// </summary>
    public Int64 SendBufferSize
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.SendBufferSize); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.SendBufferSize, value); }
    }

    /// <summary>
    /// Gets or sets the underlying kernel receive buffer size for the socket.  If set to zero, the
    /// OS default will be used.
    /// </summary>
    public Int64 ReceiveBufferSize
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.ReceiveBufferSize); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.ReceiveBufferSize, value); }
    }

    /// <summary>
    /// Gets a value indicating if the message part is the last in a message.  A value of true indicates
    /// that more message parts are coming; a value of false indicates this is the last message part.
    /// </summary>
    public Boolean ReceiveMore
    {
      // This is read-only. It is meaningful after a Receive: true means further parts of the same
      // multipart message are still waiting to be received.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.ReceiveMore) > 0; }
    }

    /// <summary>
    /// Gets the file descriptor of a blocking socket.
    /// </summary>
    public IntPtr FileDescriptor
    {
      get
      {
        // A pointer-sized buffer is used here, and the result is read back as IntPtr rather than
        // Int64, so the handle width matches the platform.
        // The slot starts at zero, as the native side may write only a 4-byte int into it.
        IntPtr result = Marshal.AllocHGlobal(IntPtr.Size);
        Marshal.WriteIntPtr(result, IntPtr.Zero);
        IntPtr length = Marshal.AllocHGlobal(IntPtr.Size);
        Marshal.WriteIntPtr(length, new IntPtr(IntPtr.Size));

        if(Interop.zmq_getsockopt(Socket, (int)Interop.ZmqSocketOption.FileDescriptor, result, length) != 0)
        {
          Marshal.FreeHGlobal(result);
          Marshal.FreeHGlobal(length);

          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
        }

        IntPtr pointer = Marshal.ReadIntPtr(result);

        Marshal.FreeHGlobal(result);
        Marshal.FreeHGlobal(length);

        return pointer;
      }
    }

    /// <summary>
    /// Gets a bitmask which indicates the events currently in a state where no blocking action is necessary.
    /// </summary>
    public Int64 EventState
    {
      // The raw native bitmask is returned without decoding; callers test it against the native
      // event flags themselves.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.EventState); }
    }

    /// <summary>
    /// Gets the socket type.
    /// </summary>
    public Int64 Type
    {
      // This returns the native type code that the constructor passed to zmq_socket.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.Type); }
    }

    /// <summary>
    /// Gets or sets the period in milliseconds to linger on closing a socket to allow unsent messages to be 
    /// sent.  A value of zero will discard any messages immediately, whearas a negative value will wait until
    /// all messages have been sent.  The default behaviour is to wait forever, which could result in an
    /// infinite close waiting time.
    /// </summary>
    public Int64 Linger
    {
      // The value is passed to the native option unchanged, so zero, negative and positive periods
      // keep their native meanings.
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.Linger); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.Linger, value, sizeof(Int32)); }
    }

    /// <summary>
    /// Gets or sets the period in milliseconds to wait before attempting to reconnect to a peer on a closed TCP connection.
    /// </summary>
    public Int64 ReconnectInterval
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.ReconnectInterval); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.ReconnectInterval, value, sizeof(Int32)); }
    }

    /// <summary>
    /// Gets or sets the maximum period in milliseconds to wait before reconnecting to a peer on a closed TCP connection.
    /// </summary>
    public Int64 ReconnectIntervalMax
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.ReconnectIntervalMax); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.ReconnectIntervalMax, value, sizeof(Int32)); }
    }

    /// <summary>
    /// Gets or sets the recovery interval in milliseconds for multicast transports using the specified socket.
    /// </summary>
    public Int64 RecoveryInterval
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.RecoveryInterval); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.RecoveryInterval, value); }
    }

    /// <summary>
    /// Gets or sets the maximum per-topic/subscription message pipe limit on an XSUB or XPUB socket.
    /// </summary>
    public Int64 MessageBacklog
    {
      get { return GetIntSocketOpt((int)Interop.ZmqSocketOption.MessageBacklog); }
      set { SetIntSocketOpt((int)Interop.ZmqSocketOption.MessageBacklog, value, sizeof(Int32)); }
    }

    #endregion

    #region Client Socket Options

    /// <summary>
    /// Subscribes to a message prefix.  Newly created SUB sockets will filter out all incoming messages, 
    /// therefore you should call this method to establish an initial message filter.
    /// </summary>
    /// <param name="prefix">A message filter.</param>
    protected void Subscribe(Byte[] prefix)
    {
      // The prefix bytes go directly into the option value; with ZeroMQ an empty prefix subscribes
      // to every message.
      SetByteSocketOpt((int)Interop.ZmqSocketOption.Subscribe, prefix);
    }

    /// <summary>
    /// Subscribes to a message prefix.  Newly created SUB sockets will filter out all incoming messages, 
    /// therefore you should call this method to establish an initial message filter.
    /// </summary>
    /// <param name="prefix">A message filter.</param>
    protected void Subscribe(String prefix)
    {
      // The string is encoded as UTF-8, so it matches messages whose leading bytes are that
      // encoding. A null string throws ArgumentNullException from GetBytes.
      Byte[] input = Encoding.UTF8.GetBytes(prefix);

      Subscribe(input);
    }

    /// <summary>
    /// Unsubscribes from a message prefix filter.
    /// </summary>
    /// <param name="prefix">A message filter.</param>
    protected void Unsubscribe(Byte[] prefix)
    {
      // The prefix must be byte-for-byte the one given to Subscribe for the native library to
      // match and remove that filter.
      SetByteSocketOpt((int)Interop.ZmqSocketOption.Unsubscribe, prefix);
    }

    /// <summary>
    /// Unsubscribes from a message prefix filter.
    /// </summary>
    /// <param name="prefix">A message filter.</param>
    protected void Unsubscribe(String prefix)
    {
      // The same UTF-8 encoding as Subscribe(String) is used, so a string subscribed there can be
      // removed with the same string here.
      Byte[] input = Encoding.UTF8.GetBytes(prefix);

      Unsubscribe(input);
    }

    #endregion

    #region Transport Methods

    /// <summary>
    /// Binds the socket to a local endpoint and then accepts incoming connections on that endpoint.
    /// </summary>
    /// <param name="address">A string consisting of a transport and endpoint e.g. <code>tcp://127.0.0.1:5000</code>.
    /// </param>
    protected void Bind(String address)
    {
      // The address goes to the native library as given, and any nonzero result throws with the
      // native error text.
      if(Interop.zmq_bind(Socket, address) != 0)
      {
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }
    }

    /// <summary>
    /// Connects the socket to a remote endpoint.
    /// </summary>
    /// <param name="address">A string consisting of a transport and endpoint e.g. <code>tcp://127.0.0.1:5000</code>.
    /// </param>
    protected void Connect(String address)
    {
      // Connect fails the same way as Bind, with a ZmqException built from zmq_errno.
      if(Interop.zmq_connect(Socket, address) != 0)
      {
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(Byte[] data)
    {
      // The shorter overloads default to a blocking, single-part send.
      return Send(data, false);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(String data)
    {
      // Text is sent as its UTF-8 bytes with no terminator, and the receiver decodes it the same
      // way.
      Byte[] input = Encoding.UTF8.GetBytes(data);

      return Send(input);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(Byte[] data, Boolean nonblocking)
    {
      // The multipart flag defaults to false, so this message is the last part.
      return Send(data, nonblocking, false);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(String data, Boolean nonblocking)
    {
      Byte[] input = Encoding.UTF8.GetBytes(data);

      return Send(input, nonblocking);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(Byte[] data, Boolean nonblocking, Boolean multipart)
    {
      // Allocate memory for 0MQ message
      IntPtr message = Marshal.AllocHGlobal(IntPtr.Size + 32);

      // Fill unmanaged memory with data to send
      IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * data.Length);
      // The payload is copied into unmanaged memory because ZeroMQ keeps using that buffer after
      // this method returns, until it calls the free callback given below.
      Marshal.Copy(data, 0, pointer, data.Length);

      // If zmq_msg_init_data() fails during zero-copy it will not deallocate the data buffer.  An exception 
      // is thrown so the buffer must be freed or we have a memory leak
      if(Interop.zmq_msg_init_data(message, pointer, data.Length, s_free_data, IntPtr.Zero) != 0)
      {
        // No native message was set up to own either block, so both are released here before the
        // exception leaves.
        Marshal.FreeHGlobal(message);
        Marshal.FreeHGlobal(pointer);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // Determine flags
      Int32 flags = 0;
      // Flags combine bit by bit. E.g. nonblocking true with multipart true sets both NoBlock and
      // SendMore, while both false gives 0, a blocking single-part send.
      flags |= nonblocking ? (int)Interop.ZmqSendRecvOptions.NoBlock : 0;
      flags |= multipart ? (int)Interop.ZmqSendRecvOptions.SendMore : 0;

      // A zero result means the message was queued, and any other value is examined below.
      Int32 result = Interop.zmq_send(Socket, message, flags);

      // The message is closed whether or not the send succeeded; this drops the local reference,
      // and ZeroMQ frees the payload through the callback once it is done with it.
      if(Interop.zmq_msg_close(message) != 0)
      {
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // The message struct is released only after zmq_msg_close has finished with it.
      Marshal.FreeHGlobal(message);

      if(result != 0)
      {
        // EAGAIN, which a nonblocking send reports when the message cannot be queued now, becomes
        // false so the caller can retry; every other error throws.
        if(Interop.zmq_errno() == (int)Interop.zmq_Error.EAGAIN)
        {
          return false;
        }
        else
        {
          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
        }
      }
      else
      {
        // Notify any subscribers of the event; the handlers are read once, so a handler removed
        // meanwhile does not leave the pool thread a null event.
        ZmqSendEvent handlers = OnSend;
        if(handlers != null)
        {
          // Handlers receive the caller's original byte array and multipart flag, not the native
          // message.
          WaitCallback on_send = delegate(object s)
          {
            handlers(data, multipart);
          };

          // OnSend handlers run on a thread-pool thread and may run after Send has returned; an
          // exception there does not reach the caller of Send.
          ThreadPool.QueueUserWorkItem(on_send, null);
        }

        // True means the message was queued by ZeroMQ, not that a peer has received it.
        return true;
      }
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    protected Boolean Send(String data, Boolean nonblocking, Boolean multipart)
    {
      // Text is encoded as UTF-8 before it takes the byte path with both flags.
      Byte[] input = Encoding.UTF8.GetBytes(data);

      return Send(input, nonblocking, multipart);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A byte buffer to copy any incoming data to.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    protected Boolean Receive(out Byte[] data)
    {
      // The blocking form never returns false: it either yields a message or throws.
      return Receive(out data, false);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A string buffer to copy any incoming data to.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    protected Boolean Receive(out String data)
    {
      Byte[] result;
      // The byte overload always assigns result, even on failure, so the decode below always has
      // an array.
      Boolean retval = Receive(out result);

      // On a false return the array is empty, so data becomes the empty string.
      data = Encoding.UTF8.GetString(result);

      return retval;
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A byte buffer to copy any incoming data to.</param>
    /// <param name="nonblocking">Determines whether the receive call should be blocked until a message is
    /// received.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    protected Boolean Receive(out Byte[] data, Boolean nonblocking)
    {
      // Allocate memory for 0MQ message
      IntPtr message = Marshal.AllocHGlobal(IntPtr.Size + 32);

      // The message starts empty so that zmq_recv can fill it with data it allocates itself.
      if(Interop.zmq_msg_init(message) != 0)
      {
        Marshal.FreeHGlobal(message);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // Determine flags
      Int32 flags = 0;
      // Only NoBlock applies to receiving; whether more parts follow is read afterwards through
      // ReceiveMore.
      flags |= nonblocking ? (int)Interop.ZmqSendRecvOptions.NoBlock : 0;

      Int32 result = Interop.zmq_recv(Socket, message, flags);

      // On failure the struct is freed and data is set to an empty array before the error is
      // classified, so the out parameter is always assigned.
      if(result != 0)
      {
        Marshal.FreeHGlobal(message);
        data = new Byte[0];

        if(Interop.zmq_errno() == (int)Interop.zmq_Error.EAGAIN)
        {
          // EAGAIN, e.g. a nonblocking receive with no message waiting, gives false and an empty
          // array.
          return false;
        }
        else
        {
          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
        }
      }

      // The size and data pointer come from the filled message and stay valid only until
      // zmq_msg_close.
      Int32 length = Interop.zmq_msg_size(message);
      IntPtr buffer = Interop.zmq_msg_data(message);

      if(buffer == IntPtr.Zero)
      {
        Marshal.FreeHGlobal(message);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      // The managed array matches the message size exactly; e.g. a 12-byte message gives a
      // 12-element array.
      data = new Byte[length];

      // Copy data from unmanaged memory
      Marshal.Copy(buffer, data, 0, data.Length);
      
      // Closing releases the native buffer, so the copy above must come first.
      if(Interop.zmq_msg_close(message) != 0)
      {
        Marshal.FreeHGlobal(message);

        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      Marshal.FreeHGlobal(message);

      // True is returned only after the data is copied and the native message is released.
      return true;
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A string buffer to copy any incoming data to.</param>
    /// <param name="nonblocking">Determines whether the receive call should be blocked until a message is
    /// received.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    protected Boolean Receive(out String data, Boolean nonblocking)
    {
      Byte[] result;
      Boolean retval = Receive(out result, nonblocking);

      // The bytes are decoded as UTF-8; invalid sequences turn into replacement characters rather
      // than throwing.
      data = Encoding.UTF8.GetString(result);

      return retval;
    }

    #endregion

    #region Events

    /// <summary>
    /// Event handler for OnSend event.  This is used for exposing asynchronous publishing.
    /// </summary>
    protected event ZmqSendEvent OnSend;

    /// <summary>
    /// Event handler for OnReceive event.  This is used for exposing asynchronous receiving.
    /// </summary>
    protected event ZmqReceiveEvent OnReceive;

    #endregion

    #region Private

    /// <summary>
    /// This list holds every live socket. It is guarded by its own lock during adds, removes and
    /// each poll, and is null between the last disposal and the next construction.
    /// </summary>
    private static LinkedList<ZmqSocket> s_socket_list;
    /// <summary>
    /// One poller thread serves every socket in the process, whatever context each socket uses.
    /// </summary>
    private static Thread s_poller;
    /// <summary>
    /// The shared context is zero until the first construction and again after the last disposal
    /// terminates it; the constructor tests it to decide whether to rebuild the shared state.
    /// </summary>
    private static IntPtr s_context;
    /// <summary>
    /// Frees a sent message's buffer when ZeroMQ is done with it, which may be after Send has
    /// returned; the static field keeps the delegate alive for native code.
    /// </summary>
    private static readonly Interop.zmq_free_fn s_free_data = delegate(IntPtr d, IntPtr h)
    {
      //h = hint. Send passes IntPtr.Zero as the hint and we don't use it here. 
      //d = pointer to the memory buffer we allocated originally 
      Marshal.FreeHGlobal(d);
    };
    /// <summary>
    /// This caches the Version string for this instance.
    /// </summary>
    private string m_version;

    /// <summary>
    /// Provides a thread poller to dispatch socket events.
    /// </summary>
    private static void Schedule()
    {
      // The enumerator taken here is replaced whenever the list changes or the end is reached.
      var iterator = s_socket_list.GetEnumerator();

      // The loop has no exit of its own; it ends only when Dispose of the last socket aborts the
      // thread.
      while(true)
      {
        // The lock is held across stepping and polling, so constructors and Dispose wait for the
        // current socket's poll to finish.
        lock(s_socket_list)
        {
          try
          {
            // A null Current, as on the first pass or an empty list, or reaching the end restarts
            // from the head. With sockets A and B the order polled is A, B, A, B.
            if(iterator.Current == null || !iterator.MoveNext())
            {
              iterator = s_socket_list.GetEnumerator();
              iterator.MoveNext();
            }
          }
          catch(InvalidOperationException)
          {
            // A list change since this enumerator was taken makes MoveNext throw
            // InvalidOperationException. The poller then restarts from the head, so an added or
            // removed socket is seen on the next step.
            iterator = s_socket_list.GetEnumerator();
            iterator.MoveNext();
          }

          // With an empty list nothing is polled, and the loop keeps cycling until a socket is
          // added or the thread is aborted.
          if(iterator.Current != null)
          {
            // Poll runs on this thread while the lock is held, so OnReceive handlers also run
            // here, and a slow handler delays polling of every other socket.
            iterator.Current.Poll();
          }

          // Sleep(0) gives up the rest of the time slice while still inside the lock.
          Thread.Sleep(0);
        }
      }
    }

    /// <summary>
    /// Poll checks one socket for waiting input without receiving anything. Subclasses replace it,
    /// and the push socket does so with an empty body.
    /// </summary>
    protected virtual void Poll()
    {
      // There is one poll item, for this socket's handle with no file descriptor, asking only for
      // input; zmq_poll writes the events it saw into revents.
      var items = new Interop.zmq_pollitem_t[]
      {
      new Interop.zmq_pollitem_t()
      {
        socket = Socket,
        fd = IntPtr.Zero,
        events = (Int16)Interop.zmq_PollEvents.ZMQ_POLLIN,
        revents = 0
      }
      };

      // One item is polled with a timeout argument of 1, so the call returns promptly when nothing
      // is waiting. The result is the number of items that had events.
      var result = Interop.zmq_poll(items, 1, 1);
      if(result == -1)
      {
        // This exception is raised on the poller thread and is not caught by Schedule, whose try
        // covers only the enumerator steps.
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }
      if(result > 0)
      {
        // OnReceive is raised only when the input bit is set in the returned events.
        if((items[0].revents & (short)Interop.zmq_PollEvents.ZMQ_POLLIN) == (short)Interop.zmq_PollEvents.ZMQ_POLLIN)
        {
          // Notify any subscribers of the event
          if(OnReceive != null)
          {
            // The handler is not given the message and must call Receive itself. The message stays
            // queued until it is read, so later passes raise OnReceive again until the socket is
            // drained.
            OnReceive();
          }
        }
      }
    }

    #endregion

    #region Dispose Pattern

    /// <summary>
    /// Clears both managed and unmanaged resources to prepare them for garbage collection.  This will 
    /// close the socket.  If garbage collection fails to clean up the underlying ZeroMQ context, you 
    /// should call <code>zmq_term()</code> to clear up the global context.
    /// </summary>
    /// <param name="disposing">Determines whether both managed and unmanaged resources should be disposed.</param>
    virtual public void Dispose(Boolean disposing)
    {
      // The socket is removed under the lock first, so the poller cannot pick it again once its
      // handle is closed below.
      lock(s_socket_list)
      {
        s_socket_list.Remove(this);
      }

      //  Assistance with remembering to close sockets
      // ---------------------------------------------
      //   Sockets must be closed prior to calling zmq_term, or it will block
      if(Interop.zmq_close(Socket) != 0)
      {
        // If closing fails, the exception leaves before the shutdown check below, so the shared
        // state stays as it was.
        throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
      }

      //  Manage polling thread
      // ----------------------
      //  This might seem a little odd to use a "static" in non-static code, but is needed to ensure the
      //  state in all instances is correct considering the polling thread is static, too
      if(s_socket_list.Count < 1)
      {
        // Abort polling thread
        s_poller.Abort();
        // Join waits until the aborted poller has really exited, so nothing is polling when the
        // context is terminated.
        s_poller.Join();

        // The list and thread are dropped together with the context below, and the next
        // construction recreates all three.
        s_poller = null;
        s_socket_list = null;

        //  Worker threads must be quit prior to calling zmq_term, or it will block
        //  This call will block until all ZeroMQ sockets are closed
        if(Interop.zmq_term(s_context) != 0)
        {
          throw new ZmqException(Interop.zmq_errno(), Marshal.PtrToStringAnsi(Interop.zmq_strerror(Interop.zmq_errno())));
        }

        // A zero s_context is what the constructor checks. E.g. disposing the only socket and then
        // creating a new one gives a fresh context, list and poller.
        s_context = IntPtr.Zero;
      }
    }

    /// <summary>
    /// Clears all resources by calling the <code>Dispose</code> method and sets the garbage collector to 
    /// ignore calling <code>Finalizer</code>.
    /// </summary>
    public virtual void Dispose()
    {
      // This runs the close and shutdown steps once, then suppresses the finalizer so they are not
      // run again for this object.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Pseudo Destructor

    /// <summary>
    /// This is the context the socket was created on, either the caller's or the shared one; it is
    /// set once in the constructor.
    /// </summary>
    public readonly IntPtr Context;
    /// <summary>
    /// This native handle is passed to every native call in this class, and it keeps its value
    /// after the socket is closed.
    /// </summary>
    public readonly IntPtr Socket;

    ~ZmqSocket()
    {
      // The finalizer runs the same steps as Dispose, taking the list lock and closing the native
      // socket on the finalizer thread.
      Dispose(false);
    }

    #endregion
  }

  /// <summary>
  /// This class provides a ZeroMQ PUSH socket.  The behaviour of this socket is to push
  /// messages to connected <code>ZmqPullSocket</code>.
  /// </summary>
  public sealed class ZmqPushSocket : ZmqSocket
  {
    /// <summary>
    /// The default constructor will empty the base class prior to construction.
    /// </summary>
    public ZmqPushSocket()
      : base((int)Interop.ZmqSocketType.Push, null)
    { }

    /// <summary>
    /// This constructor allows you to specify a ZMQ context to use when creating the socket.  This is useful
    /// for specifying ZMQ sockets that require inter-communication.
    /// </summary>
    /// <param name="context">
    /// </param>
    public ZmqPushSocket(IntPtr context)
      : base((int)Interop.ZmqSocketType.Push, context)
    { }

    /// <summary>
    /// This is just a  wrapper to the EXPOSED base method
    /// </summary>
    /// <param name="address">Address/domain to accept connections on</param>
    public void Bind(String address)
    {
      // The public Bind hides the protected base method and passes the address through unchanged;
      // Connect is not exposed on this class.
      base.Bind(address);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data)
    {
      // Each public Send overload forwards its arguments to the matching base overload, where
      // strings are encoded as UTF-8.
      return base.Send(data);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data)
    {
      return base.Send(data);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data, Boolean nonblocking)
    {
      return base.Send(data, nonblocking);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data, Boolean nonblocking)
    {
      return base.Send(data, nonblocking);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data, Boolean nonblocking, Boolean multipart)
    {
      // The multipart flag reaches the native send as SendMore, so every part but the last should
      // pass true.
      return base.Send(data, nonblocking, multipart);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data, Boolean nonblocking, Boolean multipart)
    {
      return base.Send(data, nonblocking, multipart);
    }

    /// <summary>
    /// PUSH does not support polling.
    /// </summary>
    protected override void Poll()
    {
    }

    /// <summary>
    /// Event handler is fired when the socket is in a valid state to accept outgoing messages.
    /// </summary>
    public event ZmqSendEvent OnSend
    {
      // Handlers are attached to the base's protected OnSend and fire on the thread pool after
      // each successful send. Because this class's Poll is empty, the poller does no native
      // polling for push sockets.
      add { base.OnSend += value; }
      remove { base.OnSend -= value; }
    }
  }

  /// <summary>
  /// This class provideas a ZeroMQ REP socket.  The behaviour of this socket is send a response to a 
  /// previously received message.  Unsolicited messaging is invalid and will result in an <code>EFSM</code> 
  /// error.
  /// </summary>
  public sealed class ZmqReplySocket : ZmqSocket
  {
    /// <summary>
    /// The default constructor will empty the base class prior to construction.
    /// </summary>
    public ZmqReplySocket()
      : base((int)Interop.ZmqSocketType.Rep, null)
    { }

    /// <summary>
    /// This constructor allows you to specify a ZMQ context to use when creating the socket.  This is useful
    /// for specifying ZMQ sockets that require inter-communication.
    /// </summary>
    /// <param name="context">
    /// </param>
    public ZmqReplySocket(IntPtr context)
      : base((int)Interop.ZmqSocketType.Rep, context)
    { }

    /// <summary>
    /// This is just a  wrapper to the EXPOSED base method
    /// </summary>
    /// <param name="address">Address/domain to accept connections on</param>
    public void Bind(String address)
    {
      // Bind passes the address unchanged to the base; Connect is not exposed here.
      base.Bind(address);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data)
    {
      // The Send overloads forward unchanged. The native library rejects a send that does not
      // follow a receive, and the base turns that into a ZmqException.
      return base.Send(data);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data)
    {
      return base.Send(data);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data, Boolean nonblocking)
    {
      return base.Send(data, nonblocking);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data, Boolean nonblocking)
    {
      return base.Send(data, nonblocking);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A byte array containing data to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(Byte[] data, Boolean nonblocking, Boolean multipart)
    {
      return base.Send(data, nonblocking, multipart);
    }

    /// <summary>
    /// Sends a message.  This queues the message to be sent by the I/O thread at a later time and then 
    /// returns.
    /// </summary>
    /// <param name="data">A string to send.</param>
    /// <param name="nonblocking">Determines whether the send call is blocking or not.</param>
    /// <param name="multipart">Determines whether the message are part of a single multi-part message.  Then 
    /// message will be sent once all have been queued.</param>
    /// <returns>Returns true if the message has been successfully queued, otherwise false.</returns>
    public Boolean Send(String data, Boolean nonblocking, Boolean multipart)
    {
      return base.Send(data, nonblocking, multipart);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A byte buffer to copy any incoming data to.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    public Boolean Receive(out Byte[] data)
    {
      // The Receive overloads forward to the base; the blocking forms wait for a request and never
      // return false.
      return base.Receive(out data);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A string buffer to copy any incoming data to.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    public Boolean Receive(out String data)
    {
      return base.Receive(out data);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A byte buffer to copy any incoming data to.</param>
    /// <param name="nonblocking">Determines whether the receive call should be blocked until a message is
    /// received.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    public Boolean Receive(out Byte[] data, Boolean nonblocking)
    {
      return base.Receive(out data, nonblocking);
    }

    /// <summary>
    /// Receives a message.  This will block until a message is received.
    /// </summary>
    /// <param name="data">A string buffer to copy any incoming data to.</param>
    /// <param name="nonblocking">Determines whether the receive call should be blocked until a message is
    /// received.</param>
    /// <returns>Returns true if the receive call found a message, otherwise false.</returns>
    public Boolean Receive(out String data, Boolean nonblocking)
    {
      // With nonblocking true and no request waiting, this returns false and sets data to the
      // empty string.
      return base.Receive(out data, nonblocking);
    }

    /// <summary>
    /// Event handler is fired when the socket is in a valid state to accept outgoing messages.
    /// </summary>
    public event ZmqSendEvent OnSend
    {
      // Handlers are attached to the base's OnSend and run on the thread pool after each queued
      // reply.
      add { base.OnSend += value; }
      remove { base.OnSend -= value; }
    }

    /// <summary>
    /// Event handler is fired when the socket is in a valid state to accept incoming messages.
    /// </summary>
    public event ZmqReceiveEvent OnReceive
    {
      // This class keeps the base Poll, so these handlers run on the poller thread whenever a
      // request is waiting. The handler still has to call Receive to take it.
      add { base.OnReceive += value; }
      remove { base.OnReceive -= value; }
    }
  }
}

/*
 * Holds the exception type that pairs a message with a native error number, and the two delegate
 * types that socket events use. Receive handlers get no arguments; send handlers get the sent
 * bytes and a nullable multipart flag.
 */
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
