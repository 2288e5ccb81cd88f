namespace App.Reporting
{
    /// <summary>
    /// The folders under the application's base data folder (ApplicationBase.DataPath and
    /// ReportPath).
    /// </summary>
    public static class PathKind
    {
        public const string DataFolder = "Data";
        public const string ReportFolder = "Reports";
    }
}
