/*
 * Declares the shared types of the Analysis namespace: numbered enums, a one-argument callback
 * delegate, a few constants, and interfaces for report writing, data bridging, respondent headers,
 * answer sets and slide processing. None of them carries behavior, so every rule about call order
 * or state lives in the implementers. The enums give each member an explicit number, so reordering
 * members keeps their integers, while renumbering one changes what any cast or stored integer maps
 * to.
 */
namespace Analysis
{
    using System;
    using SelnoNia.Application_Core.XML.Binding;

    /// <summary>
    /// Twelve members numbered 0 to 11 with no gaps, so casting any int from 0 to 11 gives a named
    /// member; casting 12 also succeeds but matches no name.
    /// </summary>
    public enum ItemKind
    {
        Slot0 = 0,
        Slot1 = 1,
        Slot2 = 2,
        Slot3 = 3,
        Slot4 = 4,
        Slot5 = 5,
        Slot6 = 6,
        Slot7 = 7,
        Slot8 = 8,
        Slot9 = 9,
        Slot10 = 10,
        Slot11 = 11,
    }

    /// <summary>
    /// Hidden is 0, so a field left at its default value reads as Hidden.
    /// </summary>
    public enum VisibilityMode
    {
        Hidden = 0,
        Visible = 1
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 is neither Ascending nor Descending.
    /// </summary>
    public enum SortDirection
    {
        Ascending = 1,
        Descending = 2
    }

    public enum ExportFormat
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3
    }

    public enum ResponseStatus
    {
        Status0 = 0,
        Status1 = 1,
        Status2 = 2,
        Status3 = 3,
        Status4 = 4
    }

    /// <summary>
    /// 56 members, Column0 to Column55, numbered contiguously, so enumerating the values yields
    /// them in numeric order.
    /// </summary>
    public enum ReportColumn
    {
        Column0 = 0,
        Column1 = 1,
        Column2 = 2,
        Column3 = 3,
        Column4 = 4,
        Column5 = 5,
        Column6 = 6,
        Column7 = 7,
        Column8 = 8,
        Column9 = 9,
        Column10 = 10,
        Column11 = 11,
        Column12 = 12,
        Column13 = 13,
        Column14 = 14,
        Column15 = 15,
        Column16 = 16,
        Column17 = 17,
        Column18 = 18,
        Column19 = 19,
        Column20 = 20,
        Column21 = 21,
        Column22 = 22,
        Column23 = 23,
        Column24 = 24,
        Column25 = 25,
        Column26 = 26,
        Column27 = 27,
        Column28 = 28,
        Column29 = 29,
        Column30 = 30,
        Column31 = 31,
        Column32 = 32,
        Column33 = 33,
        Column34 = 34,
        Column35 = 35,
        Column36 = 36,
        Column37 = 37,
        Column38 = 38,
        Column39 = 39,
        Column40 = 40,
        Column41 = 41,
        Column42 = 42,
        Column43 = 43,
        Column44 = 44,
        Column45 = 45,
        Column46 = 46,
        Column47 = 47,
        Column48 = 48,
        Column49 = 49,
        Column50 = 50,
        Column51 = 51,
        Column52 = 52,
        Column53 = 53,
        Column54 = 54,
        Column55 = 55
    }

    public enum DisplayMode
    {
        Compact = 0,
        Expanded = 1
    }

    /// <summary>
    /// T has no constraint, so the handler may receive a value type or a null reference.
    /// </summary>
    public delegate void XmlObjectHandler<T>(T xmlObject);

    public enum LoadState
    {
        Inactive = 0,
        Active = 1
    }

    public enum ResultMode
    {
        Mode0 = 0,
        Mode1 = 1,
        Mode2 = 2
    }

    /// <summary>
    /// The only member is 0, so every default-initialized NoneMode equals Unspecified.
    /// </summary>
    public enum NoneMode
    {
        Unspecified = 0
    }

    public enum Level
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4
    }

    /// <summary>
    /// Begin, Write and End take no arguments and return nothing, so an implementer must keep its
    /// own state across the three calls; the interface itself enforces no order.
    /// </summary>
    public interface IReportWriter
    {
        void Begin();

        void Write();

        void End();

        string Title { get; }
    }

    public interface IDataBridge
    {
        /// <summary>
        /// The result is typed object, so callers must cast it to whatever the implementation
        /// returns.
        /// </summary>
        object Execute(object target, string name, TimeZoneContext context, UsageLog log);
        SchemaVersion InputSource { get; }
        SchemaVersion OutputSource { get; }
    }

    /// <summary>
    /// These are const fields, so their values are copied into calling assemblies at compile time;
    /// changing one takes effect only where callers are rebuilt.
    /// </summary>
    public static class ConfigConstants
    {
        public const int SettingTwo = 2;
        public const string ConfigSectionName = "#Config";
        public const int SettingEight = 8;
        public const int SettingNine = 9;
        public const int SettingTen = 10;
    }

    /// <summary>
    /// It declares the same MapRespondent signature as IRespondentMapper without extending it, so
    /// one public method on a class that implements both satisfies both interfaces.
    /// </summary>
    public interface IRespondentWriter
    {
        HeaderBase Create();

        void Apply(HeaderBase header, RespondentHeadersType headers);

        HeaderBase Parse(RespondentHeadersType headers);

        RespondentKey MapRespondent(RespondentType respondent, RespondentHeadersType headers);

        System.Type TargetType { get; }

        string GetName();

        string Format(string value);

        void SetValue(RespondentType respondent, string value);

        void SetLabel(RespondentType respondent, string label);
    }

    public interface IMessageHandler<T>
    {
        void Handle(T message);
    }

    public interface IAnswerSet
    {
        SubscriptionToken Items { get; }

        bool Contains(IAnswerItem item);

        void Add(IAnswerItem item);
    }

    public interface IAnswerItem
    {
        object Value { get; }
    }

    public interface IRespondentMapper
    {
        RespondentKey MapRespondent(RespondentType respondent, RespondentHeadersType headers);
    }

    public interface IAnswerSink
    {
        void Submit(IAnswerItem item, IAnswerSet set);
    }

    /// <summary>
    /// The eight Configure overloads cover every combination of an optional filter, bool flag and
    /// IAnswerSink, each returning a SubscriptionToken; T must be a reference type implementing
    /// IAnswerItem.
    /// </summary>
    public interface ISlideProcessor
    {
        SubscriptionToken Configure<T>(Action<T> action) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, IAnswerSink sink) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, bool flag) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, bool flag, IAnswerSink sink) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, System.Func<T, bool> filter) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, System.Func<T, bool> filter, IAnswerSink sink) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, System.Func<T, bool> filter, bool flag) where T : class, IAnswerItem;

        SubscriptionToken Configure<T>(Action<T> action, System.Func<T, bool> filter, bool flag, IAnswerSink sink) where T : class, IAnswerItem;

        void Attach<T>(SubscriptionToken token) where T : class, IAnswerItem;

        void Notify<T>(T item) where T : class, IAnswerItem;

        void Process<T>(T item) where T : class, IAnswerItem;

        /// <summary>
        /// Takes the standard System.AsyncCallback delegate alongside the item.
        /// </summary>
        void Process<T>(T item, AsyncCallback callback) where T : class, IAnswerItem;
    }
}
