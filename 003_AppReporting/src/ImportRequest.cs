/*
 * Event data carrying a loaded ORSession. The constructor rejects null, so handlers always get a
 * non-null Session.
 */
using System;
using SelnoNia.Application_Core.XML.Binding;


namespace App.Reporting
{
    #region public class

    public class ImportRequest : EventArgs
    {
        private ORSession _xmlSession;

        public ImportRequest(ORSession xmlSession)
        {
            if (xmlSession == null) throw new ArgumentNullException("sessionXML");

            _xmlSession = xmlSession;
        }

        public ORSession Session
        {
            get { return _xmlSession; }
        }
    }

    #endregion
}
