/*
 * Builds a workflow activity whose body is loaded from an embedded XAML resource. It takes the
 * integer id of the candidate to delete as a required input and holds an endpoint configuration
 * name as a plain setting. Construction runs InitializeComponent, which locates the resource,
 * reads it with the shared schema context from _XamlStaticHelper and writes it onto this instance.
 * EndInit calls it again, but the _contentLoaded flag turns that call into an immediate return.
 */
using System;
using System.Linq;
using System.Activities;
using Web.Worker.TermExtractor.Data.Core;
using System.Runtime.InteropServices;
using XamlStaticHelperNamespace;

namespace Web.Worker.TermExtractor.Data.Core.Activities {
    /// <summary>
    /// Requests service to delete an existing candidate in the database in CandidateService.
    /// Associated with DeleteCandidate.xaml
    /// </summary>
    [ComVisible(false)]
    public class DeleteCandidate : System.Activities.Activity, System.ComponentModel.ISupportInitialize {
        private bool _contentLoaded;

        private string _EndpointConfigurationName;

        private InArgument<int> _id;
    
        /// <summary>
        /// Constructor to create an activity step for deleting a candidate.
        /// </summary>
        public DeleteCandidate() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// What endpoint configuration details to use when communicating with the CandidateService.
        /// </summary>
        public string EndpointConfigurationName {
            get {
                return this._EndpointConfigurationName;
            }
            set {
                this._EndpointConfigurationName = value;
            }
        }
        
        /// <summary>
        /// Id of candidate to delete
        /// </summary>
        [System.Activities.RequiredArgument()]
        public InArgument<int> id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        
        #pragma warning disable 1591
        
        /// <summary>
        /// RootObjectInstance makes the XAML populate this object instead of creating a new one,
        /// and PrivateAccessTo lets the writer set this type's non-public members.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if ((this._contentLoaded == true)) {
                return;
            }
            this._contentLoaded = true;
            string resourceName = this.FindResource();
            global::System.IO.Stream stream = typeof(global::Web.Worker.TermExtractor.Data.Core.Activities.DeleteCandidate).Assembly.GetManifestResourceStream(resourceName);
            global::System.Xml.XmlReader xmlReader = null;
            global::System.Xaml.XamlReader xamlReader = null;
            global::System.Xaml.XamlObjectWriter xamlWriter = null;
            try {
                global::System.Xaml.XamlSchemaContext schemaContext = global::XamlStaticHelperNamespace._XamlStaticHelper.SchemaContext;
                xmlReader = global::System.Xml.XmlReader.Create(stream);
                global::System.Xaml.XamlXmlReaderSettings readerSettings = new global::System.Xaml.XamlXmlReaderSettings();
                readerSettings.LocalAssembly = global::System.Reflection.Assembly.GetExecutingAssembly();
                readerSettings.AllowProtectedMembersOnRoot = true;
                xamlReader = new global::System.Xaml.XamlXmlReader(xmlReader, schemaContext, readerSettings);
                global::System.Xaml.XamlObjectWriterSettings writerSettings = new global::System.Xaml.XamlObjectWriterSettings();
                writerSettings.RootObjectInstance = this;
                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(global::Web.Worker.TermExtractor.Data.Core.Activities.DeleteCandidate));
                xamlWriter = new global::System.Xaml.XamlObjectWriter(schemaContext, writerSettings);
                global::System.Xaml.XamlServices.Transform(xamlReader, xamlWriter);
            }
            finally {
                if ((xmlReader != null)) {
                    ((global::System.IDisposable)(xmlReader)).Dispose();
                }
                if ((xamlReader != null)) {
                    ((global::System.IDisposable)(xamlReader)).Dispose();
                }
                if ((xamlWriter != null)) {
                    ((global::System.IDisposable)(xamlWriter)).Dispose();
                }
            }
        }
        
        private string FindResource() {
            string[] resource = typeof(global::Web.Worker.TermExtractor.Data.Core.Activities.DeleteCandidate).Assembly.GetManifestResourceNames();
            for (int i = 0; (i < resource.Length); i = (i + 1)) {
                string resourceName = resource[i];
                // Matches the resource name either inside a longer name after a dot or exactly; if
                // nothing matches, the loop ends and InvalidOperationException aborts
                // construction.
                if ((resourceName.Contains(@".Web.Worker.TermExtractor.Data.Core.ICV.DeleteCandidate.g.xaml") 
                            || resourceName.Equals(@"Web.Worker.TermExtractor.Data.Core.ICV.DeleteCandidate.g.xaml"))) {
                    return resourceName;
                }
            }
            throw new System.InvalidOperationException("Resource not found.");
        }
        
        /// <summary>
        /// Nothing is prepared here; all loading happens in EndInit or the constructor.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }
        
        void System.ComponentModel.ISupportInitialize.EndInit() {
            this.InitializeComponent();
        }
        #pragma warning restore 1591
    }
}
