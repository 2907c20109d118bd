namespace Worker.Queue.TermExtractor {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TermExtractor.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/Process", ReplyAction="http://tempuri.org/IService/ProcessResponse")]
        void Process();
    }
}
