using System;
using System.Xml.Serialization;

namespace App.Reporting
{
    /// <summary>
    /// Data for an individual response entry
    /// </summary>
    public class SurveyResponse
    {

        private string text;
        private string bullet;
        private string intVal;
        private string strVal;
        private int vote;
        private bool isAbstentionResponse;
        private bool isFreeTextResponse;
        private double totalScore;
        private double minScore;
        private double maxScore;
        private double responseTime;
        private bool anonymous;
        private string deviceId;

        /// <summary>
        /// Constructor for custom response (no vote), E.g. Free Text, Clickers
        /// </summary>
        /// <param name="responseText">Text of response</param>
        /// <param name="responseBullet">Bullet for the response</param>
        /// <param name="responseIntVal">Integer value for the response, used to identify a response (E.g. maps to an answer/bullet)</param>
        /// <param name="responseStrVal">String value identify the response</param>
        /// <param name="abstention">Is this an abstention response?</param>
        /// <param name="freeText">Is this a free-text response?</param>
        /// <param name="total">Total magnitude value of the responses</param>
        /// <param name="min">Minimum magnitude score received for this question</param>
        /// <param name="max">Maximum magnitude score received for this question</param>
        /// <param name="time">Total response time for the responses in the poll, in Milliseconds</param>
        /// <param name="isAnonymous">Is the vote anonymous? E.g. From a private clicker</param>
        /// <param name="device">An ID which identifies the vote (generally the clicker ID)</param>
        public SurveyResponse(string responseText, string responseBullet, string responseIntVal, string responseStrVal, bool abstention, bool freeText, double total, double min, double max, double time, bool isAnonymous, string device)
        {
            // Assign local variables
            Text = responseText;
            Bullet = responseBullet;
            IntVal = responseIntVal;
            StrVal = responseStrVal;
            // An abstention, or a response with null or empty text, always counts as zero votes.
            // Any other response counts as exactly one vote.
            if (string.IsNullOrEmpty(responseText) || abstention)
            {
                // An abstention keeps its text but adds nothing to the vote count.
                this.Vote = 0;
            }
            else
            {
                // Create a new vote for a given answer text, used for free text
                this.Vote = 1;
            }

            // Set numeric values
            TotalScore = total;
            MinScore = min;
            MaxScore = max;
            // The time is stored in milliseconds as a double and is not validated, so zero or
            // negative values pass through.
            ResponseTime = time;
            Anonymous = isAnonymous;
            DeviceID = device;
            // The abstention and free-text flags are stored independently, so both may be true at
            // once.
            IsAbstentionResponse = abstention;
            IsFreeTextResponse = freeText;
        }

        /// <summary>
        /// Every setter is private, so a response is fixed once the constructor has run.
        /// </summary>
        public string Text { get { return text; } private set { text = value; } }
        public string Bullet { get { return bullet; } private set { bullet = value; } }
        /// <summary>
        /// The identifying value is kept as a string even though it is described as an integer, and
        /// it is never parsed here.
        /// </summary>
        public string IntVal { get { return intVal; } private set { intVal = value; } }
        public string StrVal { get { return strVal; } private set { strVal = value; } }
        public int Vote { get { return vote; } private set { vote = value; } }
        public bool IsAbstentionResponse { get { return isAbstentionResponse; } private set { isAbstentionResponse = value; } }
        public bool IsFreeTextResponse { get { return isFreeTextResponse; } private set { isFreeTextResponse = value; } }
        public double TotalScore { get { return totalScore; } private set { totalScore = value; } }
        public double MinScore { get { return minScore; } private set { minScore = value; } }
        public double MaxScore { get { return maxScore; } private set { maxScore = value; } }
        public double ResponseTime { get { return responseTime; } private set { responseTime = value; } }
        public bool Anonymous { get { return anonymous; } private set { anonymous = value; } }
        public string DeviceID { get { return deviceId; } private set { deviceId = value; } }
    }
}
