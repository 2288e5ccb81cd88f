/*
 * Wraps a question definition with the library session instance ID and document instance ID it
 * belongs to, and also offers a not-set instance through Empty. The public constructor rejects IDs
 * below 1 and a null definition, so every set slot carries valid values. The not-set slot keeps
 * default field values (both IDs 0, definition null), so callers check IsEmpty before using
 * QuestionDef.
 */
using System;

using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    /// <summary>
    /// Holds a question definition together with its library session instance ID and document instance ID.
    /// </summary>
    public class QuestionSlot
    {
        #region Members

        private int myLibSessionInstanceId;

        private int myDocInstanceId;

        private QuestionDefType myQuestionDefType;

        /// <summary>
        /// True only on instances made by Empty; the public constructor always clears it.
        /// </summary>
        private bool isNotSet;

        #endregion

        #region Constructors

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="libSessionInstanceId">The library session instance ID.</param>
        /// <param name="qDefType">The question definition.</param>
        /// <param name="docInstanceId">The document instance ID.</param>
        public QuestionSlot(int libSessionInstanceId, QuestionDefType qDefType, int docInstanceId)
        {
            // IDs start at 1; a zero or negative value throws before any field is assigned, so a
            // half-built slot never exists.
            if (libSessionInstanceId < 1)
            {
                throw new ArgumentException(@"libSessionInstanceId is " + libSessionInstanceId + @" in DocServerManagerUtils.");
            }

            if (qDefType == null)
            {
                throw new ArgumentNullException(@"qDefType");
            }

            if (docInstanceId < 1)
            {
                throw new ArgumentException(@"docInstanceId is " + docInstanceId + @" in DocServerManagerUtils.");
            }

            myLibSessionInstanceId = libSessionInstanceId;
            myQuestionDefType = qDefType;
            myDocInstanceId = docInstanceId;

            isNotSet = false;
        }

        /// <summary>
        /// Required for Empty.  Forces people to use the public get-er.
        /// </summary>
        /// <param name="isNotSet"></param>
        private QuestionSlot(bool isNotSet)
        {
            // The other fields keep their defaults here: both IDs are 0 and the definition is
            // null.
            this.isNotSet = isNotSet;
        }

        /// <summary>
        /// Return the not-set instance of the QuestionSlot class.
        /// </summary>
        /// <returns></returns>
        public static QuestionSlot Empty()
        {
            // Each call builds a new instance, so two empty slots are different references; test
            // IsEmpty rather than comparing them.
            QuestionSlot ret = new QuestionSlot(true);
            return ret;
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            string ret;
            
            //
            // if it's the not-set object, return Empty.
            //
            if (isNotSet == false)
            {
                string txt = myQuestionDefType.Text;
                ret = @"DocServerManagerUtils_360 for myLibSessionInstanceId: " + myLibSessionInstanceId + ", myDocInstanceId: " + myDocInstanceId +  @", myQuestionDefType"
                        + @".Text: " + txt;
            }
            else
            {
                ret = CommandKind.Empty;
            }

            return ret;
        }

        #endregion

        #region Properties

        public bool IsEmpty
        {
            get
            {
                // Returns the not-set flag, so true means the slot came from Empty.
                return isNotSet;
            }
        }

        public QuestionDefType QuestionDef
        {
            get
            {
                return myQuestionDefType;
            }
        }

        #endregion
    }
}
