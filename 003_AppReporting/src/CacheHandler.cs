using System;
using CommLink;

namespace App.Reporting
{
    /// <summary>
    /// The poll settings a keypad asks for (a type 174 request), from the running poll's question:
    /// for a choice question the number of answers, how many one device gives and whether an answer
    /// may repeat (ChoiceQuestion), for a text question the longest text code (TextAnswer); none
    /// while no poll runs.
    /// </summary>
    public class CacheHandler
    {
        private readonly ISyncVisitor syncVisitor;

        public CacheHandler(ISyncVisitor syncVisitor)
        {
            this.syncVisitor = syncVisitor;
        }

        public ResponseBase GetPollInfo(string deviceId, int txAttempt, long timeOfReception)
        {
            if (syncVisitor.IsClosed)
                return null;
            SessionConfig settings = syncVisitor.Settings;
            if (settings.IsFreetextOnly)
                return new TextAnswer(ResultCode.Code15);
            byte answers = (byte)Math.Min(Math.Max(settings.AnswerCount, 0), 15);
            byte perDevice = settings.LiveFrequency < 1 ? answers : (byte)Math.Min(settings.LiveFrequency, 15);
            return new ChoiceQuestion(PowerState.Off, settings.DuplicatesAllowed, answers, perDevice);
        }

        /// <summary>
        /// The answer settings of an accepted single value: the highest answer (1 to 10). The
        /// question's options hold no answer format, so the keypads get the first one (Off).
        /// </summary>
        internal static ScaleAnswer AnswerSettings(SessionConfig settings)
        {
            return new ScaleAnswer(PowerState.Off, Math.Min(Math.Max(settings.AnswerCount, 1), 10));
        }
    }
}
