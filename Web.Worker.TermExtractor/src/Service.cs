using System.Activities;
using System.Collections.Generic;
using Web.Worker.TermExtractor.Data.Core;
using Web.Worker.TermExtractor.Data.Core.Activities;

namespace Web.Worker.TermExtractor
{
    public class Service : IService
    {
        /// <summary>
        /// The client endpoint of the CandidateService in the config.
        /// </summary>
        private const string CandidateServiceEndpoint = "BasicHttpBinding_ICV";

        /// <summary>
        /// Vets the next unvetted candidate: the terms that TermExtractorBlackbox extracts from its CV
        /// become its skills and exclusions. With no unvetted candidate nothing changes.
        /// </summary>
        public void Process()
        {
            var next = WorkflowInvoker.Invoke(new RetrieveNextUnvettedCandidate { EndpointConfigurationName = CandidateServiceEndpoint });
            var candidate = (Candidate)next["RetrieveNextUnvettedCandidateResult"];
            if (candidate == null)
                return;

            var terms = WorkflowInvoker.Invoke(new TermExtractorBlackbox(), new Dictionary<string, object> { { "WordDocument", candidate.CV } });
            candidate.SkillsSet = (string[])terms["Skills"];
            candidate.ExcludedFor = (string[])terms["Exclusions"];
            candidate.Vetted = true;
            WorkflowInvoker.Invoke(new UpdateCandidate { EndpointConfigurationName = CandidateServiceEndpoint, candidate = candidate });
        }
    }
}
