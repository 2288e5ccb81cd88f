/*
 * Abstract base for headers: subclasses supply an index kept out of XML serialization, a display
 * name, and their own equality.
 */
using System.Xml.Serialization;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
	public abstract class HeaderBase
	{
		[XmlIgnore]
		public abstract int HeaderIndex { get; set; }
		public abstract string DisplayName { get; }
		
		public abstract override bool Equals(object obj);
		public abstract override int GetHashCode();
	}
}
