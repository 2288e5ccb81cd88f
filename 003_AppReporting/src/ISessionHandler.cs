namespace App.Reporting
{
    /// <summary>
    /// The client of the cloud session store, as the upload dialog uses it: sign in
    /// (OpenSession: Off when signed in, Batch when the store cannot be reached, Live for an
    /// incompatible version, Single for a wrong user name or password), whether a session of a
    /// name is stored (IsValid), store a session under a name (Bind), keep (Save) or forget (Close)
    /// the user name and password, which GetDescription and GetTitle read back.
    /// </summary>
    public interface ISessionHandler
    {
        SyncMode OpenSession(string userName, string password, bool encrypted);
        bool IsValid(string sessionName);
        void Bind(SelnoNia.Application_Core.XML.Binding.ORSession session, string sessionName);
        void Save();
        void Close();
        string GetDescription();
        string GetTitle();
    }
}
