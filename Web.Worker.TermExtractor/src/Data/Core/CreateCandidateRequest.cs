namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateCandidate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class CreateCandidateRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string candidateName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public byte[] cv;
        public CreateCandidateRequest() {
        }
        public CreateCandidateRequest(string candidateName, byte[] cv) {
            this.candidateName = candidateName;
            this.cv = cv;
        }
    }
}
