namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RetrieveCandidate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class RetrieveCandidateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public int id;
        public RetrieveCandidateRequest() {
        }
        public RetrieveCandidateRequest(int id) {
            this.id = id;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RetrieveCandidateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class RetrieveCandidateResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Candidate RetrieveCandidateResult;
        public RetrieveCandidateResponse() {
        }
        public RetrieveCandidateResponse(Candidate RetrieveCandidateResult) {
            this.RetrieveCandidateResult = RetrieveCandidateResult;
        }
    }
}
