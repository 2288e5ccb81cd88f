namespace App.Reporting
{
        public interface INotifiable : IConnectionSettings
        {
            event System.EventHandler Changed;
            string Description { get; set; }
            /// <summary>
            /// The item is pressed; callers name it Click or Clicked.
            /// </summary>
            event System.EventHandler Click;
            event System.EventHandler Clicked;
        }
}
