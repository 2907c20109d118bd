namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteCandidate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class DeleteCandidateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public int id;
        public DeleteCandidateRequest() {
        }
        public DeleteCandidateRequest(int id) {
            this.id = id;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "DeleteCandidateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class DeleteCandidateResponse {
        public DeleteCandidateResponse() {
        }
    }
}
