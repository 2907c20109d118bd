using System.Activities;
using System.Collections.Generic;
using System.IO;
using Core;
using Queue;
using Web.Worker.TermExtractor.Data.Core.Activities;

/// <summary>
/// The front end's part: creates a candidate from a name and a CV file, then tells the worker on the queue.
/// Usage: NewCandidate.exe name cv-file
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        WorkflowInvoker.Invoke(new CreateCandidate { EndpointConfigurationName = "BasicHttpBinding_ICV" },
            new Dictionary<string, object> { { "candidateName", args[0] }, { "cv", File.ReadAllBytes(args[1]) } });
        using (var queue = new QueueAccess())
            queue.Send(Messages.NewCandidateWorkMessage);
    }
}
