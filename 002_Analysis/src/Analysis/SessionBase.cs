/*
 * Abstract base for an ORSession document held by ContextWrapper with a SessionValidator. It adds
 * a respondent cache and a Presentation view that follow the document. The constructor resets the
 * document, then builds both from it. Refresh rebuilds both after the document changes, and
 * OnSessionLoaded lets subclasses trigger that. Edits go through ApplyChange: ClearQuestions also
 * refreshes the presentation and raises Updated, while NormalizeResponses does neither.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using log4net;
using System.Diagnostics;
using SelnoNia.Application_Core.XML.Binding;
namespace Analysis
{
    public abstract class SessionBase : ContextWrapper<SelnoNia.Application_Core.XML.Binding.ORSession>
    {
        /// <summary>
        /// Backs TryGetRespondent, GetRespondent, GetTotal, Total and RespondentIds; it is built
        /// with this session, so it is created only after the document reset.
        /// </summary>
        private RespondentCache respondentCache;
        private Presentation presentation;
        protected readonly TimeZoneContext context;
        protected String sessionKey;

        public SessionBase(TimeZoneContext context) : base(new SessionValidator())
        {
            if (context == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(6453));
            }

            this.context = context;

            // ResetSession runs on Document before the cache and presentation are created, so both
            // start from the reset document.
            SessionMerger.ResetSession(Document);

            respondentCache = new RespondentCache(this);

            presentation = new Presentation(Document);
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SessionBase));

        public event System.EventHandler Updated;

        /// <summary>
        /// Call after the document is replaced or edited outside these methods; it clears the
        /// respondent cache and rebuilds the presentation from the current Document.
        /// </summary>
        public void Refresh()
        {
            respondentCache.Reset();
            presentation.Refresh(Document);
        }

        /// <summary>
        /// When the cache reports that it created the respondent, the presentation is told as well
        /// so the two stay in step; existing respondents are returned without touching the
        /// presentation.
        /// </summary>
        public SelnoNia.Application_Core.XML.Binding.RespondentType TryGetRespondent(String respondentId, out Boolean created)
        {
            var rt = respondentCache.TryGetRespondent(respondentId, out created);

            if (created)
            {
                presentation.AddRespondent(rt);
            }

            return rt;
        }

        /// <summary>
        /// Takes its value from respondentCache.NextId(), whereas the Total property reads LastId.
        /// </summary>
        public int GetTotal()
        {
            var total = respondentCache.NextId();

            return total;
        }

        public Int32 Total
        {
            get
            {
                var total = respondentCache.LastId;

                return total;
            }
        }

        public SelnoNia.Application_Core.XML.Binding.RespondentType GetRespondent(String respondentId)
        {
            var rt = respondentCache.FindRespondent(respondentId);

            return rt;
        }

        public List<String> RespondentIds
        {
            get
            {
                return respondentCache.RespondentKeys;
            }
        }

        public String SessionKey
        {
            get
            {
                return sessionKey;
            }
        }

        /// <summary>
        /// Returns without changes or an Updated event when there are no questions. Otherwise it
        /// swaps in an empty array through ApplyChange, refreshes the presentation and raises
        /// Updated. The respondent cache is not reset here.
        /// </summary>
        public void ClearQuestions()
        {
            if (Document.Questions.Length == 0)
            {
                return;
            }

            this.ApplyChange(session =>
            {
                session.Questions = new QuestionType[0];
            });

            presentation.Refresh(Document);

            log.Debug(global::ResourceStrings.GetString(27484));

            if (Updated != null)
            {
                Updated(this, new EventArgs());
            }
        }

        /// <summary>
        /// For each non-anonymous question with a response array, keeps only responses whose
        /// RespondentID matches an entry in the session's RespondentList, then sets Quantity to the
        /// kept count. For example, 5 responses with 2 unknown respondents leave 3 and Quantity 3.
        /// </summary>
        public void NormalizeResponses()
        {
            this.ApplyChange(session =>
            {
                log.Debug(global::ResourceStrings.GetString(27593));

                foreach (var question in session.Questions)
                {
                    if (question.Anonymous || question.Responses.Response == null)
                    {
                        continue;
                    }

                    var responses = new List<ResponseType>();

                    foreach (var response in question.Responses.Response)
                    {
                        if (!response.RespondentIDSpecified)
                        {
                            // On a non-anonymous question, a response without a respondent id
                            // stops normalization with an exception instead of being dropped.
                            throw new Exception(global::ResourceStrings.GetString(27716));
                        }

                        int respondentId = response.RespondentID;

                        if (RespondentListHelper.FindRespondentById(respondentId, session.RespondentList) == null)
                        {
                            // Dropped responses are only logged with their id, respondent, time
                            // and part count; response.Part is dereferenced here, so it must be
                            // non-null.
                            log.Debug(global::ResourceStrings.GetString(27922) + response.ID +
                                      global::ResourceStrings.GetString(28058) + respondentId +
                                      global::ResourceStrings.GetString(28087) + response.Time +
                                      global::ResourceStrings.GetString(28120) + response.Part.Length +
                                      global::ResourceStrings.GetString(28145));
                        }
                        else
                        {
                            responses.Add(response);
                        }
                    }

                    // Quantity is recomputed from the rebuilt array so it always matches the
                    // number of kept responses.
                    question.Responses.Response = responses.ToArray();
                    question.Responses.Quantity = question.Responses.Response.Length;
                }
            });
        }

        public Presentation Cache
        {
            get { return presentation; }
        }

        /// <summary>
        /// The context the session was created with (003 reads the session with it).
        /// </summary>
        public new TimeZoneContext Context
        {
            get { return context; }
        }

        /// <summary>
        /// The file the session is read from and saved to; null until it has one.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Writes the session to its file; a session without a file stays modified in memory.
        /// </summary>
        public void Save()
        {
            if (!string.IsNullOrEmpty(FilePath))
            {
                SaveToFile(FilePath);
            }
        }

        /// <summary>
        /// The respondent a device belongs to, or null (003's name for GetRespondent).
        /// </summary>
        public SelnoNia.Application_Core.XML.Binding.RespondentType FindRespondent(String respondentId)
        {
            return GetRespondent(respondentId);
        }

        /// <summary>
        /// Call after a new document was set, so the cache and presentation follow it.
        /// </summary>
        protected void OnSessionLoaded()
        {
            Refresh();
        }
    }
}
