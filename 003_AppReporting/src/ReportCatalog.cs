/*
 * Builds a fixed catalog of report entries as static ResponseMessage instances, each pairing a
 * display name, a description, a flag, a template and a localized message taken from UiStrings and
 * Localization.Res. Two static lists then group those instances: one that lists reports and one
 * that lists exportable reports. All state is static and set once during type initialization, in
 * the order the fields are declared, so each list can only hold instances declared above it.
 */
using System.Collections.Generic;

namespace App.Reporting
{
    //This class is used to hold Reports' names, related templates, descriptions and etc
    public class ReportCatalog
    {

        /// <summary>
        /// Thirteen private snake_case keys follow, one for each report entry below; being private,
        /// they can be reached only from inside this class.
        /// </summary>
        private const string Question_Report = "question_report";

        private const string Scoring_Report = "scoring_report";

        private const string Question_Analysis_Report = "question_analysis_report";

        private const string Group_Report_Percentage = "group_report_percentage";

        private const string Group_Report_Count = "group_report_count";

        private const string Attendance_Report = "attendance_report";

        private const string Participant_List_Report = "participant_list";

        private const string Participant_Report = "participant_report";

        private const string Question_List_Report = "question_list";        

        private const string Response_Report = "response_report";

        private const string Participant_List_With_Total_Score = "participant_list_total_score";

        private const string Participant_Grade_Report = "participant_grade_report";

        private const string Shareholder_Meeting_Report = "shareholder_meeting_report";

        /// <summary>
        /// Every entry passes its arguments in the same order: name, description, flag, template,
        /// localized message; the flag is false here and in every other entry except
        /// ShareholderMeetingReport.
        /// </summary>
        public static readonly ResponseMessage QuestionReport = new ResponseMessage(
            UiStrings.Question_Report,
            UiStrings.Question_Report_Description,
            false,
            UiStrings.report_template_question,
            Localization.Res.MSG_1088);

        public static readonly ResponseMessage ScoringReport = new ResponseMessage(
            UiStrings.Scoring_Report,
            UiStrings.Scoring_Report_Description,
            false,
            UiStrings.report_template_scoring,
            Localization.Res.MSG_1119);

        public static readonly ResponseMessage GroupReportPercentage = new ResponseMessage(
            UiStrings.Group_Report_Percentage,
            UiStrings.Group_Report_Percentage_Description,
            false,
            UiStrings.report_template_group_percentage,
            Localization.Res.MSG_1148);
        
        public static readonly ResponseMessage GroupReportCount = new ResponseMessage(
            UiStrings.Group_Report_Count,
            UiStrings.Group_Report_Count_Description,
            false,
            UiStrings.report_template_group_count,
            Localization.Res.MSG_1195);

        public static readonly ResponseMessage AttendanceReport = new ResponseMessage(
            UiStrings.Attendance_Report,
            UiStrings.Attendance_Report_Description,
            false,
            UiStrings.report_template_attendance,
            Localization.Res.MSG_1232);

        public static readonly ResponseMessage ParticipantListReport = new ResponseMessage(
            UiStrings.Participant_List_Report,
            UiStrings.Participant_List_Report_Description,
            false,
            UiStrings.report_template_participant_list,
            Localization.Res.MSG_1267);

        public static readonly ResponseMessage ParticipantReport = new ResponseMessage(
            UiStrings.Participant_Report,
            UiStrings.Participant_Report_Description,
            false,
            UiStrings.report_template_participant,
            Localization.Res.MSG_1300);

        public static readonly ResponseMessage QuestionListReport = new ResponseMessage(
            UiStrings.Question_List_Report,
            UiStrings.Question_List_Report_Description,
            false,
            UiStrings.report_template_question_list,
            Localization.Res.MSG_1337);

        /// <summary>
        /// The description member here is Question_Analysis_Description, without the _Report part
        /// that most entries use, so copy the exact UiStrings member name when adding a similar
        /// entry.
        /// </summary>
        public static readonly ResponseMessage QuestionAnalysisReport = new ResponseMessage(
            UiStrings.Question_Analysis_Report,
            UiStrings.Question_Analysis_Description,
            false,
            UiStrings.report_template_question_analysis,
            Localization.Res.MSG_1364);

        public static readonly ResponseMessage ParticipantListWithTotalScore = new ResponseMessage(
            UiStrings.Participant_List_With_Total_Score,
            UiStrings.Participant_List_With_Total_Score_Description,
            false,
            UiStrings.report_template_participant_list_total_score,
            Localization.Res.MSG_1410);

        public static readonly ResponseMessage ParticipantGradeReport = new ResponseMessage(
            UiStrings.Participant_Grade_Report,
            UiStrings.Participant_Grade_Description,
            false,
            UiStrings.report_template_participant_grade,
            Localization.Res.MSG_1470);

        /// <summary>
        /// Where an entry appears in each list is set by the list initializers below, not by the
        /// order in which the entries are declared.
        /// </summary>
        public static readonly ResponseMessage ResponseReport = new ResponseMessage(
            UiStrings.Response_Report,
            UiStrings.Response_Report_Description,
            false,
            UiStrings.report_template_response,
            Localization.Res.MSG_1499);

        /// <summary>
        /// This is the only entry built with the flag set to true; it appears in AllReports but not
        /// in ExportableReports.
        /// </summary>
        public static readonly ResponseMessage ShareholderMeetingReport = new ResponseMessage(
            UiStrings.Shareholder_Meeting_Report,
            UiStrings.Shareholder_Meeting_Report_Description,
            true,
            UiStrings.report_template_shareholder_meeting,
            Localization.Res.MSG_1530);                

        /// <summary>
        /// Holds 12 of the 13 entries and leaves out QuestionListReport. Static fields initialize
        /// in textual order, so moving this line above the entries would fill the list with nulls.
        /// Readonly fixes only the reference: any caller can still add or remove items, and every
        /// user of the class sees that change.
        /// </summary>
        public static readonly List<ResponseMessage> AllReports = new List<ResponseMessage>() { QuestionReport, ScoringReport, QuestionAnalysisReport, GroupReportPercentage, GroupReportCount, AttendanceReport, ParticipantListWithTotalScore, ParticipantGradeReport, ParticipantReport, ParticipantListReport, ResponseReport, ShareholderMeetingReport };
        /// <summary>
        /// Holds 11 entries: it adds QuestionListReport, which AllReports lacks, and leaves out
        /// AttendanceReport and ShareholderMeetingReport. Neither list is built from the other or
        /// from the fields above, so a new report must be added by hand to each list it belongs in.
        /// </summary>
        public static readonly List<ResponseMessage> ExportableReports = new List<ResponseMessage>() { QuestionReport, ScoringReport, QuestionAnalysisReport, GroupReportPercentage, GroupReportCount, ParticipantListWithTotalScore, ParticipantGradeReport, ParticipantReport, ParticipantListReport, QuestionListReport, ResponseReport };

    }
}
