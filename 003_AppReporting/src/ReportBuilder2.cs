/*
 * Fills a caller-supplied list with report rows and registers it with a FlexCel report as one
 * table. Rows are appended without clearing the list: first one row per question in each section,
 * named by its answer text, then one row per group question, named by its respondent group value.
 * A null or empty answer text or group value makes the ReportRow constructor throw partway
 * through, leaving the rows added so far in the list.
 */
namespace App.Reporting{
  class ReportBuilder2{
    public static void AddQuestionnaireTables(FlexCel.Report.FlexCelReport report,Analysis.Presentation layout,System.Collections.Generic.List<ReportRow> rows){
      if(rows==null)throw new System.ArgumentNullException(StringResources.ReadString(6981));
      Analysis.CategorizationSource questionnaire=layout.Responses;
      System.Collections.Generic.List<Analysis.QuestionView> sections=questionnaire.Sections;
      // Section rows are added before group rows, and this order is the order of the table.
      foreach(Analysis.QuestionView section in sections)AddQuestionRows(section,rows);
      AddRespondentGroupRows(questionnaire,rows);
      // The table is registered after every row has been added.
      report.AddTable<ReportRow>(StringResources.ReadString(6994),rows);}
    public static void AddQuestionRows(Analysis.QuestionView section,System.Collections.Generic.List<ReportRow> rows){
      if(section==null)throw new System.ArgumentNullException(StringResources.ReadString(7007));
      if(rows==null)throw new System.ArgumentNullException(StringResources.ReadString(6981));
      System.Collections.Generic.List<Analysis.QuestionAnalysis> questions=section.Answers;
      foreach(Analysis.QuestionAnalysis question in questions){
      SelnoNia.Application_Core.XML.Binding.AnswerType answer=question.AnswerFormat;
      // The answer text becomes the row name, so each question's answer must carry non-empty text.
      ReportRow row=new ReportRow(answer.Text,question);
      rows.Add(row);}}
    public static void AddRespondentGroupRows(Analysis.CategorizationSource questionnaire,System.Collections.Generic.List<ReportRow> rows){
      if(questionnaire==null)throw new System.ArgumentNullException(StringResources.ReadString(7038));
      if(rows==null)throw new System.ArgumentNullException(StringResources.ReadString(6981));
      System.Collections.Generic.List<Analysis.QuestionAnalysis> questions=questionnaire.GroupQuestions;
      foreach(Analysis.QuestionAnalysis question in questions){
      SelnoNia.Application_Core.XML.Binding.RespondentGroupType group=question.RespondentGroup;
      // Group rows take their name from the respondent group value and their count and anonymity
      // from the question.
      ReportRow row=new ReportRow(group.Value,question);
      rows.Add(row);}}}
}
