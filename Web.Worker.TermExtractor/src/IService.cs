using System.ServiceModel;

namespace Web.Worker.TermExtractor
{
    /// <summary>
    /// The TermExtractor service, which the worker calls when a new candidate waits to be vetted.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IService
    {
        [OperationContract]
        void Process();
    }
}
