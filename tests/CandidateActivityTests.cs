using System.Activities;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using Web.Worker.TermExtractor;
using Web.Worker.TermExtractor.Data.Core;
using Web.Worker.TermExtractor.Data.Core.Activities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The candidate activities run by WorkflowInvoker against the CandidateService stand-in, hosted
    /// at the address of Web.Worker.TermExtractor's client endpoint, which this assembly's config is.
    /// </summary>
    public class CandidateActivityTests
    {
        internal const string Endpoint = "BasicHttpBinding_ICV";

        internal static ServiceHost OpenCandidateService()
        {
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            var host = new ServiceHost(new CandidateService.Service());
            host.AddServiceEndpoint(typeof(ICV), new BasicHttpBinding(), client.Endpoints[0].Address);
            host.Open();
            return host;
        }

        internal static Candidate Retrieve(int id)
        {
            return (Candidate)WorkflowInvoker.Invoke(new RetrieveCandidate { EndpointConfigurationName = Endpoint },
                new Dictionary<string, object> { { "id", id } })["RetrieveCandidateResult"];
        }

        internal static void Create(string candidateName, byte[] cv)
        {
            WorkflowInvoker.Invoke(new CreateCandidate { EndpointConfigurationName = Endpoint },
                new Dictionary<string, object> { { "candidateName", candidateName }, { "cv", cv } });
        }

        [Fact]
        public void ActivitiesCreateRetrieveUpdateAndDeleteCandidates()
        {
            using (OpenCandidateService())
            {
                Create("Ann", new byte[] { 1 });
                Create("Bob", new byte[] { 2 });
                // Ann was created first on a fresh host, so lastId went from 0 to 1 and her id is
                // 1. Bob's id is 2.
                var ann = Retrieve(1);
                Assert.Equal(new byte[] { 1 }, ann.CV);

                ann.Vetted = true;
                ann.SkillsSet = new[] { "Pilot" };
                WorkflowInvoker.Invoke(new UpdateCandidate { EndpointConfigurationName = Endpoint, candidate = ann });
                Assert.Equal(new[] { "Pilot" }, Retrieve(1).SkillsSet);
                // Ann is now vetted, so the first unvetted candidate in creation order is Bob.
                var next = WorkflowInvoker.Invoke(new RetrieveNextUnvettedCandidate { EndpointConfigurationName = Endpoint });
                Assert.Equal("Bob", ((Candidate)next["RetrieveNextUnvettedCandidateResult"]).CandidateName);

                WorkflowInvoker.Invoke(new DeleteCandidate { EndpointConfigurationName = Endpoint, id = 2 });
                // Once id 2 has been removed, RetrieveCandidate finds nothing and gives null.
                Assert.Null(Retrieve(2));
            }
        }

        [Fact]
        public void BlackboxGivesItsSkillsAndNoExclusions()
        {
            // No host is opened here, since the blackbox is invoked directly with its WordDocument
            // input.
            var outputs = WorkflowInvoker.Invoke(new TermExtractorBlackbox(), new Dictionary<string, object> { { "WordDocument", new byte[] { 1 } } });
            Assert.Equal(new[] { "Pilot", "Doctor", "Athlete", "Awesome" }, outputs["Skills"]);
            Assert.Empty((string[])outputs["Exclusions"]);
        }
    }
}
