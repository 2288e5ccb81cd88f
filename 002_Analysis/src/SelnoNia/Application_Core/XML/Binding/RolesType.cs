namespace SelnoNia.Application_Core.XML.Binding {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RolesType {
        
        private PresenterType presenterField;
        
        private SiteAdminType siteAdminField;
        
        private ParticipantType participantField;
        
        /// <remarks/>
        public PresenterType Presenter {
            get {
                return this.presenterField;
            }
            set {
                this.presenterField = value;
            }
        }
        
        /// <remarks/>
        public SiteAdminType SiteAdmin {
            get {
                return this.siteAdminField;
            }
            set {
                this.siteAdminField = value;
            }
        }
        
        /// <remarks/>
        public ParticipantType Participant {
            get {
                return this.participantField;
            }
            set {
                this.participantField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    public class PresenterType {
        
        private string siteBranchField;
        
        private ModulesType modulesField;

        private bool isSuperPresenterField;

        /// <remarks/>
        public string SiteBranch {
            get {
                return this.siteBranchField;
            }
            set {
                this.siteBranchField = value;
            }
        }
        
        /// <remarks/>
        public ModulesType Modules {
            get {
                return this.modulesField;
            }
            set {
                this.modulesField = value;
            }
        }

        /// <remarks/>
        public bool IsSuperPresenter {
            get {
                return this.isSuperPresenterField;
            }
            set {
                this.isSuperPresenterField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    public class ModulesType {
        
        private ConnectModuleType connectField;
        
        private ResponseAppModuleType responseAppField;
        
        /// <remarks/>
        public ConnectModuleType Connect {
            get {
                return this.connectField;
            }
            set {
                this.connectField = value;
            }
        }
        
        /// <remarks/>
        public ResponseAppModuleType ResponseApp {
            get {
                return this.responseAppField;
            }
            set {
                this.responseAppField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConnectModuleType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SiteAdminType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    public class ResponseAppModuleType {
        
        private int sessionParticipantLimitField;
        
        private bool sessionParticipantLimitFieldSpecified;
        
        /// <remarks/>
        public int SessionParticipantLimit {
            get {
                return this.sessionParticipantLimitField;
            }
            set {
                this.sessionParticipantLimitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SessionParticipantLimitSpecified {
            get {
                return this.sessionParticipantLimitFieldSpecified;
            }
            set {
                this.sessionParticipantLimitFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ParticipantType {
        
        private string defaultResponsePadDeviceIDField;
        
        /// <remarks/>
        public string DefaultResponsePadDeviceID {
            get {
                return this.defaultResponsePadDeviceIDField;
            }
            set {
                this.defaultResponsePadDeviceIDField = value;
            }
        }
    }
}
