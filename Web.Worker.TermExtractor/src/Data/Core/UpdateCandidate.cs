namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "UpdateCandidate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class UpdateCandidateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Candidate candidate;
        public UpdateCandidateRequest() {
        }
        public UpdateCandidateRequest(Candidate candidate) {
            this.candidate = candidate;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "UpdateCandidateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class UpdateCandidateResponse {
        public UpdateCandidateResponse() {
        }
    }
}
