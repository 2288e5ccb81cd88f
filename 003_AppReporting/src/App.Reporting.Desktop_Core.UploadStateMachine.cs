/*
 * Holds an upload state code and, in one case, a ComStateStore. The int constructor accepts
 * Finished, NotStarted, Running or Suspended and leaves the store null. The store constructor
 * requires a non-null store and sets Initialized, so Initialized always comes with a store.
 */
using System;

namespace App.Reporting
{
    public class UploadStateMachine
    {
        public const int Finished = -2;
        public const int NotStarted = -1;
        public const int Initialized = 0;
        public const int Running = 1;
        public const int Suspended = 2;

        private ComStateStore store;
        private int state;

        public UploadStateMachine(int state)
        {
            // Any other value, Initialized (0) included, throws ArgumentException with the value
            // appended to the message.
            if (state != Finished && state != NotStarted)
            {
                switch (state)
                {
                    case Suspended:
                        break;
                    case Running:
                        break;
                    default:
                        throw new ArgumentException(StringResources.ReadString(37135) + state);
                }
            }

            this.state = state;
            store = null;
        }

        public UploadStateMachine(ComStateStore store)
        {
            if (store == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(47529));
            }

            state = Initialized;

            this.store = store;
        }

        public int State
        {
            get
            {
                return state;
            }
        }

        public ComStateStore Builder
        {
            get
            {
                return store;
            }
        }
    }
}
