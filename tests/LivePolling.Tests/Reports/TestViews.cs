using System;
using System.Collections.Generic;
using System.ComponentModel;
using App.Reporting;

namespace LivePolling.Tests.Reports
{
    /// <summary>
    /// A window, option or button of the report views as their interfaces see it. Press clicks it;
    /// a dialog runs Shown (what the user does in it) when it is shown.
    /// </summary>
    internal class TestItem : IEditableItem, IActionItem, INotifiable
    {
        public Action Shown;

        public event CancelEventHandler Closing;
        public event EventHandler Clicked;
        public event EventHandler Click;
        public event EventHandler Changed;
        public event EventHandler Activated;
        public event EventHandler CheckedChanged;
        public event EventHandler Focused;
        public event EventHandler Blurred;
        public event EventHandler<ResponseChangedEventArgs> ValueChanged;

        public void Press()
        {
            if (Activated != null) Activated(this, EventArgs.Empty);
            if (Click != null) Click(this, EventArgs.Empty);
        }

        public void ShowDialog() { if (Shown != null) Shown(); }
        public void Show() { AutoConnect = true; }
        public void Hide() { AutoConnect = false; }
        public void Show(DeviceRequest request) { Show(); }
        public void Hide(DeviceRequest request) { Hide(); }
        public void Close() { Hide(); }
        public void Enable() { IsEnabled = true; }
        public void Disable() { IsEnabled = false; }
        public void Refresh() { }
        public void ShowInstructions() { Show(); }
        public void ShowCreateParticipant() { Show(); }
        public void Reset() { Show(); }
        public bool IsEnabled3 { get; set; }
        public bool IsEnabled2 { get; set; }
        public bool Checked { get; set; }
        public string Description { get; set; }
        public bool IsEnabled { get; set; }
        public bool CanConnect() { return IsEnabled; }
        public bool AutoConnect { get; set; }
        public string Address { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public bool IsFocusable { get { return true; } }
        public DeviceRequest Parent { get { return new DeviceRequest(); } }
    }

    /// <summary>
    /// The report window: an option per report type, the formats, Generate and Close.
    /// </summary>
    internal class TestReportPanel : IAnswerPanel
    {
        public readonly List<TestItem> Options = new List<TestItem>();
        public readonly TestItem Generate = new TestItem();
        private readonly TestItem header = new TestItem();
        private readonly TestItem close = new TestItem();
        private readonly TestList formats = new TestList();

        public void Clear() { Options.Clear(); }
        public IEditableItem Header { get { return header; } }
        public IActionItem GetAnswerButton(ResponseMessage message) { TestItem option = new TestItem(); Options.Add(option); return option; }
        public INotifiable SubmitButton { get { return Generate; } }
        public INotifiable CloseButton { get { return close; } }
        public IProgressTracker Answers { get { return formats; } }
        public bool IsReadOnly { get { return true; } }
    }

    /// <summary>
    /// The anonymous-answers dialog; Shown is what the user does in it.
    /// </summary>
    internal class TestAnswersDialog : IScoreView
    {
        public readonly TestItem Window = new TestItem();
        public readonly TestItem Export = new TestItem();
        public readonly TestItem Continue = new TestItem();

        public void Refresh() { }
        public IEditableItem Header { get { return Window; } }
        public IActionItem ScoreLabel { get { return Export; } }
        public IActionItem TotalLabel { get; } = new TestItem();
        public INotifiable SubmitButton { get { return Continue; } }
        public INotifiable FooterButton { get; } = new TestItem();
    }

    /// <summary>
    /// The list of formats: the choices and the chosen one.
    /// </summary>
    internal class TestList : IProgressTracker
    {
        private readonly List<object> items = new List<object>();

        public event EventHandler ProgressChanged;
        public object Current { get; set; }
        public void AddItem(object item) { items.Add(item); }
        public int Total { get { return items.Count; } set { } }
        public void SetCurrent(object value) { Current = value; }
        public void SetTotal(int index) { }
        public bool IsComplete { get { return true; } }
        public void SetFlag(int index, bool value) { }
        public bool HasFlag(int index) { return false; }
        public object GetValue(int position) { return items[position]; }
        public List<object> History { get { return items; } }
        public int Attempts { get { return 0; } }
        public void Reset() { items.Clear(); }
        public bool IsEnabled { get; set; }
        public bool CanConnect() { return true; }
        public bool AutoConnect { get; set; }
        public string Address { get; set; }
        public string Path { get; set; }
    }
}
