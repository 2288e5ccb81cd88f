using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The current session: as a session object and as its document.
    /// </summary>
    public interface IQuestionGroup
    {
        SessionBase Current { get; }
        ORSession Session { get; }
    }
}
