/*
 * Holds two flags, Attended and Anonymous, that are fixed when the object is constructed.
 */
namespace App.Reporting
{
    public class SessionOptions
    {
        private bool mvar_Attended;

        private bool mvar_Anonymous;

        public SessionOptions(bool Attended, bool Anonymous)
        {
            this.Attended = Attended;

            this.Anonymous = Anonymous;
        }

        /// <summary>
        /// Both setters are private, so changing either flag means creating a new SessionOptions.
        /// </summary>
        public bool Attended
        {
            get
            {
                return mvar_Attended;
            }
            private set
            {
                mvar_Attended = value;
            }
        }

        public bool Anonymous
        {
            get
            {
                return mvar_Anonymous;
            }
            private set
            {
                mvar_Anonymous = value;
            }
        }

    }
}
