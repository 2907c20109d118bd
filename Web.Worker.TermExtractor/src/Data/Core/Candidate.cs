namespace Web.Worker.TermExtractor.Data.Core {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Candidate", Namespace = "http://schemas.datacontract.org/2004/07/Data.Core.Model")]
    [System.SerializableAttribute()]
    public class Candidate : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] CVField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CandidateNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ExcludedForField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IDField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SkillsSetField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool VettedField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] CV {
            get {
                return this.CVField;
            }
            set {
                if ((object.ReferenceEquals(this.CVField, value) != true)) {
                    this.CVField = value;
                    this.RaisePropertyChanged("CV");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CandidateName {
            get {
                return this.CandidateNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CandidateNameField, value) != true)) {
                    this.CandidateNameField = value;
                    this.RaisePropertyChanged("CandidateName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ExcludedFor {
            get {
                return this.ExcludedForField;
            }
            set {
                if ((object.ReferenceEquals(this.ExcludedForField, value) != true)) {
                    this.ExcludedForField = value;
                    this.RaisePropertyChanged("ExcludedFor");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] SkillsSet {
            get {
                return this.SkillsSetField;
            }
            set {
                if ((object.ReferenceEquals(this.SkillsSetField, value) != true)) {
                    this.SkillsSetField = value;
                    this.RaisePropertyChanged("SkillsSet");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Vetted {
            get {
                return this.VettedField;
            }
            set {
                if ((this.VettedField.Equals(value) != true)) {
                    this.VettedField = value;
                    this.RaisePropertyChanged("Vetted");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
