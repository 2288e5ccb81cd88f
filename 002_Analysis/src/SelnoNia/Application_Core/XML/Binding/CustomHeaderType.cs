using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Analysis;

namespace SelnoNia.Application_Core.XML.Binding
{
	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://www.ixrito.com/response/respondentlist")]
	public class CustomHeaderType: HeaderBase
	{
		private int indexField;
		
		private string valueField;
		
		#region Public Properties
		
		/// <remarks/>
		[XmlIgnore()]
		public override int HeaderIndex
		{
			get { return Index; }
			set { Index = value; }
		}
		
		/// <summary>
		/// A custom header is shown under the name the list gives it.
		/// </summary>
		public override string DisplayName
		{
			get { return Value; }
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public int Index
		{
			get { return indexField; }
			set { indexField = value; }
		}
		
		/// <remarks/>
		[XmlText()]
		public string Value
		{
			get { return valueField; }
			set { valueField = value; }
		}
		#endregion
		
		#region Public Methods
		
		public override bool Equals(object obj)
		{
			CustomHeaderType other = obj as CustomHeaderType;
			
			if (other == null)
				return false;
			
			return (Index == other.Index) && string.Equals(Value, other.Value);
		}
		
		public override int GetHashCode()
		{
			return this.Index.GetHashCode() ^ (Value == null ? 0 : Value.GetHashCode());
		}
		
		#endregion
	}
}
