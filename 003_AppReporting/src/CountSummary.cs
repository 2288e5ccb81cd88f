/*
 * Holds a count and a group count, set once in the constructor and read-only from outside.
 */
namespace App.Reporting{
  public class CountSummary{
    int count,groupCount;
    public CountSummary(int count,int groupCount){
      Count=count;
      GroupCount=groupCount;
    }
    public int Count{
      get{return count;}
      private set{count=value;}}
    public int GroupCount{
      get{return groupCount;}
      private set{groupCount=value;}
    }}
}
