using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The list of the session's questions as QuestionListPresenter uses it: SetQuestionType adds
    /// an item for a question, GetQuestionItem and GetItem give an item's text and its delete
    /// button, CountByType the position of a question's item, SetIndex removes the item at a
    /// position, MoveNext empties the list.
    /// </summary>
    public interface IQuestionTracker
    {
        void MoveNext();
        void SetQuestionType(QuestionType question);
        IQuestionItem GetQuestionItem(int index);
        INotifiable GetItem(int index);
        int CountByType(QuestionType question);
        void SetIndex(int index);
        int GetCount();
    }
}
