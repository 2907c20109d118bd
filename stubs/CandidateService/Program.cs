/*
 * Stand-in for the CandidateService, the server of contract Data.Core.ICV, which is not part of the
 * project: a console program that self-hosts the contract with WCF at the address of its config,
 * keeps the candidates in memory with ids given in order, and prints one line for each call it serves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Web.Worker.TermExtractor.Data.Core;

namespace CandidateService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class Service : ICV
    {
        private readonly List<Candidate> candidates = new List<Candidate>();
        private int lastId;

        public static void Main()
        {
            using (var host = new ServiceHost(new Service()))
            {
                host.Open();
                Console.WriteLine("CandidateService listens at {0}", host.Description.Endpoints[0].Address);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public CreateCandidateResponse CreateCandidate(CreateCandidateRequest request)
        {
            var candidate = new Candidate { ID = ++lastId, CandidateName = request.candidateName, CV = request.cv };
            candidates.Add(candidate);
            Console.WriteLine("CreateCandidate {0}: {1}", candidate.ID, candidate.CandidateName);
            return new CreateCandidateResponse();
        }

        public RetrieveCandidateResponse RetrieveCandidate(RetrieveCandidateRequest request)
        {
            var candidate = candidates.FirstOrDefault(c => c.ID == request.id);
            Console.WriteLine("RetrieveCandidate {0}: {1}", request.id, candidate == null ? "none" : candidate.CandidateName);
            return new RetrieveCandidateResponse(candidate);
        }

        public UpdateCandidateResponse UpdateCandidate(UpdateCandidateRequest request)
        {
            var index = candidates.FindIndex(c => c.ID == request.candidate.ID);
            if (index >= 0)
                candidates[index] = request.candidate;
            Console.WriteLine("UpdateCandidate {0}: {1}, Vetted {2}, SkillsSet [{3}]", request.candidate.ID,
                index >= 0 ? request.candidate.CandidateName : "none", request.candidate.Vetted,
                string.Join(", ", request.candidate.SkillsSet ?? new string[0]));
            return new UpdateCandidateResponse();
        }

        public DeleteCandidateResponse DeleteCandidate(DeleteCandidateRequest request)
        {
            var removed = candidates.RemoveAll(c => c.ID == request.id);
            Console.WriteLine("DeleteCandidate {0}: {1}", request.id, removed > 0 ? "deleted" : "none");
            return new DeleteCandidateResponse();
        }

        public RetrieveNextUnvettedCandidateResponse RetrieveNextUnvettedCandidate(RetrieveNextUnvettedCandidateRequest request)
        {
            var candidate = candidates.FirstOrDefault(c => !c.Vetted);
            Console.WriteLine("RetrieveNextUnvettedCandidate: {0}", candidate == null ? "none" : candidate.ID + " " + candidate.CandidateName);
            return new RetrieveNextUnvettedCandidateResponse(candidate);
        }
    }
}
