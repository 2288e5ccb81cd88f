/*
 * Converts an R3 session to the current ORSession type in two parts, without any XSLT. The
 * respondent list is round-tripped through XML into the R2 list type and handed to
 * RespondentListV3Loader. The rest of the session is serialized without its list and read straight
 * back as the current type. The converted list is then reattached and the version set from
 * OutputSource. The list must be read before session.RespondentList is nulled, and the caller's R3
 * object keeps that null afterwards.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using log4net;
using System.Diagnostics;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Application_Core.XML.Binding.R3;

namespace Analysis
{
    public class OrSessionV3ToCurrentConverter : VersionConverter<SelnoNia.Application_Core.XML.Binding.R3.ORSession, SelnoNia.Application_Core.XML.Binding.ORSession>
    {
        /// <summary>
        /// One loader instance per converter, reused on every Deserialize call.
        /// </summary>
        private RespondentListV3Loader respondentListLoader = new RespondentListV3Loader();

        public OrSessionV3ToCurrentConverter() : base(SessionSchemaCache.SessionV3, SessionSchemaCache.SessionCurrent) { }
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(OrSessionV3ToCurrentConverter));

        protected override SelnoNia.Application_Core.XML.Binding.ORSession Deserialize(SelnoNia.Application_Core.XML.Binding.R3.ORSession session,
                                                                                           String xml,
                                                                                           TimeZoneContext context,
                                                                                           UsageLog usageLog)
        {
            // Convert the RespondentList type to the R2 version

            var brl = session.RespondentList;

            // Serializing the R3 list and reading it back as R2 relies on both types accepting the
            // same XML; brl_xml is also passed to the loader along with the R2 object.
            var brl_xml = ArrayHelper.Serialize(brl);

            var brl_r2 = (SelnoNia.Application_Core.XML.Binding.R2.RespondentListType)ArrayHelper.Deserialize(brl_xml, typeof(SelnoNia.Application_Core.XML.Binding.R2.RespondentListType));

            log.Debug(global::ResourceStrings.GetString(26451));

            // The loader result is cast to the current RespondentListType, and the context and
            // usageLog arguments flow only into this call.
            var brl_r1 = (SelnoNia.Application_Core.XML.Binding.RespondentListType)respondentListLoader.Execute(brl_r2, brl_xml, context, usageLog);

            log.Debug(global::ResourceStrings.GetString(26661));

            log.Debug(global::ResourceStrings.GetString(26875));

            // Next, convert the ORSession without its respondent list to the current version
            session.RespondentList = null;

            // Because RespondentList was cleared just above, this XML carries only the rest of the
            // session, which deserializes directly into the current ORSession type.
            string sessionXml = ArrayHelper.Serialize(session);

            log.Debug(global::ResourceStrings.GetString(27017));
            log.Debug(global::ResourceStrings.GetString(27179));

            var or_r1 = (SelnoNia.Application_Core.XML.Binding.ORSession)ArrayHelper.Deserialize(sessionXml, typeof(SelnoNia.Application_Core.XML.Binding.ORSession));

            log.Debug(global::ResourceStrings.GetString(27276));

            // Associate the converted respondent list with the converted ORSession object
            or_r1.RespondentList = brl_r1;

            // Update the session version number
            or_r1.SessionVersion = (decimal)OutputSource.Version;

            log.Debug(global::ResourceStrings.GetString(27397));

            return or_r1;
        }
    }
}
