/*
 * Stand-in for libzmq 2.x: a shim that offers the 2.x entry points that ZeroMQ/src/Interop.cs
 * declares through DllImport("libzmq") and hands the work on to Debian's libzmq 4 (libzmq.so.5),
 * taken with dlopen/dlsym so that these 2.x names don't collide with libzmq 4's.
 *
 * Where the two ABIs differ:
 * - zmq_msg_t: the binding allocates IntPtr.Size + 32 bytes; libzmq 4 needs 64. The binding's
 *   block holds a pointer to a libzmq 4 message that the shim allocates.
 * - zmq_send/zmq_recv take a message and return 0 on success (libzmq 4: zmq_msg_send/zmq_msg_recv).
 * - socket options are set and read as 2.x has them: C ints for ZMQ_FD, ZMQ_EVENTS, ZMQ_TYPE,
 *   ZMQ_LINGER, ZMQ_RECONNECT_IVL(_MAX) and ZMQ_BACKLOG, 64-bit values for the others but the
 *   blobs; a size that differs, or a read buffer too small, fails with EINVAL. ZMQ_HWM sets the
 *   send and receive high-water marks, recovery seconds and ZMQ_RECOVERY_IVL_MSEC become
 *   libzmq 4's milliseconds, ZMQ_SWAP and ZMQ_MCAST_LOOP, which libzmq 4 lacks, are kept here.
 * - zmq_poll takes its timeout in microseconds and items laid out as Interop.zmq_pollitem_t.
 * - libzmq sockets are not thread-safe, while the binding polls every socket from its own thread:
 *   each call on a socket holds that socket's lock, and a blocking send or receive waits in short
 *   polls that release the lock between them.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* libzmq 4 */
typedef struct { void *socket; int fd; short events; short revents; } z4_pollitem_t;
#define Z4_MSG_SIZE 64
#define Z4_DONTWAIT 1
#define Z4_POLLIN 1
#define Z4_POLLOUT 2
#define Z4_RECOVERY_IVL 9
#define Z4_SNDHWM 23
#define Z4_RCVHWM 24

/* libzmq 2.x, as Interop.cs has them */
typedef struct { void *socket; intptr_t fd; short events; short revents; } zmq_pollitem_t;
typedef void (zmq_free_fn)(void *data, void *hint);
#define ZMQ_HWM 1
#define ZMQ_SWAP 3
#define ZMQ_AFFINITY 4
#define ZMQ_IDENTITY 5
#define ZMQ_SUBSCRIBE 6
#define ZMQ_UNSUBSCRIBE 7
#define ZMQ_RECOVERY_IVL 9
#define ZMQ_MCAST_LOOP 10
#define ZMQ_FD 14
#define ZMQ_EVENTS 15
#define ZMQ_TYPE 16
#define ZMQ_LINGER 17
#define ZMQ_RECONNECT_IVL 18
#define ZMQ_BACKLOG 19
#define ZMQ_RECOVERY_IVL_MSEC 20
#define ZMQ_RECONNECT_IVL_MAX 21
#define ZMQ_NOBLOCK 1

static struct {
	void (*version)(int *, int *, int *);
	int (*errno_)(void);
	const char *(*strerror)(int);
	int (*msg_init)(void *);
	int (*msg_init_size)(void *, size_t);
	int (*msg_close)(void *);
	int (*msg_move)(void *, void *);
	int (*msg_copy)(void *, void *);
	void *(*msg_data)(void *);
	size_t (*msg_size)(void *);
	void *(*init)(int);
	int (*term)(void *);
	void *(*socket)(void *, int);
	int (*close)(void *);
	int (*setsockopt)(void *, int, const void *, size_t);
	int (*getsockopt)(void *, int, void *, size_t *);
	int (*bind)(void *, const char *);
	int (*connect)(void *, const char *);
	int (*msg_send)(void *, void *, int);
	int (*msg_recv)(void *, void *, int);
	int (*poll)(z4_pollitem_t *, int, long);
} z4;

static pthread_once_t z4_once = PTHREAD_ONCE_INIT;

#define Z4_LOAD(field, name) z4.field = dlsym(lib, name)

static void z4_load(void)
{
	void *lib = dlopen("libzmq.so.5", RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND);
	if (!lib)
		abort();
	Z4_LOAD(version, "zmq_version");
	Z4_LOAD(errno_, "zmq_errno");
	Z4_LOAD(strerror, "zmq_strerror");
	Z4_LOAD(msg_init, "zmq_msg_init");
	Z4_LOAD(msg_init_size, "zmq_msg_init_size");
	Z4_LOAD(msg_close, "zmq_msg_close");
	Z4_LOAD(msg_move, "zmq_msg_move");
	Z4_LOAD(msg_copy, "zmq_msg_copy");
	Z4_LOAD(msg_data, "zmq_msg_data");
	Z4_LOAD(msg_size, "zmq_msg_size");
	Z4_LOAD(init, "zmq_init");
	Z4_LOAD(term, "zmq_term");
	Z4_LOAD(socket, "zmq_socket");
	Z4_LOAD(close, "zmq_close");
	Z4_LOAD(setsockopt, "zmq_setsockopt");
	Z4_LOAD(getsockopt, "zmq_getsockopt");
	Z4_LOAD(bind, "zmq_bind");
	Z4_LOAD(connect, "zmq_connect");
	Z4_LOAD(msg_send, "zmq_msg_send");
	Z4_LOAD(msg_recv, "zmq_msg_recv");
	Z4_LOAD(poll, "zmq_poll");
}

#define Z4 (pthread_once(&z4_once, z4_load), z4)

/* The socket handle the binding holds: the libzmq 4 socket, its lock and the options kept here. */
typedef struct {
	void *socket;
	pthread_mutex_t lock;
	int64_t swap;
	int64_t mcast_loop;
} shim_socket;

/* The binding's zmq_msg_t block holds a pointer to the libzmq 4 message. */
#define MSG(msg) (*(void **)(msg))

void zmq_version(int *major, int *minor, int *patch) { Z4.version(major, minor, patch); }
int zmq_errno(void) { return Z4.errno_(); }
const char *zmq_strerror(int errnum) { return Z4.strerror(errnum); }

static int msg_new(void *msg, size_t size, int sized)
{
	void *m = malloc(Z4_MSG_SIZE);
	int rc;
	if (!m) {
		errno = ENOMEM;
		return -1;
	}
	rc = sized ? Z4.msg_init_size(m, size) : Z4.msg_init(m);
	if (rc != 0) {
		int e = errno;
		free(m);
		errno = e;
		return rc;
	}
	MSG(msg) = m;
	return 0;
}

int zmq_msg_init(void *msg) { return msg_new(msg, 0, 0); }
int zmq_msg_init_size(void *msg, int size) { return msg_new(msg, (size_t)size, 1); }

/* The data is copied into the message and given back to its owner at once, so that ffn is never
 * called later from one of libzmq's own threads. */
int zmq_msg_init_data(void *msg, void *data, int size, zmq_free_fn *ffn, void *hint)
{
	if (msg_new(msg, (size_t)size, 1) != 0)
		return -1;
	if (size > 0)
		memcpy(Z4.msg_data(MSG(msg)), data, (size_t)size);
	if (ffn)
		ffn(data, hint);
	return 0;
}

int zmq_msg_close(void *msg)
{
	int rc = Z4.msg_close(MSG(msg));
	if (rc == 0)
		free(MSG(msg));
	return rc;
}

int zmq_msg_move(void *dest, void *src) { return Z4.msg_move(MSG(dest), MSG(src)); }
int zmq_msg_copy(void *dest, void *src) { return Z4.msg_copy(MSG(dest), MSG(src)); }
void *zmq_msg_data(void *msg) { return Z4.msg_data(MSG(msg)); }
int zmq_msg_size(void *msg) { return (int)Z4.msg_size(MSG(msg)); }

void *zmq_init(int io_threads) { return Z4.init(io_threads); }
int zmq_term(void *context) { return Z4.term(context); }

void *zmq_socket(void *context, int type)
{
	shim_socket *s;
	void *real = Z4.socket(context, type);
	if (!real)
		return NULL;
	s = calloc(1, sizeof *s);
	if (!s) {
		Z4.close(real);
		errno = ENOMEM;
		return NULL;
	}
	s->socket = real;
	s->mcast_loop = 1;
	pthread_mutex_init(&s->lock, NULL);
	return s;
}

int zmq_close(void *socket)
{
	shim_socket *s = socket;
	int rc;
	pthread_mutex_lock(&s->lock);
	rc = Z4.close(s->socket);
	pthread_mutex_unlock(&s->lock);
	if (rc == 0) {
		pthread_mutex_destroy(&s->lock);
		free(s);
	}
	return rc;
}

/* Runs one libzmq 4 call on a socket under its lock, keeping the call's errno. */
#define LOCKED(s, call) ({ int rc_, e_; pthread_mutex_lock(&(s)->lock); rc_ = (call); e_ = errno; \
	pthread_mutex_unlock(&(s)->lock); errno = e_; rc_; })

static int set_int(shim_socket *s, int option, int64_t value)
{
	int v = (int)value;
	return Z4.setsockopt(s->socket, option, &v, sizeof v);
}

static int get_int(shim_socket *s, int option, int64_t *value)
{
	int v = 0;
	size_t len = sizeof v;
	int rc = Z4.getsockopt(s->socket, option, &v, &len);
	*value = v;
	return rc;
}

/* The size of an integer option's value in 2.x. */
static size_t option_size(int option)
{
	switch (option) {
	case ZMQ_FD:
	case ZMQ_EVENTS:
	case ZMQ_TYPE:
	case ZMQ_LINGER:
	case ZMQ_RECONNECT_IVL:
	case ZMQ_BACKLOG:
	case ZMQ_RECONNECT_IVL_MAX:
		return sizeof(int);
	}
	return sizeof(int64_t);
}

static int setsockopt_locked(shim_socket *s, int option, const void *optval, int optvallen)
{
	int64_t value;
	switch (option) {
	case ZMQ_IDENTITY:
	case ZMQ_SUBSCRIBE:
	case ZMQ_UNSUBSCRIBE:
		return Z4.setsockopt(s->socket, option, optval, (size_t)optvallen);
	}
	if ((size_t)optvallen != option_size(option)) {
		errno = EINVAL;
		return -1;
	}
	value = optvallen == sizeof(int) ? *(const int *)optval : *(const int64_t *)optval;
	switch (option) {
	case ZMQ_HWM:
		return set_int(s, Z4_SNDHWM, value) || set_int(s, Z4_RCVHWM, value) ? -1 : 0;
	case ZMQ_SWAP:
		s->swap = value;
		return 0;
	case ZMQ_MCAST_LOOP:
		s->mcast_loop = value;
		return 0;
	case ZMQ_RECOVERY_IVL:
		return set_int(s, Z4_RECOVERY_IVL, value * 1000);
	case ZMQ_RECOVERY_IVL_MSEC:
		return set_int(s, Z4_RECOVERY_IVL, value);
	case ZMQ_AFFINITY:
		return Z4.setsockopt(s->socket, option, &value, sizeof value);
	default:
		return set_int(s, option, value);
	}
}

int zmq_setsockopt(void *socket, int option, void *optval, int optvallen)
{
	shim_socket *s = socket;
	return LOCKED(s, setsockopt_locked(s, option, optval, optvallen));
}

/* *optvallen is the buffer's size on the way in and the value's on the way out. */
static int getsockopt_locked(shim_socket *s, int option, void *optval, size_t *optvallen)
{
	int64_t value = 0;
	int v, rc = 0;
	if (option != ZMQ_IDENTITY && *optvallen < option_size(option)) {
		errno = EINVAL;
		return -1;
	}
	switch (option) {
	case ZMQ_IDENTITY:
		return Z4.getsockopt(s->socket, option, optval, optvallen);
	case ZMQ_HWM:
		rc = get_int(s, Z4_SNDHWM, &value);
		break;
	case ZMQ_SWAP:
		value = s->swap;
		break;
	case ZMQ_MCAST_LOOP:
		value = s->mcast_loop;
		break;
	case ZMQ_RECOVERY_IVL:
		rc = get_int(s, Z4_RECOVERY_IVL, &value);
		value /= 1000;
		break;
	case ZMQ_RECOVERY_IVL_MSEC:
		rc = get_int(s, Z4_RECOVERY_IVL, &value);
		break;
	case ZMQ_AFFINITY:
		*optvallen = sizeof value;
		rc = Z4.getsockopt(s->socket, option, &value, optvallen);
		break;
	default:
		rc = get_int(s, option, &value);
	}
	if (rc == 0) {
		v = (int)value;
		*optvallen = option_size(option);
		memcpy(optval, *optvallen == sizeof v ? (void *)&v : (void *)&value, *optvallen);
	}
	return rc;
}

int zmq_getsockopt(void *socket, int option, void *optval, size_t *optvallen)
{
	shim_socket *s = socket;
	return LOCKED(s, getsockopt_locked(s, option, optval, optvallen));
}

int zmq_bind(void *socket, const char *addr)
{
	shim_socket *s = socket;
	return LOCKED(s, Z4.bind(s->socket, addr));
}

int zmq_connect(void *socket, const char *addr)
{
	shim_socket *s = socket;
	return LOCKED(s, Z4.connect(s->socket, addr));
}

/* Sends or receives without blocking under the lock; a blocking call waits for the socket in
 * polls of a few milliseconds and lets the lock go between them. */
static int transfer(shim_socket *s, void *msg, int flags, int send)
{
	z4_pollitem_t item = { s->socket, 0, send ? Z4_POLLOUT : Z4_POLLIN, 0 };
	for (;;) {
		int rc, e;
		pthread_mutex_lock(&s->lock);
		rc = send ? Z4.msg_send(MSG(msg), s->socket, flags | Z4_DONTWAIT)
		          : Z4.msg_recv(MSG(msg), s->socket, flags | Z4_DONTWAIT);
		e = errno;
		if (rc < 0 && e == EAGAIN && !(flags & ZMQ_NOBLOCK)) {
			Z4.poll(&item, 1, 5);
			pthread_mutex_unlock(&s->lock);
			usleep(100);
			continue;
		}
		pthread_mutex_unlock(&s->lock);
		errno = e;
		return rc < 0 ? -1 : 0;
	}
}

int zmq_send(void *socket, void *msg, int flags) { return transfer(socket, msg, flags, 1); }
int zmq_recv(void *socket, void *msg, int flags) { return transfer(socket, msg, flags, 0); }

/* The timeout is in microseconds; each socket's lock is taken for the poll. A poll that a signal
 * interrupts (Mono's garbage collector signals every thread) is polled again, as the binding's
 * poller thread would otherwise die of the ZmqException. */
int zmq_poll(zmq_pollitem_t *items, int nitems, int timeout)
{
	z4_pollitem_t z[nitems > 0 ? nitems : 1];
	int i, rc, e;
	for (i = 0; i < nitems; i++) {
		z[i].socket = items[i].socket ? ((shim_socket *)items[i].socket)->socket : NULL;
		z[i].fd = (int)items[i].fd;
		z[i].events = items[i].events;
		z[i].revents = 0;
		if (items[i].socket)
			pthread_mutex_lock(&((shim_socket *)items[i].socket)->lock);
	}
	do
		rc = Z4.poll(z, nitems, timeout < 0 ? -1 : (timeout + 999) / 1000);
	while (rc < 0 && errno == EINTR);
	e = errno;
	for (i = 0; i < nitems; i++) {
		items[i].revents = z[i].revents;
		if (items[i].socket)
			pthread_mutex_unlock(&((shim_socket *)items[i].socket)->lock);
	}
	errno = e;
	return rc;
}
