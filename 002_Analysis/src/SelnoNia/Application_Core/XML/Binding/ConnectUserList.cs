using System.Xml.Serialization;

namespace SelnoNia.Application_Core.XML.Binding
{
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/connect/userlist", AnonymousType=true)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute("ConnectUserList", Namespace="http://www.vendor.example/connect/userlist", IsNullable=false)]
public class ConnectUserList {
    #region Properties.
    
    private UserType[] usersField;
    
    private decimal connectUserListVersionField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("User", IsNullable=false)]
    public UserType[] Users {
        get {
            return this.usersField;
        }
        set {
            this.usersField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal ConnectUserListVersion {
        get {
            return this.connectUserListVersionField;
        }
        set {
            this.connectUserListVersionField = value;
        }
    }
    #endregion
}
}
