namespace Web.Worker.TermExtractor.Data.Core {
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Data.Core.ICV")]
    public interface ICV {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICV/CreateCandidate", ReplyAction="http://tempuri.org/ICV/CreateCandidateResponse")]
        CreateCandidateResponse CreateCandidate(CreateCandidateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICV/RetrieveCandidate", ReplyAction="http://tempuri.org/ICV/RetrieveCandidateResponse")]
        RetrieveCandidateResponse RetrieveCandidate(RetrieveCandidateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICV/UpdateCandidate", ReplyAction="http://tempuri.org/ICV/UpdateCandidateResponse")]
        UpdateCandidateResponse UpdateCandidate(UpdateCandidateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICV/DeleteCandidate", ReplyAction="http://tempuri.org/ICV/DeleteCandidateResponse")]
        DeleteCandidateResponse DeleteCandidate(DeleteCandidateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICV/RetrieveNextUnvettedCandidate", ReplyAction="http://tempuri.org/ICV/RetrieveNextUnvettedCandidateResponse")]
        RetrieveNextUnvettedCandidateResponse RetrieveNextUnvettedCandidate(RetrieveNextUnvettedCandidateRequest request);
    }
}
