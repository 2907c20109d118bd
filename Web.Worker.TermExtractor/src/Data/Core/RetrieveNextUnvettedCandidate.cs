namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RetrieveNextUnvettedCandidate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class RetrieveNextUnvettedCandidateRequest {
        public RetrieveNextUnvettedCandidateRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RetrieveNextUnvettedCandidateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class RetrieveNextUnvettedCandidateResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public Candidate RetrieveNextUnvettedCandidateResult;
        public RetrieveNextUnvettedCandidateResponse() {
        }
        public RetrieveNextUnvettedCandidateResponse(Candidate RetrieveNextUnvettedCandidateResult) {
            this.RetrieveNextUnvettedCandidateResult = RetrieveNextUnvettedCandidateResult;
        }
    }
}
