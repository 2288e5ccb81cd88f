/*
 * The file names and extensions of this part: the packaged session (a zip archive holding the
 * session and its question list), the question list files, and the folder under the user's
 * application data that StoragePaths builds on.
 */
using System.Collections.Generic;

namespace Presentation
{
    public static class AppEnvironment
    {
        /// <summary>
        /// A folder inside the application-data roots (IStorageLocations), so it is relative.
        /// </summary>
        public static readonly string AppDataPath = "LivePolling";

        public static readonly string SessionFileExtension = ".zip";

        public static readonly string SessionEntryName = "session.xml";

        public static readonly string QuestionsEntryName = "questions.xml";

        public static readonly string QuestionListFilter = "*.xml";
    }

    public static class FileNames
    {
        public static readonly string DataFile = "Presentation.dat";

        public static readonly string ConfigFile = "Presentation.xml";
    }

    /// <summary>
    /// Setting keys of the remote pad commands and the chart value format. CommandSettings maps the
    /// four command keys to their command names; CommandMap holds the other defaults.
    /// </summary>
    public static class RemotePadCommandKeys
    {
        public static readonly string TogglePresentationWindow = "RemotePad.TogglePresentationWindow";

        public static readonly string ToggleResultWindow = "RemotePad.ToggleResultWindow";

        public static readonly string ToggleChartValueFormat = "RemotePad.ToggleChartValueFormat";

        public static readonly string NoCommand = "RemotePad.NoCommand";

        public static readonly string LabelFormatKey = "ChartValueLabelFormat";

        public static readonly string Reload = "ReloadStrings";

        public static readonly IEnumerable<KeyValuePair<string, string>> CommandMap = new Dictionary<string, string>
        {
            [LabelFormatKey] = SelnoNia.Application_Core.ChartValueLabelFormat.Text.ToString()
        };
    }

    /// <summary>
    /// Texts of the menus, buttons and captions of this part.
    /// </summary>
    public static class CommandKind
    {
        public static readonly string Add_Question_List = "Add question list...";
        public static readonly string Click_To_Add_Answer = "Click to add an answer";
        public static readonly string Close = "Close";
        public static readonly string Copy = "Copy";
        public static readonly string Delete = "Delete";
        public static readonly string Empty = "Empty";
        public static readonly string Enter_Answer_Text = "Enter the answer";
        public static readonly string Enter_Question_Text = "Enter the question";
        public static readonly string Ixrito_Response_360 = "Live Polling";
        public static readonly string No_Of_Responses = "Number of responses";
        public static readonly string Paste = "Paste";
        public static readonly string Question_List = "Question list";
        public static readonly string Save_Question_List = "Save question list...";
        public static readonly string Show_Connection_Status = "Show connection status";
        public static readonly string Show_Control_Panel = "Show control panel";
    }
}
