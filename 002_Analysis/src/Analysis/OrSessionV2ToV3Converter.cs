/*
 * Upgrades a session from the V2 schema to V3 the same way as the V1-to-V2 step: the V2 XML passes
 * through the v2-to-v3 stylesheet and the output is deserialized as an R3 ORSession. Unlike that
 * step, no response-array defaulting follows, so the result is exactly what deserialization
 * produced.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using log4net;
using System.Diagnostics;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Application_Core.XML.Binding.R2;
using SelnoNia.Application_Core.XML.Binding.R3;
namespace Analysis
{
    public class OrSessionV2ToV3Converter : VersionConverter<SelnoNia.Application_Core.XML.Binding.R2.ORSession, SelnoNia.Application_Core.XML.Binding.R3.ORSession>
    {
        public OrSessionV2ToV3Converter() : base(SessionSchemaCache.SessionV2, SessionSchemaCache.SessionV3) { }
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(OrSessionV2ToV3Converter));

        protected override SelnoNia.Application_Core.XML.Binding.R3.ORSession Deserialize(SelnoNia.Application_Core.XML.Binding.R2.ORSession session,
                                                                                              String xml,
                                                                                              TimeZoneContext context,
                                                                                              UsageLog usageLog)
        {
            log.Debug(global::ResourceStrings.GetString(24361));

            // The transform works on the xml string alone, so the result reflects the xml passed
            // in, not the session object.
            var xml_output = XslTransformer.Transform(xml, ResourceStrings.xsl_orsession_v2_to_v3);

            log.Debug(global::ResourceStrings.GetString(24426));
            log.Debug(global::ResourceStrings.GetString(26299));

            var or = (SelnoNia.Application_Core.XML.Binding.R3.ORSession)ArrayHelper.Deserialize(xml_output, typeof(SelnoNia.Application_Core.XML.Binding.R3.ORSession));

            log.Debug(global::ResourceStrings.GetString(26366));

            return or;
        }
    }
}
