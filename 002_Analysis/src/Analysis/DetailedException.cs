/*
 * Exception that carries a DisplayMode, fixed at construction and read back through Detail
 * alongside the message.
 */
using System;

namespace Analysis {
    public class DetailedException : Exception {
        /// <summary>
        /// Assigned only in the constructor; nothing in the class changes it afterward.
        /// </summary>
        private DisplayMode detail;

        public DetailedException(string message, DisplayMode detail): base(message) {
            this.detail = detail;
        }

        public DisplayMode Detail {
            get { return detail; }
        }
    }
}
