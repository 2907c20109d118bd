namespace Worker.Queue.TermExtractor {
    
    
    /// <summary>
    /// WCF client of the TermExtractor service, configured by the client endpoint for contract "TermExtractor.IService".
    /// </summary>
    public partial class ServiceClient : System.ServiceModel.ClientBase<IService>, IService {
        
        public ServiceClient() {
        }
        
        public void Process() {
            base.Channel.Process();
        }
    }
}
