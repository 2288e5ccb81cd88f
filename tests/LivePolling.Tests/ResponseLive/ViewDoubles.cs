using System;
using App.Reporting;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;

namespace LivePolling.Tests.ResponseLive
{
    /// <summary>
    /// Test terms page: remembers that it was opened and closed, and lets the test tick its box
    /// and press its buttons as a user would.
    /// </summary>
    internal class TermsPage : IDeviceSettings, IPageNavigator
    {
        public readonly Control Accept = new Control(), Close = new Control(), Agree = new Control();
        public bool IsOpen;

        public void Open() { IsOpen = true; }
        public void SetName(string termsAddress) { }
        public IClickable Brightness { get { return Accept; } }
        public ICheckable Panel { get { return Agree; } }
        public IClickable Volume { get { return Close; } }
        public IPageNavigator View { get { return this; } }
        public void BackToLastPage() { IsOpen = false; }

        internal class Control : IClickable, ICheckable
        {
            private bool isChecked;
            public bool IsEnabled { get; set; }
            public event EventHandler Click;
            public event EventHandler CheckedChanged;

            public bool Checked
            {
                get { return isChecked; }
                set { isChecked = value; if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty); }
            }

            public void Press()
            {
                if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The question the live poll shows, as the presentation hands it to Response Live.
    /// </summary>
    internal class ShownQuestion : IAnswerSubmitter
    {
        public void Submit(string id, string[] choices, AnswerBulletStyleDTO bulletStyle, bool allowMultiple, int maxLength, bool isRequired)
        {
            AnswerText = id;
            Choices = choices;
            BulletStyle = bulletStyle;
            AllowMultiple = allowMultiple;
            MaxLength = maxLength;
            IsRequired = isRequired;
        }

        public void Remove(string id) { Choices = null; }
        public bool IsValid { get { return Choices != null; } }
        public string AnswerText { get; private set; }
        public string[] Choices { get; private set; }
        public AnswerBulletStyleDTO? BulletStyle { get; private set; }
        public bool AllowMultiple { get; private set; }
        public int MaxLength { get; private set; }
        public bool IsRequired { get; private set; }
    }
}
