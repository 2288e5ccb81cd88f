using System;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The respondents of one session: one per entry of its respondent list, by ID, and one per
    /// anonymous response key, made when first asked for.
    /// </summary>
    public class RespondentDirectory
    {
        private ORSession session;
        private readonly Dictionary<int, Respondent> byId = new Dictionary<int, Respondent>();
        private readonly Dictionary<HexColor, Respondent> anonymous = new Dictionary<HexColor, Respondent>();

        public RespondentDirectory(ORSession session)
        {
            Initialize(session);
        }

        public void Initialize(ORSession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            this.session = session;
            byId.Clear();
            anonymous.Clear();

            RespondentListType list = session.RespondentList;
            if (list != null && list.Respondents != null)
            {
                foreach (RespondentType respondent in list.Respondents)
                    byId[respondent.ID] = new Respondent(respondent);
            }
        }

        public Respondent GetRespondent(RespondentType respondent)
        {
            return GetRespondentById(respondent.ID);
        }

        public Respondent GetRespondent(int id)
        {
            return GetRespondentById(id);
        }

        /// <summary>
        /// The respondent with the given ID; one added to the session's list since the directory
        /// was filled is taken in here.
        /// </summary>
        public Respondent GetRespondentById(int id)
        {
            Respondent respondent;
            if (byId.TryGetValue(id, out respondent))
                return respondent;

            RespondentListType list = session.RespondentList;
            RespondentType data = list == null ? null : RespondentListHelper.FindRespondentById(id, list);
            if (data == null)
                throw new ArgumentException("No respondent with ID " + id + " in the session.");

            respondent = new Respondent(data);
            byId[id] = respondent;
            return respondent;
        }

        public Respondent GetAnonymousRespondent(HexColor key)
        {
            Respondent respondent;
            if (!anonymous.TryGetValue(key, out respondent))
            {
                respondent = new Respondent(key);
                anonymous[key] = respondent;
            }
            return respondent;
        }

        /// <summary>
        /// The respondents of the list, the ones that default answers go to.
        /// </summary>
        public List<Respondent> AllRespondents
        {
            get { return new List<Respondent>(byId.Values); }
        }

        /// <summary>
        /// The devices that answered anonymous questions, one respondent each, in the order they
        /// first answered.
        /// </summary>
        public List<Respondent> AnonymousRespondents
        {
            get { return new List<Respondent>(anonymous.Values); }
        }
    }
}
