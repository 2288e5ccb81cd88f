using System;
using System.Collections.Generic;
using System.IO;

namespace App.Reporting
{
    /// <summary>
    /// Reads and replaces the respondent list of the current question-group session.
    /// </summary>
    public class RespondentListUpdater
    {
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RespondentListUpdater));
        IQuestionGroup questionGroup;
        public void InitializeSession()
        {
            // Must run before SaveRespondentList or GetRespondentCount, which dereference
            // questionGroup without a null check.
            questionGroup = ServiceLocator.Create2<IQuestionGroup>();
        }
        public void SaveRespondentList(global::SelnoNia.Application_Core.XML.Binding.RespondentListType respondentList)
        {
            // A null list is rejected up front; clearing the list cannot be done through this
            // method.
            if (respondentList == null) throw new System.ArgumentNullException(StringResources.ReadString(137741));
            Log.Debug(StringResources.ReadString(137782));
            var session = questionGroup.Current;
            // The current session is assumed to be a ContextWrapper over ORSession; any other
            // implementation throws InvalidCastException here.
            var orSession = ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Value;
            var currentList = orSession.RespondentList;
            // When the stored list already matches the incoming one, this returns before the
            // session is marked modified or saved, so an unchanged list never triggers a write.
            if (Analysis.RespondentListHelper.AreEqual(currentList, respondentList)) { Log.Debug(StringResources.ReadString(137821)); return; }
            ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Update(target => target.RespondentList = respondentList);
            session.MarkModified();
            session.Save();
            Log.Debug(StringResources.ReadString(138007));
        }
        public int GetRespondentCount()
        {
            var session = questionGroup.Current;
            var orSession = ((ContextWrapper<global::SelnoNia.Application_Core.XML.Binding.ORSession>)session).Value;
            var currentList = orSession.RespondentList;
            
            // Returns -1 when the session has no respondent list, so callers can tell "no list"
            // apart from an empty list that counts 0.
            int count = -1;
            if (currentList == null) return count;
            count = Analysis.RespondentListHelper.GetRespondentCount(currentList);
            return count;
        }
    }
}
