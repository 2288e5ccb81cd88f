/*
 * Declares a question run with start, stop and finish, configured from a QuestionDefType
 * definition.
 */
namespace Presentation { using System; using System.Collections.Generic; using System.Text;
    public interface IQuestionRunner { void Start(); void Stop(); void ApplyQuestionType(SelnoNia.Application_Core.XML.Binding.QuestionDefType questionDef); void Finish(); }
}
