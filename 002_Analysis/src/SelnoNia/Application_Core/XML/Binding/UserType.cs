using System.Xml.Serialization;

namespace SelnoNia.Application_Core.XML.Binding
{
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
public class UserType {
    
    private string emailField;
    
    private string firstNameField;
    
    private string lastNameField;
    
    private bool activeField;
    
    private bool activeFieldSpecified;
    
    private bool sendWelcomeEmailField;
    
    private bool sendWelcomeEmailFieldSpecified;
    
    private RolesType rolesField;
    
    /// <remarks/>
    public string Email {
        get {
            return this.emailField;
        }
        set {
            this.emailField = value;
        }
    }
    
    /// <remarks/>
    public string FirstName {
        get {
            return this.firstNameField;
        }
        set {
            this.firstNameField = value;
        }
    }
    
    /// <remarks/>
    public string LastName {
        get {
            return this.lastNameField;
        }
        set {
            this.lastNameField = value;
        }
    }
    
    /// <remarks/>
    public bool Active {
        get {
            return this.activeField;
        }
        set {
            this.activeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ActiveSpecified {
        get {
            return this.activeFieldSpecified;
        }
        set {
            this.activeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public bool SendWelcomeEmail {
        get {
            return this.sendWelcomeEmailField;
        }
        set {
            this.sendWelcomeEmailField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SendWelcomeEmailSpecified {
        get {
            return this.sendWelcomeEmailFieldSpecified;
        }
        set {
            this.sendWelcomeEmailFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public RolesType Roles {
        get {
            return this.rolesField;
        }
        set {
            this.rolesField = value;
        }
    }
}
}
