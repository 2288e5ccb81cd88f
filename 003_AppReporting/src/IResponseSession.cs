namespace App.Reporting
{
    public interface IResponseSession
    {
        /// <summary>
        /// Start and Start2 are separate entry points.
        /// </summary>
        void Start2();
        void Stop();
        /// <summary>
        /// Respond takes four unnamed boolean options, so their positions decide their meaning.
        /// </summary>
        SyncState Respond(string name, string title, string description, SelnoNia.Desktop_Core.Module.ResponseLive.ResponseOptions options, bool option1, bool option2, bool option3, bool option4);
        bool IsActive { get; }
        string ReadStatus();
        string ReadDetails();
        void Start();
        bool IsLive { get; }
        string Token {get;}
        int RetryCount {get;}
        int BufferSize {get;}
        SessionManager Options {get;}
        string Locale {get;}
        bool IsEnabled {get;}
        void Flush();
    }
}
