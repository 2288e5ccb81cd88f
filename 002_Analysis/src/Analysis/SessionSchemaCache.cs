/*
 * Builds a static catalog of XML schema versions from XSD text held as resources, and keeps
 * ordered, per-session question results with average scores. The static constructor of
 * SessionSchemaCache first parses every XSD through ReadSchema. It then groups the parsed schemas
 * into XmlSchemaSets and wraps each set in a SchemaVersion with a version number and a binding
 * type. All of this runs in the type initializer, so one unreadable XSD makes the whole class
 * unusable. QuestionSequence accepts a QuestionResult only when its slide GUID matches the
 * sequence's session id and its question ID is higher than the last one added. QuestionResult
 * checks that each answer belongs to its question and recomputes the average and the score
 * distribution after each batch.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SelnoNia.Application_Core.XML.Binding;
using System.IO;

namespace Analysis
{
    /// <summary>
    /// Every field is assigned exactly once, in the static constructor. Each "Latest" field refers
    /// to the same instance as its "Current" or single counterpart, so reference equality holds
    /// between them.
    /// </summary>
    public class SessionSchemaCache
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SessionSchemaCache));
        public static readonly SchemaVersion SessionV1;
        public static readonly SchemaVersion SessionV2;
        public static readonly SchemaVersion SessionV3;
        public static readonly SchemaVersion SessionCurrent;
        public static readonly SchemaVersion SessionLatest;
        public static readonly SchemaVersion RespondentListV1;
        public static readonly SchemaVersion RespondentListV2;
        public static readonly SchemaVersion RespondentListCurrent;
        public static readonly SchemaVersion RespondentListLatest;
        public static readonly SchemaVersion QuestionListV1;
        public static readonly SchemaVersion QuestionListCurrent;
        public static readonly SchemaVersion QuestionListLatest;
        public static readonly SchemaVersion ResultsSchema;
        public static readonly SchemaVersion ResultsSchemaLatest;
        public static readonly SchemaVersion ConnectUserListSchema;
        public static readonly SchemaVersion ConnectUserListLatest;
        public static readonly SchemaVersion RankingDataSchema;
        public static readonly SchemaVersion RankingDataLatest;
        public static readonly SchemaVersion OAuthClientListSchema;
        public static readonly SchemaVersion OAuthClientListLatest;

        /// <summary>
        /// The order is fixed: all schemas are parsed, then grouped into sets, then wrapped in
        /// SchemaVersion objects. Any exception here surfaces as a TypeInitializationException, on
        /// first use and on every later use in the same AppDomain.
        /// </summary>
        static SessionSchemaCache()
        {
            log.Debug(ResourceStrings2.GetString(73373));

            // ReadSchema throws on empty or invalid text, so each of these calls can abort the
            // whole initializer.
            XmlSchema ORSessionSchema_v1 = ReadSchema(ResourceStrings.xsd_orsession_v1);
            XmlSchema ORSessionSchema_v2 = ReadSchema(ResourceStrings.xsd_orsession_v2);
            XmlSchema ORSessionSchema_v3 = ReadSchema(ResourceStrings.xsd_orsession_v3);
            XmlSchema ORSessionSchema_current = ReadSchema(ResourceStrings.xsd_orsession_current);

            XmlSchema ORRespondentList_v1 = ReadSchema(ResourceStrings.xsd_orrespondentlist_v1);
            XmlSchema ORRespondentListSchema_v2 = ReadSchema(ResourceStrings.xsd_orrespondentList_v2);
            XmlSchema ORRespondentList_current = ReadSchema(ResourceStrings.xsd_orrespondentlist_current);

            XmlSchema ORQuestionListSchema_v1 = ReadSchema(ResourceStrings.xsd_orquestionList_v1);
            XmlSchema ORQuestion_current = ReadSchema(ResourceStrings.xsd_orquestionlist_current);

            XmlSchema ORResults = ReadSchema(ResourceStrings.xsd_orresults_current);
            XmlSchema ConnectUserList = ReadSchema(ResourceStrings.xsd_connectuserlist_current);
            XmlSchema RankingResult = ReadSchema(ResourceStrings.xsd_orrankingdata_current);
            XmlSchema OAuthClientList = ReadSchema(ResourceStrings.xsd_oauthclientlist_current);


            //Schema set for ORSession
            XmlSchemaSet SchemaSet_ORSession_v1 = new XmlSchemaSet();
            // Each session set holds a respondent-list schema next to the session schema. A
            // session document validated against the set can therefore use both schemas.
            SchemaSet_ORSession_v1.Add(ORSessionSchema_v1);
            SchemaSet_ORSession_v1.Add(ORRespondentList_v1);

            XmlSchemaSet SchemaSet_ORSession_v2 = new XmlSchemaSet();
            SchemaSet_ORSession_v2.Add(ORSessionSchema_v2);
            SchemaSet_ORSession_v2.Add(ORRespondentListSchema_v2);

            XmlSchemaSet SchemaSet_ORSession_v3 = new XmlSchemaSet();
            SchemaSet_ORSession_v3.Add(ORSessionSchema_v3);
            // The v3 session set reuses the same v2 respondent-list schema object as the v2
            // session set and the standalone v2 respondent set, so it is parsed only once.
            SchemaSet_ORSession_v3.Add(ORRespondentListSchema_v2);

            XmlSchemaSet SchemaSet_ORSession_current = new XmlSchemaSet();
            SchemaSet_ORSession_current.Add(ORSessionSchema_current);
            SchemaSet_ORSession_current.Add(ORRespondentList_current);

            //Schema set for ORRespondentList
            XmlSchemaSet SchemaSet_ORRespondent = new XmlSchemaSet();
            // The standalone respondent-list sets reuse the schema objects already placed in the
            // session sets; no XSD is read twice.
            SchemaSet_ORRespondent.Add(ORRespondentList_v1);
                
            XmlSchemaSet SchemaSet_ORRespondent_v2 = new XmlSchemaSet();
            SchemaSet_ORRespondent_v2.Add(ORRespondentListSchema_v2);
            
            XmlSchemaSet SchemaSet_ORRespondent_current = new XmlSchemaSet();
            SchemaSet_ORRespondent_current.Add(ORRespondentList_current);

            //Schema set for ORQuestionList
            XmlSchemaSet SchemaSet_ORQuestionList_v1 = new XmlSchemaSet();
            SchemaSet_ORQuestionList_v1.Add(ORQuestionListSchema_v1);
            
            XmlSchemaSet SchemaSet_ORQuestion_current = new XmlSchemaSet();
            SchemaSet_ORQuestion_current.Add(ORQuestion_current);


            //Schema set for ORResults
            XmlSchemaSet SchemaSet_ORResults = new XmlSchemaSet();
            SchemaSet_ORResults.Add(ORResults);

            //Schema set for ConnectUserList
            XmlSchemaSet SchemaSet_ConnectUserList = new XmlSchemaSet();
            SchemaSet_ConnectUserList.Add(ConnectUserList);

            //Schema set for RankingResult
            XmlSchemaSet SchemaSet_RankingResult = new XmlSchemaSet();
            SchemaSet_RankingResult.Add(RankingResult);

            //Schema set for OAuthClientList
            XmlSchemaSet SchemaSet_OAuthClientList = new XmlSchemaSet();
            SchemaSet_OAuthClientList.Add(OAuthClientList);

            log.Debug(ResourceStrings2.GetString(73412));

            // Version numbers count within each family: sessions run 1 to 4, respondent lists 1 to
            // 3, question lists 1 to 2, and the other families have only version 1.
            SessionV1 = new SchemaVersion(
                1,
                typeof(SelnoNia.Application_Core.XML.Binding.R1.ORSession), 
                SchemaSet_ORSession_v1,
                false
                );

            SessionV2 = new SchemaVersion(
                2,
                typeof(SelnoNia.Application_Core.XML.Binding.R2.ORSession),
                SchemaSet_ORSession_v2,
                false
                );

            SessionV3 = new SchemaVersion(
                3,
                typeof(SelnoNia.Application_Core.XML.Binding.R3.ORSession),
                SchemaSet_ORSession_v3,
                false
                );

            // The current session binds to the ORSession type from the imported Binding namespace,
            // while versions 1 to 3 bind the types in the R1, R2 and R3 namespaces.
            SessionCurrent = new SchemaVersion(
                4,
                typeof(ORSession),
                SchemaSet_ORSession_current,
                true
                );
            SessionLatest = SessionCurrent;

            RespondentListV1 = new SchemaVersion(
                1,
                typeof(SelnoNia.Application_Core.XML.Binding.R1.RespondentListType),
                SchemaSet_ORRespondent,
                false
                );
            RespondentListV2 = new SchemaVersion(
                2,
                typeof(SelnoNia.Application_Core.XML.Binding.R2.RespondentListType),
                SchemaSet_ORRespondent_v2,
                false
                );
            RespondentListCurrent = new SchemaVersion(
                3,
                typeof(RespondentListType),
                SchemaSet_ORRespondent_current,
                true
                );
            RespondentListLatest = RespondentListCurrent;

            QuestionListV1 = new SchemaVersion(
                1,
                typeof(SelnoNia.Application_Core.XML.Binding.R2.ORQuestionList),
                SchemaSet_ORQuestionList_v1,
                false
                );
            QuestionListCurrent = new SchemaVersion(
                2,
                typeof(ORQuestionList),
                SchemaSet_ORQuestion_current,
                false
                );
            QuestionListLatest = QuestionListCurrent;

            ResultsSchema = new SchemaVersion(
                1,
                typeof(ResultsType),
                SchemaSet_ORResults,
                false
                );
            ResultsSchemaLatest = ResultsSchema;

            ConnectUserListSchema = new SchemaVersion(
                1,
                typeof(SelnoNia.Application_Core.XML.Binding.ConnectUserList),
                SchemaSet_ConnectUserList,
                true
                );
            ConnectUserListLatest = ConnectUserListSchema;

            RankingDataSchema = new SchemaVersion(
                1,
                typeof(RankingDataType),
                SchemaSet_RankingResult,
                true
                );
            RankingDataLatest = RankingDataSchema;

            OAuthClientListSchema = new SchemaVersion(
                1,
                typeof(OAuthClientListType),
                SchemaSet_OAuthClientList,
                true
                );
            OAuthClientListLatest = OAuthClientListSchema;
        }

        /// <summary>
        /// Turns XSD text into an XmlSchema, or throws. Null or empty text gives an
        /// ArgumentException, and recorded validation errors give a plain Exception with the
        /// collector's message appended.
        /// </summary>
        private static XmlSchema ReadSchema(string xsd) 
        {
            if (string.IsNullOrEmpty(xsd))
            {
                throw new ArgumentException(
                    ResourceStrings2.GetString(73205)
                    );
            }

            // A new collector is made for each call, so errors seen in one XSD cannot make the
            // next one fail.
            SchemaValidationCollector collector = new SchemaValidationCollector();
            using (XmlReader xmlReader =
                XmlReader.Create(
                    new StringReader(xsd)
                    )
                )
            {
                // With a handler passed, schema validation problems go to the collector instead of
                // being thrown, which is why HasError is checked afterwards. XML that is not well
                // formed still throws from Read itself.
                XmlSchema xmlSchema = XmlSchema.Read(xmlReader, collector.OnValidation);
                if (collector.HasError)
                {
                    throw new Exception 
                    (
                        ResourceStrings2.GetString(73284) + collector.ErrorMessage
                    );
                }
                return xmlSchema;
            }
        }
    }

    /// <summary>
    /// Holds the results for one session, kept in strictly ascending question-ID order.
    /// </summary>
    public class QuestionSequence
    {
        private System.Guid sessionId;
        private List<QuestionResult> questions = new List<QuestionResult>();

        public QuestionSequence(System.Guid s)
        {
            // Guid.Empty is rejected, so every sequence has a real id to compare slide GUIDs
            // against.
            if (System.Guid.Empty.Equals(s))
            {
                throw new ArgumentException(ResourceStrings2.GetString(74094));
            }
            sessionId = s;
        }

        /// <summary>
        /// The checks run in order: null result, missing SlideGUID, GUID mismatch, then ID order.
        /// For example, after IDs 3 and 5 are added, adding 4 or 5 throws and adding 6 succeeds.
        /// </summary>
        public void AddQuestion(QuestionResult q)
        {
            if (q == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(16213));
            }

            //SlideGUIDを取得
            string g = q.Question.SlideGUID;
            if (string.IsNullOrEmpty(g))
            {
                throw new ArgumentException( ResourceStrings2.GetString(73461) );
            }

            // Guid.Parse throws FormatException when the text is not a GUID. A malformed SlideGUID
            // therefore fails with that exception, not with ArgumentException.
            System.Guid h = System.Guid.Parse(g);

            if (!sessionId.Equals(h))
            {
                throw new ArgumentException(ResourceStrings2.GetString(73649) + h.ToString() + ResourceStrings2.GetString(73766) + sessionId.ToString());
            }

            // Only the last element is compared. Each add requires a strictly greater ID, so the
            // whole list stays ascending and duplicate IDs are rejected.
            QuestionResult last = this.questions.LastOrDefault();

            if (last != null)
            {
                if (q.Question.ID <= last.Question.ID)
                {
                    throw new ArgumentException(
                        ResourceStrings2.GetString(73867) + q.Question.ID + ResourceStrings2.GetString(73952) + last.Question.ID);
                }
            }

            questions.Add(q);
        }

        public System.Guid SessionId
        {
            get
            {
                return sessionId;
            }
        }

        /// <summary>
        /// Returns a copy, so a caller cannot insert items that skip AddQuestion's checks. The
        /// QuestionResult objects inside are still shared.
        /// </summary>
        public List<QuestionResult> Questions
        {
            get
            {
                return new List<QuestionResult>(questions);
            }
        }
    }

    /// <summary>
    /// Collects the answers to one question within one session and keeps the average score and
    /// score distribution up to date.
    /// </summary>
    public class QuestionResult
    {
        private QuestionType question;

        private ORSession session;

        private Interval score;

        private double averageScore;

        private CountDistribution slideScoreData;

        /// <summary>
        /// Only grows: answers are appended by the constructor and by SetResponses and are never
        /// removed.
        /// </summary>
        private List<QuestionAnswer> responses = new List<QuestionAnswer>();

        //ここはORSession
        public QuestionResult(QuestionType q, List<QuestionAnswer> answers, ORSession ors)
        {
            // All three arguments are required. The first batch of answers goes in without the
            // HasNoResponse check, and Recalculate runs at the end of that batch.
            if (q == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(31414));
            }
            if (answers == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(74161));
            }
            if (ors == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(40668));
            }

            this.question = q;
            this.session = ors;

            // The score range is computed only once, from the question alone; later calls to
            // SetResponses do not change it.
            this.score = ResponseScoring.GetScoreRange(this.question);

            AddResponses(answers, false);
        }

        public QuestionType Question
        {
            get
            {
                return this.question;
            }
        }

        public bool IsAnonymous
        {
            get
            {
                return this.question.Anonymous;
            }
        }

        public Interval Score
        {
            get
            {
                return this.score;
            }
        }

        public double AverageScore
        {
            get
            {
                return this.averageScore;
            }
        }

        public int ResponseCount
        {
            get
            {
                return this.responses.Count;
            }
        }

        public List<QuestionAnswer> Responses
        {
            get
            {
                return new List<QuestionAnswer>(this.responses);
            }
        }

        public CountDistribution SlideScoreData
        {
            get
            {
                return this.slideScoreData;
            }
        }


        /// <summary>
        /// Appends answers rather than replacing them, and each new answer must have HasNoResponse
        /// set. For example, 10 answers from construction plus 2 from this call give ResponseCount
        /// 12, and the average is taken over all 12.
        /// </summary>
        public void SetResponses(List<QuestionAnswer> answers)
        {
            if (answers == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(74161));
            }

            AddResponses(answers, true);
        }

        /// <summary>
        /// Each answer is checked and added in turn. If the third answer fails, the first two stay
        /// in the list, and Recalculate is skipped for that call.
        /// </summary>
        private void AddResponses(List<QuestionAnswer> answers, bool checkAnswered)
        {

            foreach (QuestionAnswer answer in answers) //回答(1人分)
            {
                QuestionType q = answer.Question;

                // Answers are matched to the question by ID only; the rest of the answer's
                // QuestionType is not compared.
                if (q.ID != this.question.ID)
                {
                    throw new ArgumentException(ResourceStrings2.GetString(74210) + q.ID + ResourceStrings2.GetString(74376) + this.question.ID);
                }

                if (checkAnswered && !answer.HasNoResponse)
                {
                    //すでに回答があった（脱法行為）
                    throw new ArgumentException(ResourceStrings2.GetString(74477));
                }

                this.responses.Add(answer);
            }

            Recalculate();

        }

        /// <summary>
        /// Rebuilds the derived values from the full response list, not just the latest batch. The
        /// average is the sum of FinalScore divided by the count, for example scores 2, 4 and 9
        /// give 15 / 3 = 5.0, and it is 0 when there are no responses.
        /// </summary>
        private void Recalculate()
        {

            int g = this.responses.Count; //今の回答者数
            double j = 0.0;


            bool t = ResponseScoring.IsSupportedQuestion(this.question);
            bool s = ResponseScoring.IsFreeTextQuestion(this.question);

            foreach (QuestionAnswer answer in this.responses)
            {
                j += answer.FinalScore;
            }

            // Supported questions get a new distribution. Free-text questions keep the previous
            // one, which is null at first. Any other type throws before averageScore is updated,
            // so a constructor given such a question throws too.
            if (t)
            {
                bool a2 = true;
                // The distribution comes from the question and the whole session passed in, not
                // from this object's response list.
                this.slideScoreData = ResponseScoring.DoScoreRunningVariableStuff(this.question, a2, this.session);
            }
            else if (!s)
            {
                throw new Exception(ResourceStrings2.GetString(74909) + this.question.SlideType);
            }

            this.averageScore = 0.0;
            if (g > 0)
            {
                this.averageScore = (double)(j / g);
            }


        }
    }
}
