/*
 * The poll's pieces on this part's side: the session store as the question exporter sees it
 * (its respondents and its index of questions), the stored-question notice, the question editor
 * as the poll presenter sees it, and the stand-in of the Response App publisher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    /// <summary>
    /// A session the finished polls are stored in.
    /// </summary>
    public interface SessionHandle
    {
        ResponseStore Repository { get; }
    }

    /// <summary>
    /// The respondents of a session: those of a finished poll join its respondent list.
    /// </summary>
    public class ResponseStore
    {
        private readonly Analysis.SessionBase session;

        public ResponseStore(Analysis.SessionBase session)
        {
            this.session = session;
            Index = new ResponseIndex(session);
        }

        public ResponseIndex Index { get; private set; }

        public void addRespondents(IList<RespondentType> respondents)
        {
            session.ApplyChange(document =>
            {
                if (document.RespondentList == null)
                    document.RespondentList = new RespondentListType();
                foreach (RespondentType respondent in respondents)
                {
                    if (Analysis.RespondentListHelper.FindRespondentById(respondent.ID, document.RespondentList) == null)
                        document.RespondentList.Respondents = ArrayHelper.Append(respondent, document.RespondentList.Respondents);
                }
            });
        }
    }

    /// <summary>
    /// The session's questions as its cache and results see them: a stored question is taken in.
    /// </summary>
    public class ResponseIndex
    {
        private readonly Analysis.SessionBase session;

        public ResponseIndex(Analysis.SessionBase session)
        {
            this.session = session;
        }

        public void Register(QuestionType question)
        {
            session.Refresh();
        }
    }

    /// <summary>
    /// A poll stored as a session question, with its chart values (null when results are hidden).
    /// </summary>
    public class JobTask : EventArgs
    {
        public JobTask(SessionHandle session, QuestionType question, int[] chart)
        {
            Session = session;
            Question = question;
            Chart = chart;
        }

        public SessionHandle Session { get; private set; }
        public QuestionType Question { get; private set; }
        public int[] Chart { get; private set; }
    }

    /// <summary>
    /// The question bank's editor as the poll presenter sees it: the question chosen in the bank,
    /// a notice when it or its text changes, and the bank switched off while a poll runs.
    /// </summary>
    public class QuestionEditorPresenter
    {
        private IStatusSource bank;
        private IQuestionModel list;

        public event EventHandler QuestionChanged;

        public void Initialize()
        {
            bank = ServiceLocator.Resolve<IStatusSource>();
            list = ServiceLocator.Resolve<IListCommands>().QuestionList;
            bank.StatusChanged += OnChanged;
            list.SelectionChanged += OnChanged;
        }

        public QuestionDefType CurrentQuestion
        {
            get { return list.SelectedNodes.Select(node => node.Tag).FirstOrDefault() as QuestionDefType; }
        }

        /// <summary>
        /// A poll started: the bank is switched off, and the poll is the question the client
        /// connection receives (IConnection.QuestionReceived).
        /// </summary>
        public void Deactivate(ISyncVisitor request)
        {
            bank.IsEnabled = false;
            ServiceLocator.Resolve<IEventBus>().Publish(SessionEventNames.QuestionReceived, this, new ContextEventArgs(request));
        }

        public void Activate(ISyncVisitor request)
        {
            bank.IsEnabled = true;
        }

        private void OnChanged(object sender, EventArgs e)
        {
            if (QuestionChanged != null)
                QuestionChanged(this, e);
        }
    }

    /// <summary>
    /// Stand-in for the Response App (the phones of a Response Live session) until the Response
    /// Live session (003's IResponseSession) is in the build: not connected, not active.
    /// </summary>
    public class ResponsePublisher
    {
        public ResponsePublisher()
        {
            Results = new ResultsPublisher();
        }

        public bool IsConnected
        {
            get { return false; }
        }

        public string Endpoint
        {
            get { return string.Empty; }
        }

        public bool IsActive
        {
            get { return false; }
        }

        public ResultsPublisher Results { get; private set; }
    }

    /// <summary>
    /// Stand-in for the results shown on the phones until the Response Live session is in the
    /// build: not active, so the poll presenter neither clears nor sets them.
    /// </summary>
    public class ResultsPublisher
    {
        public bool IsActive
        {
            get { return false; }
        }

        public void Clear()
        {
        }

        public void SetTotalResponses(string question, string[] answers, int[] values, int responseCount, SelnoNia.ORBackend.DTO.ResponseLive.Session.AnswerBulletStyleDTO bulletStyle, SelnoNia.ORBackend.DTO.ResponseLive.Session.ResultValueFormatDTO format)
        {
        }
    }
}
