/*
 * Upgrades a session from the V1 schema to V2 by running the V1 XML through an XSLT stylesheet and
 * deserializing the output as an R2 ORSession. The base VersionConverter is constructed with the
 * V1 and V2 schema entries from SessionSchemaCache, and Deserialize overrides its conversion step.
 * After deserialization, EnsureResponseArrays replaces every null response array with an empty
 * one. Code that reads Responses.Response on converted sessions therefore does not need a null
 * check.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using log4net;
using System.Diagnostics;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Application_Core.XML.Binding.R1;
using SelnoNia.Application_Core.XML.Binding.R2;
namespace Analysis
{
    public class OrSessionV1ToV2Converter : VersionConverter<SelnoNia.Application_Core.XML.Binding.R1.ORSession, SelnoNia.Application_Core.XML.Binding.R2.ORSession>
    {
        public OrSessionV1ToV2Converter() : base(SessionSchemaCache.SessionV1, SessionSchemaCache.SessionV2) { }
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(OrSessionV1ToV2Converter));

        protected override SelnoNia.Application_Core.XML.Binding.R2.ORSession Deserialize(SelnoNia.Application_Core.XML.Binding.R1.ORSession session,
                                                                                              String xml,
                                                                                              TimeZoneContext context,
                                                                                              UsageLog usageLog)
        {
            log.Debug(global::ResourceStrings.GetString(24361));

            // Only the xml string is transformed; the session object, context and usageLog
            // parameters are not read in this method.
            var xml_output = XslTransformer.Transform(xml, ResourceStrings.xsl_orsession_v1_to_v2);

            log.Debug(global::ResourceStrings.GetString(24426));
            log.Debug(global::ResourceStrings.GetString(26299));

            var or = (SelnoNia.Application_Core.XML.Binding.R2.ORSession)ArrayHelper.Deserialize(xml_output, typeof(SelnoNia.Application_Core.XML.Binding.R2.ORSession));

            log.Debug(global::ResourceStrings.GetString(26366));

            // Must follow deserialization, because it walks the freshly built R2 object.
            EnsureResponseArrays(or);

            return or;
        }

        /// <summary>
        /// Questions and each question's Responses are dereferenced without checks, so both must be
        /// non-null here; only the Response array itself is defaulted.
        /// </summary>
        private void EnsureResponseArrays(SelnoNia.Application_Core.XML.Binding.R2.ORSession session)
        {
            log.Debug(global::ResourceStrings.GetString(2891));

            for (int i = 0; i < session.Questions.Length; i++)
            {
                var qt = session.Questions[i];

                // XmlSerializer leaves an array null when the XML had no matching elements, so a
                // question with no responses gets a zero-length array. Questions that already have
                // responses are left untouched.
                if (qt.Responses.Response == null)
                {
                    qt.Responses.Response = new SelnoNia.Application_Core.XML.Binding.R2.ResponseType[0];
                }
            }

            log.Debug(global::ResourceStrings.GetString(3061));
        }
    }
}
