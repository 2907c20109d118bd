/*
 * A workflow activity whose body is read at construction from an embedded XAML resource. It
 * exposes an endpoint configuration name, a required integer id and a Candidate output argument.
 * The constructor and EndInit both call InitializeComponent, which finds the resource name through
 * FindResource and writes the parsed XAML onto this instance.
 */
namespace Web.Worker.TermExtractor.Data.Core.Activities {
    using System;
    using System.Runtime.InteropServices;
    using System.Activities;
    using System.Diagnostics;
    using System.Xaml;
    using System.Xml;
    
    
    [ComVisibleAttribute(false)]
    public class RetrieveCandidate : Activity, System.ComponentModel.ISupportInitialize {
        
        /// <summary>
        /// Set before loading starts, so a second call, for example from EndInit after the
        /// constructor, returns at once even if the first load threw.
        /// </summary>
        private bool _contentLoaded;

        private string _EndpointConfigurationName;
        
        private InArgument<System.Int32> _id;

        private OutArgument<Candidate> _RetrieveCandidateResult;

        public RetrieveCandidate() {
            this.InitializeComponent();
        }

        public string EndpointConfigurationName {
            get {
                return this._EndpointConfigurationName;
            }
            set {
                this._EndpointConfigurationName = value;
            }
        }

        /// <summary>
        /// The workflow runtime reports a validation error when no id is bound.
        /// </summary>
        [RequiredArgumentAttribute()]
        public System.Activities.InArgument<System.Int32> id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }

        public System.Activities.OutArgument<Candidate> RetrieveCandidateResult {
            get {
                return this._RetrieveCandidateResult;
            }
            set {
                this._RetrieveCandidateResult = value;
            }
        }

        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
                    string resourceName = this.FindResource();
                    System.IO.Stream stream = typeof(RetrieveCandidate).Assembly.GetManifestResourceStream(resourceName);
                    XmlReader xmlReader = null;
                    XamlReader xReader = null;
                    XamlObjectWriter xWriter = null;
                    try {
                        XamlSchemaContext context = XamlStaticHelperNamespace._XamlStaticHelper.SchemaContext;
                        xmlReader = XmlReader.Create(stream);
                        XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();
                        readerSettings.LocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                        readerSettings.AllowProtectedMembersOnRoot = true;
                        xReader = new XamlXmlReader(xmlReader, context, readerSettings);
                        XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();
                        writerSettings.RootObjectInstance = this;
                        writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(RetrieveCandidate));
                        xWriter = new XamlObjectWriter(context, writerSettings);
                        XamlServices.Transform(xReader, xWriter);
                    }
                    finally {
                        if ((xmlReader != null)) {
                            ((IDisposable)(xmlReader)).Dispose();
                        }
                        if ((xReader != null)) {
                            ((IDisposable)(xReader)).Dispose();
                        }
                        if ((xWriter != null)) {
                            ((IDisposable)(xWriter)).Dispose();
                        }
                    }
        }
        
        private string FindResource() {
            string[] names = typeof(RetrieveCandidate).Assembly.GetManifestResourceNames();
            for (int i = 0; (i < names.Length); i = (i + 1)) {
                string name = names[i];
                // Matches the exact name or any name containing it after a dot, so a prefixed
                // default namespace still matches; the first match wins.
                if ((name.Contains(".Web.Worker.TermExtractor.Data.Core.ICV.RetrieveCandidate.g.xaml") || name.Equals("Web.Worker.TermExtractor.Data.Core.ICV.RetrieveCandidate.g.xaml"))) {
                    return name;
                }
            }
            // Makes construction fail when no embedded resource matches.
            throw new InvalidOperationException("Resource not found.");
        }
        
        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }
        
        void System.ComponentModel.ISupportInitialize.EndInit() {
            this.InitializeComponent();
        }


    }
}
