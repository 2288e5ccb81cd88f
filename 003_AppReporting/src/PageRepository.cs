/*
 * Stand-in for the client of the cloud session store that the upload dialog
 * (SessionUploadPresenter) signs in to and stores sessions in. Nothing in the program describes
 * that service (no contract, message or address; the Response Live contract has no upload), so
 * it cannot be reached: every sign-in answers Batch, the state the dialog reports as a connection
 * failure, and nothing is stored. The user name and password of the last sign-in are kept for the
 * program's run when the dialog keeps them (Save) and dropped when it does not (Close).
 */
using System;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    public class PageRepository : ISessionHandler
    {
        private string userName = string.Empty, password = string.Empty;
        private string savedUserName = string.Empty, savedPassword = string.Empty;

        public SyncMode OpenSession(string userName, string password, bool encrypted)
        {
            this.userName = userName;
            this.password = password;
            return SyncMode.Batch;
        }

        public bool IsValid(string sessionName)
        {
            throw new InvalidOperationException("Not signed in to the session store.");
        }

        public void Bind(ORSession session, string sessionName)
        {
            throw new InvalidOperationException("Not signed in to the session store.");
        }

        public void Save()
        {
            savedUserName = userName;
            savedPassword = password;
        }

        public void Close()
        {
            userName = string.Empty;
            password = string.Empty;
        }

        public string GetDescription()
        {
            return savedUserName;
        }

        public string GetTitle()
        {
            return savedPassword;
        }
    }
}
