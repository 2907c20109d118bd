namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "CreateCandidateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class CreateCandidateResponse {
        public CreateCandidateResponse() {
        }
    }
}
