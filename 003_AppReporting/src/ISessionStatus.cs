namespace App.Reporting
{
    public interface ISessionStatus
    {
        bool IsOnline();
        bool IsReady();
        bool IsSynced();
        bool TryUpdateSession(string sessionKey, SelnoNia.Application_Core.XML.Binding.ORSession session, string sessionPath);
    }
}
