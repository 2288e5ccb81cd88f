namespace Localization
{
    /// <summary>
    /// The report template tokens of ReportCatalog, hidden strings like the program's others. Each
    /// token hands on to StringResources.ReadString, whose table is not part of the sources, so
    /// every token reads blank.
    /// </summary>
    internal static class Res
    {
        public static string MSG_1088 { get { return App.Reporting.StringResources.ReadString(1088); } }
        public static string MSG_1119 { get { return App.Reporting.StringResources.ReadString(1119); } }
        public static string MSG_1148 { get { return App.Reporting.StringResources.ReadString(1148); } }
        public static string MSG_1195 { get { return App.Reporting.StringResources.ReadString(1195); } }
        public static string MSG_1232 { get { return App.Reporting.StringResources.ReadString(1232); } }
        public static string MSG_1267 { get { return App.Reporting.StringResources.ReadString(1267); } }
        public static string MSG_1300 { get { return App.Reporting.StringResources.ReadString(1300); } }
        public static string MSG_1337 { get { return App.Reporting.StringResources.ReadString(1337); } }
        public static string MSG_1364 { get { return App.Reporting.StringResources.ReadString(1364); } }
        public static string MSG_1410 { get { return App.Reporting.StringResources.ReadString(1410); } }
        public static string MSG_1470 { get { return App.Reporting.StringResources.ReadString(1470); } }
        public static string MSG_1499 { get { return App.Reporting.StringResources.ReadString(1499); } }
        public static string MSG_1530 { get { return App.Reporting.StringResources.ReadString(1530); } }
    }
}
