namespace App.Reporting
{
        public interface INotifiable : IConnectionSettings
        {
            event System.EventHandler Changed;
            string Description { get; set; }
        }
}
