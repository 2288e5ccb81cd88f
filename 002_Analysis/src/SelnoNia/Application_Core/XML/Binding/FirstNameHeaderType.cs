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
	public class FirstNameHeaderType: HeaderBase
	{
		private int indexField;
		
		#region Public Properties
		
		/// <remarks/>
		[XmlIgnore()]
		public override int HeaderIndex
		{
			get { return Index; }
			set { Index = value; }
		}
		
		public override string DisplayName
		{
			get { return Analysis.ResourceStrings.System_Header_First_Name; }
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public int Index
		{
			get { return indexField; }
			set { indexField = value; }
		}
		#endregion
		
		#region Public Methods
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			
			FirstNameHeaderType other = obj as FirstNameHeaderType;
			
			if (other == null)
				return false;
			
			
			return (Index == other.Index);
		}
		
		public override int GetHashCode()
		{
			return this.Index.GetHashCode();
		}
		
		#endregion
	}
}
