/*
 * Appends the session's respondent header display names to the caller's list, adds a single
 * device-ID header if the list is still empty, and registers the list with the FlexCel report as
 * the "RelevantDataHeader" table. The caller's list is changed in place.
 */
using System;
using System.Collections.Generic;
using Analysis;
using FlexCel.Report;
using SelnoNia.Application_Core.XML.Binding;
using System.Linq;

namespace App.Reporting
{
    class ReportTableBuilder
    {
        public static void AddRespondentTable(FlexCelReport desiredReport, ORSession desiredSession, List<RequiredText> desiredHeaders)
        {
            if (desiredReport == null)
            {
                throw new ArgumentNullException("desiredReport");
            }

            if (desiredSession == null)
            {
                throw new ArgumentNullException("desiredSession");
            }

            if (desiredHeaders == null)
            {
                throw new ArgumentNullException("desiredHeaders");
            }

            RespondentHeadersType respondentHeaders = desiredSession.RespondentList.RespondentHeaders;
            List<HeaderBase> actualHeaders = HeaderManager.GetSortedHeaders(respondentHeaders);

            // Special case: if there are no respondent headers, we generate a header matching the
            // previous hidden default.
            foreach (HeaderBase desiredHeader in actualHeaders)
            {
                desiredHeaders.Add(new RequiredText(desiredHeader.DisplayName));
            }

            // The count covers entries the caller passed in as well as those just added, so the
            // fallback applies only when both are empty.
            if (desiredHeaders.Count() == 0)
            {
                desiredHeaders.Add(new RequiredText(UiStrings.Device_ID));
            }

            desiredReport.AddTable("RelevantDataHeader", desiredHeaders);
        }
    }
}
