/*
 * Abstract key pairing a respondent with a header; subclasses supply the Key string, and equality
 * and hashing use only the header's index together with that string.
 */
using System;
using System.Text;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
	public abstract class RespondentKey
	{
		protected RespondentType respondent;
		protected HeaderBase header;
		
		public abstract String Key { get; }
	
		public RespondentKey( RespondentType respondent, HeaderBase header )
		{
			if ( respondent == null )
				throw new ArgumentNullException( global::ResourceStrings.GetString(16025) );
			
			if ( header == null )
				throw new ArgumentNullException( global::ResourceStrings.GetString(16046) );

			this.respondent = respondent;
			this.header = header;
		}
		
		public HeaderBase Header
		{
			get { return header; }
		}

		public override bool Equals(object obj)
		{
			if ( obj == null )
				return false;

			Type lOwnType = GetType();
			Type lInType = obj.GetType();
			// Requires the exact same runtime type, so two different subclasses never compare
			// equal even with matching header index and Key.
			if ( !lOwnType.Equals( lInType ) )
				return false;

			RespondentKey other = ( RespondentKey ) obj;
			
			// The respondent takes no part in equality; only the header index and Key count.
			if ( header.HeaderIndex != other.header.HeaderIndex )
				return false;
			
			if (Key != other.Key)
			    return false;

			return true;
		}

		public override int GetHashCode()
		{
			return this.header.HeaderIndex.GetHashCode() + (this.Key.GetHashCode());
		}
	}
}
