/*
 * A respondent key whose value is the text of one custom property. The respondent and custom
 * header go to the RespondentKey base. This class keeps only the property, rejects null for it,
 * and overrides Key.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Application_Core.XML.Binding.R2;
using SelnoNia.Application_Core.XML.Binding.R3;

namespace Analysis
{
    public class RespondentCustomProperty : RespondentKey
    {
        private SelnoNia.Application_Core.XML.Binding.CustomPropertyType customProperty;

        public RespondentCustomProperty(SelnoNia.Application_Core.XML.Binding.RespondentType respondent,
                                        SelnoNia.Application_Core.XML.Binding.CustomHeaderType customHeader,
                                        SelnoNia.Application_Core.XML.Binding.CustomPropertyType customProperty)
            : base(respondent, customHeader)
        {
            if (customProperty == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(25991));
            }

            this.customProperty = customProperty;
        }

        public override String Key
        {
            // Read on every access, so a later edit to the property's Text changes the key.
            get { return customProperty.Text; }
        }
    }
}
