using System;
using System.Activities;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using Core;
using Queue;
using Web.Worker.TermExtractor;
using Web.Worker.TermExtractor.Data.Core.Activities;
using Xunit;
using static Tests.CandidateActivityTests;

namespace Tests
{
    /// <summary>
    /// The TermExtractor service against the CandidateService stand-in, called directly and by the worker.
    /// </summary>
    public class TermExtractorTests
    {
        static readonly string[] BlackboxSkills = { "Pilot", "Doctor", "Athlete", "Awesome" };

        static TermExtractorTests()
        {
            // the queue's sockets must not be the last ones: see ZeroMQTests
            RuntimeHelpers.RunClassConstructor(typeof(ZeroMQTests).TypeHandle);
        }

        [Fact]
        public void ProcessVetsOnlyTheNextUnvettedCandidate()
        {
            using (OpenCandidateService())
            {
                Create("Ann", new byte[] { 1 });
                Create("Bob", new byte[] { 2 });
                // Ann is marked vetted with her own skills before Process runs, so the first
                // Process must pick Bob (id 2).
                var ann = Retrieve(1);
                ann.Vetted = true;
                ann.SkillsSet = new[] { "Chef" };
                WorkflowInvoker.Invoke(new UpdateCandidate { EndpointConfigurationName = Endpoint, candidate = ann });

                new Service().Process();
                var bob = Retrieve(2);
                Assert.True(bob.Vetted);
                Assert.Equal(BlackboxSkills, bob.SkillsSet);
                Assert.Empty(bob.ExcludedFor);

                // With both candidates vetted, this Process finds no unvetted candidate and
                // returns. Ann's "Chef" therefore stays, which shows that vetted candidates are
                // left alone.
                new Service().Process();
                Assert.Equal(new[] { "Chef" }, Retrieve(1).SkillsSet);
            }
        }

        [Fact]
        public void WorkerVetsANewCandidateThroughTheTermExtractorService()
        {
            // Finds the worker's build output by swapping tests/bin for Worker.Queue/bin in this
            // test's base directory. For example, …/tests/bin/Debug/ becomes
            // …/Worker.Queue/bin/Debug/.
            var worker = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("Worker.Queue", "bin"));
            using (OpenCandidateService())
            using (var termExtractor = new ServiceHost(typeof(Service)))
            using (var called = new ManualResetEvent(false))
            {
                Create("Ann", new byte[] { 1 });
                // Standard output is redirected so that the worker's lines can be watched below.
                var program = Process.Start(new ProcessStartInfo("mono", Path.Combine(worker, "Worker.Queue.exe")) { UseShellExecute = false, RedirectStandardOutput = true });
                // The test takes the line "nom nom nom" as the sign that the worker has taken a
                // message. Seeing it sets called, which ends the first loop.
                program.OutputDataReceived += (sender, line) => { if (line.Data == "nom nom nom") called.Set(); };
                program.BeginOutputReadLine();
                try
                {
                    // a message sent before the worker listens is lost, so it is sent again until the worker takes one;
                    // the TermExtractor service is not open yet, and the worker outlives that refused call
                    var queue = new QueueAccess();
                    // Makes at most 10 tries, each waiting up to 2.5 s for called, so this phase
                    // gives up after about 25 s.
                    for (int i = 0; i < 10 && !called.WaitOne(0); i++)
                    {
                        queue.Send(Messages.NewCandidateWorkMessage);
                        called.WaitOne(2500);
                    }
                    Thread.Sleep(2000);
                    termExtractor.Open();
                    // then until the candidate is vetted
                    for (int i = 0; i < 10 && !Retrieve(1).Vetted; i++)
                    {
                        // Each message that the worker takes leads to one Process call. Sending
                        // repeats every 2.5 s, at most 10 times, until candidate 1 reads as
                        // vetted.
                        queue.Send(Messages.NewCandidateWorkMessage);
                        Thread.Sleep(2500);
                    }
                    Assert.Equal(BlackboxSkills, Retrieve(1).SkillsSet);
                }
                finally
                {
                    // Runs in finally, so the worker process is ended even when an assertion
                    // fails.
                    program.Kill();
                }
            }
        }
    }
}
