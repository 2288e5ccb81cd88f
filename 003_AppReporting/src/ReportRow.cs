/*
 * Represents one report row. The name must be non-null and non-empty, and the question non-null.
 * Anonymous and Count are copied from the question when the row is built, so later changes to the
 * question do not update the row.
 */
namespace App.Reporting{
  public class ReportRow{
    Analysis.QuestionAnalysis question;
    string name;
    bool anonymous;
    int count;
    public ReportRow(string name,Analysis.QuestionAnalysis question){
      if(question==null)throw new System.ArgumentNullException(StringResources.ReadString(6886));
      if(name==null)throw new System.ArgumentNullException(StringResources.ReadString(6925));
      if(string.Empty.Equals(name))throw new System.ArgumentException(StringResources.ReadString(6934));
      this.question=question;
      Name=name;
      Anonymous=question.IsAnonymous;
      Count=question.RespondentCount;}
    public string Name{
      get{return name;}
      private set{name=value;}}
    public bool Anonymous{
      get{return anonymous;}
      private set{anonymous=value;}}
    public int Count{
      get{return count;}
      private set{count=value;}}
    public Analysis.QuestionAnalysis SourceQuestion{
      get{return question;}}}
}
