/*
 * Polls a local TCP queue as a receiver and, when a message equals the new-candidate-work message,
 * calls the term extractor service's Process once. The loop never exits, so the queue is disposed
 * only if an exception escapes.
 */
namespace Worker.Queue
{
    using System;
    using System.ServiceModel;
    using System.Threading;
    using global::Queue;
    using Core;

    class Program
    {
        static void Main(string[] args)
        {
			using(QueueAccess queue = new QueueAccess("tcp://127.0.0.1:" + 50000, AccessType.Receiver))
			{
				Console.WriteLine("I'M ALIVE!!");
				while(true)
				{
					string message = queue.ReadNext();
					
					if(!string.IsNullOrWhiteSpace(message))
                    {
                        Console.WriteLine("nom nom nom");
                        // Only a case-sensitive exact match triggers work; other non-blank
                        // messages are only logged.
                        if(string.Compare(message, Messages.NewCandidateWorkMessage) == 0)
						{
							using(TermExtractor.ServiceClient service = new TermExtractor.ServiceClient())
							{
								// A call that fails is told and aborted, so that Dispose does not hide it and the worker reads on.
								try { service.Process(); }
								catch(Exception e) when (e is CommunicationException || e is TimeoutException)
								{
									service.Abort();
									Console.WriteLine(e.Message);
								}
							}
						}
                    }
                    // The two-second pause follows every read, whether or not a message arrived.
                    Thread.Sleep(1000 * 2);
				}
			}
        }
    }
}
