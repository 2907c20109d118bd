// Queue example: sends its arguments, as one message, through QueueAccess as a Sender on
// tcp://127.0.0.1:50000, where the worker (Worker.Queue) reads it.
using Queue;

namespace Examples
{
    class QueueSend
    {
        static void Main(string[] args)
        {
            using (var queue = new QueueAccess())
                queue.Send(string.Join(" ", args));
        }
    }
}
