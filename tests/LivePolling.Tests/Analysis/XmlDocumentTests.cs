using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.XmlDocuments
{
    /// <summary>
    /// The XML document jobs of 002: upgrade, validate and save, run through the File menu's own
    /// methods on the small documents beside this file.
    /// </summary>
    public class XmlDocumentTests
    {
        private static readonly TimeZoneContext Context = new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Utc);

        private static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Analysis", name);
        }

        // The catalogue's version patterns are hidden strings; these chains hold the catalogue's
        // own steps with a pattern that reads the version attribute.
        private static ChainResolver SessionChain()
        {
            return new ChainResolver(
                new List<IDataBridge> { new OrSessionV1ToV2Converter(), new OrSessionV2ToV3Converter(), new OrSessionV3ToCurrentConverter() },
                SessionSchemaCache.SessionV1, SessionSchemaCache.SessionLatest, new Regex("SessionVersion=\"([0-9.]+)\""));
        }

        private static ChainResolver RespondentListChain()
        {
            return new ChainResolver(
                new List<IDataBridge> { new RespondentListV2Loader(), new RespondentListV3Loader() },
                SessionSchemaCache.RespondentListV1, SessionSchemaCache.RespondentListLatest, new Regex("RespondentListVersion=\"([0-9.]+)\""));
        }

        [Fact]
        public void UpgradeFromTheProgramStopsAtTheBlankVersionPattern()
        {
            var session = new ContextWrapper<ORSession>(new SessionValidator());

            Assert.Throws<PatternMismatchException>(() =>
                XmlDocumentMenu.Upgrade(session, PatternCatalog.PrimaryMatcher, PathOf("session_v1.xml"), Context));
        }

        [Fact]
        public void SessionVersion1IsUpgradedToTheCurrentVersion()
        {
            var session = new ContextWrapper<ORSession>(new SessionValidator());

            XmlDocumentMenu.Upgrade(session, SessionChain(), PathOf("session_v1.xml"), Context);

            ORSession upgraded = session.Document;
            Assert.Equal(4m, upgraded.SessionVersion);
            Assert.Equal(2, upgraded.Questions[0].Responses.Response.Length);
            RespondentListType list = upgraded.RespondentList;
            Assert.Equal(3m, list.RespondentListVersion);
            Assert.NotNull(list.RespondentHeaders.DeviceIDHeader);
            Assert.NotNull(list.RespondentHeaders.LastNameHeader);
            RespondentType smith = list.Respondents[0];
            Assert.Equal("Smith", smith.LastName);
            Assert.Equal("#00000A", smith.Devices.Single().Value);
            Assert.Equal("Sales", smith.CustomProperty.Single(p => p.ID == "Department").Text);
        }

        [Fact]
        public void RespondentListVersion1IsUpgradedFromItsTextByBothLoaders()
        {
            var list = new App.Reporting.RespondentListProvider();

            XmlDocumentMenu.Upgrade(list, RespondentListChain(), PathOf("respondentlist_v1.xml"), Context);

            RespondentListType upgraded = list.Document;
            Assert.Equal(3m, upgraded.RespondentListVersion);
            Assert.Equal("Team", upgraded.RespondentHeaders.CustomHeader.Single().Value);
            Assert.NotNull(upgraded.RespondentHeaders.FirstNameHeader);
            RespondentType ann = upgraded.Respondents[0];
            Assert.Equal("Ann", ann.FirstName);
            Assert.Equal(new[] { "#00000A", "#00000C" }, ann.Devices.Select(d => d.Value));
            Assert.Equal(1, ann.GroupReferences.Single().ID);
        }

        [Fact]
        public void QuestionListVersion1IsCopiedIntoTheCurrentNamespace()
        {
            var chain = new ChainResolver(new List<IDataBridge> { new ORQuestionListLoader() },
                SessionSchemaCache.QuestionListV1, SessionSchemaCache.QuestionListLatest, new Regex("QuestionListVersion=\"([0-9.]+)\""));

            var list = (ORQuestionList)chain.Resolve(File.ReadAllText(PathOf("questionlist_v1.xml")), Context);

            Assert.Equal(2m, list.QuestionListVersion);
            QuestionDefType question = list.Questions.Single();
            Assert.Equal("Ready?", question.Text);
            Assert.Equal(30, question.Countdown);
            Assert.Equal(new[] { "Yes", "No" }, question.Answers.Select(a => a.Text));
        }

        [Fact]
        public void CurrentSessionThatBreaksItsSchemaIsRejected()
        {
            string text = File.ReadAllText(PathOf("session_current.xml")).Replace("<Text>Which colour?</Text>", "<Title>Which colour?</Title>");

            var error = Assert.Throws<ErrorCodeException>(() => SessionChain().Resolve(text, Context));

            Assert.IsType<SchemaValidationException>(error.InnerException);
        }

        [Fact]
        public void SessionValidatorRejectsAResponseOfAnUnknownRespondentAndKeepsTheLoadedSession()
        {
            var session = new ContextWrapper<ORSession>(new SessionValidator());
            // The second question has no Response elements, so its response array is null.
            session.LoadFromFile(PathOf("session_current.xml"));

            var error = Assert.Throws<AppException>(() => session.LoadFromFile(PathOf("session_invalid.xml")));

            Assert.Contains("respondent #7", error.Message);
            Assert.Equal(2, session.Document.RespondentList.Respondents.Length);
            Assert.Equal(2, session.Document.Questions[0].Responses.Response[1].RespondentID);
        }

        [Fact]
        public void RespondentListValidatorRejectsADeviceIdUsedTwice()
        {
            var list = new App.Reporting.RespondentListProvider();
            list.LoadFromFile(PathOf("respondentlist_current.xml"));

            var error = Assert.Throws<AppException>(() => list.LoadFromFile(PathOf("respondentlist_invalid.xml")));

            Assert.Equal(global::Analysis.ResourceStrings.Respondent_List_Error_Duplicate_DeviceID, error.Detail);
        }

        [Fact]
        public void SavedSessionLoadsAgainAsTheCurrentVersion()
        {
            var session = new ContextWrapper<ORSession>(new SessionValidator());
            session.LoadFromFile(PathOf("session_current.xml"));
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                session.SaveToFile(saved);

                var reloaded = new ContextWrapper<ORSession>(new SessionValidator());
                XmlDocumentMenu.Upgrade(reloaded, SessionChain(), saved, Context);

                Assert.Equal(ArrayHelper.Serialize(session.Document), ArrayHelper.Serialize(reloaded.Document));
            }
            finally
            {
                File.Delete(saved);
            }
        }
    }
}
