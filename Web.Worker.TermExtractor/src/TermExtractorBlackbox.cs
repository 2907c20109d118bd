using System.Linq;
using System.Activities;
using System.ServiceModel;
using Web.Worker.TermExtractor.Data.Core;

namespace Web.Worker.TermExtractor
{
    public sealed class TermExtractorBlackbox : CodeActivity
    {
        /// <summary>
        /// Blackbox task for extracting terms from a CV
        /// Inputs: WordDocument - byte[] of the Word document of a CV
        /// Outputs: string[] Skills - a list of skills for the CV
        ///          string[] Exclusions - a list of words that are strongly associated with a particular person's name.
        /// </summary>

        public InArgument<byte[]> WordDocument { get; set; }
        public OutArgument<string[]> Skills { get; set; }
        public OutArgument<string[]> Exclusions { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            context.SetValue(Skills,new string[]{"Pilot","Doctor","Athlete","Awesome"});
            context.SetValue(Exclusions,new string[]{});
        }
    }
}
