namespace App.Reporting
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class UiStrings {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal UiStrings() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager(StringResources.ReadString(7359), typeof(UiStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7430), resourceCulture);
            }
        }
        
        public static string Accumulated_Results {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7441), resourceCulture);
            }
        }
        
        public static string Accumulated_Results_Slide_Error_Atleast_One_MultipleChoice_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7480), resourceCulture);
            }
        }
        
        public static string Accumulated_Results_Slide_Error_External_Reference_Does_Not_Exist_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7610), resourceCulture);
            }
        }
        
        public static string Accumulated_Results_Slide_Error_External_Reference_Does_Not_Exist_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7754), resourceCulture);
            }
        }
        
        public static string Active_RespondentList_Invalid {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7898), resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7957), resourceCulture);
            }
        }
        
        public static string Add_Column {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7964), resourceCulture);
            }
        }
        
        public static string Add_Level {
            get {
                return ResourceManager.GetString(StringResources.ReadString(7985), resourceCulture);
            }
        }
        
        public static string Add_Participant {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8004), resourceCulture);
            }
        }
        
        public static string Add_Participant_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8035), resourceCulture);
            }
        }
        
        public static string Add_To_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8076), resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8101), resourceCulture);
            }
        }
        
        public static string Advanced_Comparison {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8116), resourceCulture);
            }
        }
        
        public static string Advanced_Comparison_Slide_Error_External_Reference_Does_Not_Exist {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8155), resourceCulture);
            }
        }
        
        public static string Advanced_Comparison_Slide_Error_Failed_To_Refresh {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8287), resourceCulture);
            }
        }
        
        public static string After {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8386), resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8397), resourceCulture);
            }
        }
        
        public static string All_PowerPoint_Presentations {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8404), resourceCulture);
            }
        }
        
        public static string Allow_Duplicates {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8461), resourceCulture);
            }
        }
        
        public static string Analysis {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8494), resourceCulture);
            }
        }
        
        public static string Anonymous {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8511), resourceCulture);
            }
        }
        
        public static string Answer {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8530), resourceCulture);
            }
        }
        
        public static string Answer_Alternative {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8543), resourceCulture);
            }
        }
        
        public static string Answer_Bullet_Style {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8580), resourceCulture);
            }
        }
        
        public static string Answer_Formatting {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8619), resourceCulture);
            }
        }
        
        public static string Answer_Points {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8654), resourceCulture);
            }
        }
        
        public static string Answers {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8681), resourceCulture);
            }
        }
        
        public static string Answers_Missing_From_Slide_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8696), resourceCulture);
            }
        }
        
        public static string Answers_Missing_From_Slide_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8761), resourceCulture);
            }
        }
        
        public static string Application_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8860), resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8893), resourceCulture);
            }
        }
        
        public static string Apply_IXRITO_Chart_Template {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8904), resourceCulture);
            }
        }
        
        public static string Apply_To_All {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8957), resourceCulture);
            }
        }
        
        public static string Assign_Points {
            get {
                return ResourceManager.GetString(StringResources.ReadString(8982), resourceCulture);
            }
        }
        
        public static string Assign_Points_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9009), resourceCulture);
            }
        }
        
        public static string Attendance {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9052), resourceCulture);
            }
        }
        
        public static string Attendance_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9073), resourceCulture);
            }
        }
        
        public static string Attendance_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9108), resourceCulture);
            }
        }
        
        public static string Attendance_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9167), resourceCulture);
            }
        }
        
        public static string Authentication {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9204), resourceCulture);
            }
        }
        
        public static string Authentication_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9233), resourceCulture);
            }
        }
        
        public static string Auto_Fill_Device_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9280), resourceCulture);
            }
        }
        
        public static string Automatically {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9319), resourceCulture);
            }
        }
        
        public static string Automatically_Detect_Proxy_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9346), resourceCulture);
            }
        }
        
        public static string Average {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9417), resourceCulture);
            }
        }
        
        public static string Backups_Enabled {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9432), resourceCulture);
            }
        }
        
        public static string Before {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9463), resourceCulture);
            }
        }
        
        public static string Bubble_Size {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9476), resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9499), resourceCulture);
            }
        }
        
        public static string Change_Channel {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9512), resourceCulture);
            }
        }
        
        public static string Channel_Code {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9541), resourceCulture);
            }
        }
        
        public static string Chart {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9566), resourceCulture);
            }
        }
        
        public static string Chart_Color {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9577), resourceCulture);
            }
        }
        
        public static string Chart_Color_Mode {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9600), resourceCulture);
            }
        }
        
        public static string Chart_Colors {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9633), resourceCulture);
            }
        }
        
        public static string Chart_Effect_Missing_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9658), resourceCulture);
            }
        }
        
        public static string Chart_Format_Error_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9711), resourceCulture);
            }
        }
        
        public static string Chart_Format_Error_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9760), resourceCulture);
            }
        }
        
        public static string Chart_Formatting {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9843), resourceCulture);
            }
        }
        
        public static string Chart_Is_Being_Updated {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9876), resourceCulture);
            }
        }
        
        public static string Chart_Miscellaneous {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9921), resourceCulture);
            }
        }
        
        public static string Chart_Missing_From_Slide_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(9960), resourceCulture);
            }
        }
        
        public static string Chart_Missing_From_Slide_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10021), resourceCulture);
            }
        }
        
        public static string Chart_Type {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10116), resourceCulture);
            }
        }
        
        public static string Chart_Type_3DBarClustered {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10137), resourceCulture);
            }
        }
        
        public static string Chart_Type_3DColumnClustered {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10188), resourceCulture);
            }
        }
        
        public static string Chart_Type_3DPie {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10245), resourceCulture);
            }
        }
        
        public static string Chart_Type_3DPieExploded {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10278), resourceCulture);
            }
        }
        
        public static string Chart_Type_BarClustered {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10327), resourceCulture);
            }
        }
        
        public static string Chart_Type_ColumnClustered {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10374), resourceCulture);
            }
        }
        
        public static string Chart_Type_Doughnut {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10427), resourceCulture);
            }
        }
        
        public static string Chart_Type_Error_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10466), resourceCulture);
            }
        }
        
        public static string Chart_Type_Error_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10511), resourceCulture);
            }
        }
        
        public static string Chart_Type_Pie {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10590), resourceCulture);
            }
        }
        
        public static string Chart_Type_PieExploded {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10619), resourceCulture);
            }
        }
        
        public static string Chart_Value_Format {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10664), resourceCulture);
            }
        }
        
        public static string Choice_Eight {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10701), resourceCulture);
            }
        }
        
        public static string Choice_Five {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10726), resourceCulture);
            }
        }
        
        public static string Choice_Four {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10749), resourceCulture);
            }
        }
        
        public static string Choice_Nine {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10772), resourceCulture);
            }
        }
        
        public static string Choice_One {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10795), resourceCulture);
            }
        }
        
        public static string Choice_Seven {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10816), resourceCulture);
            }
        }
        
        public static string Choice_Six {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10841), resourceCulture);
            }
        }
        
        public static string Choice_Ten {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10862), resourceCulture);
            }
        }
        
        public static string Choice_Three {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10883), resourceCulture);
            }
        }
        
        public static string Choice_Two {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10908), resourceCulture);
            }
        }
        
        public static string Clear_All {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10929), resourceCulture);
            }
        }
        
        public static string Clear_All_Interactive_Slides_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(10948), resourceCulture);
            }
        }
        
        public static string Clear_All_Slides {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11021), resourceCulture);
            }
        }
        
        public static string Clear_Paired_Device_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11054), resourceCulture);
            }
        }
        
        public static string Clear_RespondentList_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11099), resourceCulture);
            }
        }
        
        public static string Clear_Results {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11166), resourceCulture);
            }
        }
        
        public static string Clear_Selected_Interactive_Slide_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11193), resourceCulture);
            }
        }
        
        public static string Clear_Selected_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11274), resourceCulture);
            }
        }
        
        public static string Clear_Session_History {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11315), resourceCulture);
            }
        }
        
        public static string Clear_Session_History_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11358), resourceCulture);
            }
        }
        
        public static string Close_Poll {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11417), resourceCulture);
            }
        }
        
        public static string Close_When_Completed {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11438), resourceCulture);
            }
        }
        
        public static string Color_Scheme {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11479), resourceCulture);
            }
        }
        
        public static string Column {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11504), resourceCulture);
            }
        }
        
        public static string Comma_Separated_Values_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11517), resourceCulture);
            }
        }
        
        public static string Comma_Separated_Values_Files {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11572), resourceCulture);
            }
        }
        
        public static string Competition {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11629), resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11652), resourceCulture);
            }
        }
        
        public static string Configure_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11671), resourceCulture);
            }
        }
        
        public static string Connected {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11706), resourceCulture);
            }
        }
        
        public static string Connection_Status {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11725), resourceCulture);
            }
        }
        
        public static string Connections {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11760), resourceCulture);
            }
        }
        
        public static string Could_Not_Be_Saved_Verify_Write_Permissions_And_Disk_Not_Full {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11783), resourceCulture);
            }
        }
        
        public static string Count_Scoring_Responses_Only {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11906), resourceCulture);
            }
        }
        
        public static string Countdown_Effect_Index_Error_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(11963), resourceCulture);
            }
        }
        
        public static string Countdown_Effect_Index_Error_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12032), resourceCulture);
            }
        }
        
        public static string Countdown_Effect_Missing_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12135), resourceCulture);
            }
        }
        
        public static string Criterion {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12196), resourceCulture);
            }
        }
        
        public static string Criterion_Max_Value {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12215), resourceCulture);
            }
        }
        
        public static string Criterion_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12254), resourceCulture);
            }
        }
        
        public static string Current_Session_Contains_No_Question_Data {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12285), resourceCulture);
            }
        }
        
        public static string Current_Session_Contains_Only_Anonymous_Questions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12368), resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12467), resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12480), resourceCulture);
            }
        }
        
        public static string Data_Handling {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12489), resourceCulture);
            }
        }
        
        public static string Date_And_Time {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12516), resourceCulture);
            }
        }
        
        public static string Default_Chart_Type {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12543), resourceCulture);
            }
        }
        
        public static string Delete_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12580), resourceCulture);
            }
        }
        
        public static string Delete_Session_Question_Warning {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12605), resourceCulture);
            }
        }
        
        public static string Device_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12668), resourceCulture);
            }
        }
        
        public static string Device_Error_Device_ID_Not_Defined_In_Respondent_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12693), resourceCulture);
            }
        }
        
        public static string Device_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12800), resourceCulture);
            }
        }
        
        public static string Discard_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12819), resourceCulture);
            }
        }
        
        public static string Disconnected {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12846), resourceCulture);
            }
        }
        
        public static string Do_You_Want_To_Activate_The_Participant_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12871), resourceCulture);
            }
        }
        
        public static string Do_You_Want_To_Open_The_Generated_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(12960), resourceCulture);
            }
        }
        
        public static string Domain {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13041), resourceCulture);
            }
        }
        
        public static string During_Polling {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13054), resourceCulture);
            }
        }
        
        public static string Edit_Column {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13083), resourceCulture);
            }
        }
        
        public static string Effect_Missing_Common_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13106), resourceCulture);
            }
        }
        
        public static string Enter_Answers_Here {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13195), resourceCulture);
            }
        }
        
        public static string Enter_Question_Here {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13232), resourceCulture);
            }
        }
        
        public static string Errors {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13271), resourceCulture);
            }
        }
        
        public static string Expected_Participants {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13284), resourceCulture);
            }
        }
        
        public static string Expected_Responses_License_Warning_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13327), resourceCulture);
            }
        }
        
        public static string Expected_Responses_License_Warning_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13408), resourceCulture);
            }
        }
        
        public static string Expected_Responses_License_Warning_Part3 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13489), resourceCulture);
            }
        }
        
        public static string Export_Ixrito_Response_RespondentList {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13570), resourceCulture);
            }
        }
        
        public static string Export_Session_XML {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13643), resourceCulture);
            }
        }
        
        public static string Export_Session_XML_ToolTip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13680), resourceCulture);
            }
        }
        
        public static string Exported_Session_XML {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13733), resourceCulture);
            }
        }
        
        public static string Failed_To_Create_Excel_WorkBook {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13774), resourceCulture);
            }
        }
        
        public static string Failed_To_Export_RespondentList_To_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13837), resourceCulture);
            }
        }
        
        public static string Failed_To_Import_RespondentList_From_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13916), resourceCulture);
            }
        }
        
        public static string Failed_To_Locate_PowerPoint {
            get {
                return ResourceManager.GetString(StringResources.ReadString(13999), resourceCulture);
            }
        }
        
        public static string Feedback {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14054), resourceCulture);
            }
        }
        
        public static string Feedback_Must_Not_Be_Empty {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14071), resourceCulture);
            }
        }
        
        public static string Feedback_Thank_You {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14124), resourceCulture);
            }
        }
        
        public static string File_Type_BMP {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14161), resourceCulture);
            }
        }
        
        public static string File_Type_GIF {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14188), resourceCulture);
            }
        }
        
        public static string File_Type_JPG {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14215), resourceCulture);
            }
        }
        
        public static string File_Type_OpenXMLPresentation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14242), resourceCulture);
            }
        }
        
        public static string File_Type_OpenXMLShow {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14301), resourceCulture);
            }
        }
        
        public static string File_Type_OpenXMLTemplate {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14344), resourceCulture);
            }
        }
        
        public static string File_Type_OpenXMLTheme {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14395), resourceCulture);
            }
        }
        
        public static string File_Type_PDF {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14440), resourceCulture);
            }
        }
        
        public static string File_Type_PNG {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14467), resourceCulture);
            }
        }
        
        public static string File_Type_Presentation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14494), resourceCulture);
            }
        }
        
        public static string File_Type_RTF {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14539), resourceCulture);
            }
        }
        
        public static string File_Type_Show {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14566), resourceCulture);
            }
        }
        
        public static string File_Type_Template {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14595), resourceCulture);
            }
        }
        
        public static string File_Type_TIF {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14632), resourceCulture);
            }
        }
        
        public static string File_Type_XMLPresentation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14659), resourceCulture);
            }
        }
        
        public static string File_Type_XPS {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14710), resourceCulture);
            }
        }
        
        public static string First_Criterion {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14737), resourceCulture);
            }
        }
        
        public static string First_Criterion_Max_Value {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14768), resourceCulture);
            }
        }
        
        public static string First_Criterion_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14819), resourceCulture);
            }
        }
        
        public static string First_Position {
            get {
                return ResourceManager.GetString(StringResources.ReadString(14862), resourceCulture);
            }
        }
        
        public static byte[] font_myriadprosemi {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(14891), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] font_ixrito_response_myriadpro_semibold {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(14928), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] font_ixrito_response_myriadwebpro_regular {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(15005), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] font_ixrito_response_segoeui_regular {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(15086), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] font_segoeu {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(15157), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static string Free_Text {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15180), resourceCulture);
            }
        }
        
        public static string Full {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15199), resourceCulture);
            }
        }
        
        public static string General_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15208), resourceCulture);
            }
        }
        
        public static string Generate_Reports {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15241), resourceCulture);
            }
        }
        
        public static string Generate_Reports_Wait_Message {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15274), resourceCulture);
            }
        }
        
        public static string Generating_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15333), resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15368), resourceCulture);
            }
        }
        
        public static string Group_Assignment {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15379), resourceCulture);
            }
        }
        
        public static string Group_Report_Count {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15412), resourceCulture);
            }
        }
        
        public static string Group_Report_Count_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15449), resourceCulture);
            }
        }
        
        public static string Group_Report_Percentage {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15510), resourceCulture);
            }
        }
        
        public static string Group_Report_Percentage_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15557), resourceCulture);
            }
        }
        
        public static string Group_Results {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15628), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Atleast_One_Categorizing_Slide_Or_Respondent_List_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15655), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Atleast_One_Group_Selection {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15807), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Atleast_One_MultipleChoice_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(15902), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_External_Reference_Does_Not_Exist_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16007), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_External_Reference_Does_Not_Exist_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16126), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Failed_To_Refresh {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16245), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Failed_To_Reset {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16320), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Too_Many_Combined_Groups_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16391), resourceCulture);
            }
        }
        
        public static string Group_Results_Error_Too_Many_Combined_Groups_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16492), resourceCulture);
            }
        }
        
        public static string Group_Score_Leaderboard {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16593), resourceCulture);
            }
        }
        
        public static string Group_Score_Leaderboards {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16640), resourceCulture);
            }
        }
        
        public static string Group_Scores {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16689), resourceCulture);
            }
        }
        
        public static string Grouping {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16714), resourceCulture);
            }
        }
        
        public static string Header_Already_Exists {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16731), resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16774), resourceCulture);
            }
        }
        
        public static string Highest_Rank {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16783), resourceCulture);
            }
        }
        
        public static string Horizontal_Axis {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16808), resourceCulture);
            }
        }
        
        public static string I_Agree {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16839), resourceCulture);
            }
        }
        
        public static string I_Confirm_I_Have_Read_And_Understood_The_Terms_And_Conditions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16854), resourceCulture);
            }
        }
        
        public static string I_Decline {
            get {
                return ResourceManager.GetString(StringResources.ReadString(16977), resourceCulture);
            }
        }
        
        public static System.Drawing.Icon icon_application {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(16996), resourceCulture);
                return ((System.Drawing.Icon)(temp));
            }
        }
        
        public static System.Drawing.Icon icon_or360_application {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(17029), resourceCulture);
                return ((System.Drawing.Icon)(temp));
            }
        }
        
        public static System.Drawing.Icon icon_session {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(17074), resourceCulture);
                return ((System.Drawing.Icon)(temp));
            }
        }
        
        public static string Import_Ixrito_Response_RespondentList {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17099), resourceCulture);
            }
        }
        
        public static string Insert_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17172), resourceCulture);
            }
        }
        
        public static string Insert_Slide_Shortcut_1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17197), resourceCulture);
            }
        }
        
        public static string Insert_Slide_Shortcut_2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17244), resourceCulture);
            }
        }
        
        public static string Insert_Slide_Shortcut_3 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17291), resourceCulture);
            }
        }
        
        public static string Interactive_Slides_Are_Being_Updated {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17338), resourceCulture);
            }
        }
        
        public static string Invalid_Proxy_Address {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17411), resourceCulture);
            }
        }
        
        public static string Invalid_RespondentList {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17454), resourceCulture);
            }
        }
        
        public static string Invalid_Slide_Bullet_Style_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17499), resourceCulture);
            }
        }
        
        public static string Invalid_Slide_Bullet_Style_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17564), resourceCulture);
            }
        }
        
        public static string Invalid_Username_Or_Password {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17663), resourceCulture);
            }
        }
        
        public static string Is {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17720), resourceCulture);
            }
        }
        
        public static string Is_Read_Only {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17725), resourceCulture);
            }
        }
        
        public static string Is_Worth {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17750), resourceCulture);
            }
        }
        
        public static string Item_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17767), resourceCulture);
            }
        }
        
        public static string Language_Code {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17786), resourceCulture);
            }
        }
        
        public static string Leaderboard_Error_Failed_To_Refresh {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17813), resourceCulture);
            }
        }
        
        public static string Leaderboard_Is_Being_Updated {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17884), resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17941), resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17952), resourceCulture);
            }
        }
        
        public static string Lowest_Rank {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17965), resourceCulture);
            }
        }
        
        public static string Manage_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(17988), resourceCulture);
            }
        }
        
        public static string Manage_The_Session_Participant_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18019), resourceCulture);
            }
        }
        
        public static string Manually {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18090), resourceCulture);
            }
        }
        
        public static string Manually_Configure_Proxy_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18107), resourceCulture);
            }
        }
        
        public static string Master_Session_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18174), resourceCulture);
            }
        }
        
        public static string Max_Number_Of_Backups {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18227), resourceCulture);
            }
        }
        
        public static string Menu_Help {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18270), resourceCulture);
            }
        }
        
        public static string Merge_By_Participant_Info {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18289), resourceCulture);
            }
        }
        
        public static string Merge_By_Question_Info {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18340), resourceCulture);
            }
        }
        
        public static string Merge_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18385), resourceCulture);
            }
        }
        
        public static string Merge_Sessions_ToolTip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18414), resourceCulture);
            }
        }
        
        public static string Merged_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18459), resourceCulture);
            }
        }
        
        public static string Merging_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18490), resourceCulture);
            }
        }
        
        public static string Misc_Properties {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18523), resourceCulture);
            }
        }
        
        public static string Miscellaneous {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18554), resourceCulture);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18581), resourceCulture);
            }
        }
        
        public static string More_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18590), resourceCulture);
            }
        }
        
        public static string Multiple_Choice {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18615), resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18646), resourceCulture);
            }
        }
        
        public static string New_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18653), resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18672), resourceCulture);
            }
        }
        
        public static string No_Chart {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18677), resourceCulture);
            }
        }
        
        public static string No_Connection {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18694), resourceCulture);
            }
        }
        
        public static string No_Preference {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18721), resourceCulture);
            }
        }
        
        public static string No_Proxy {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18748), resourceCulture);
            }
        }
        
        public static string No_Sound {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18765), resourceCulture);
            }
        }
        
        public static string Non_Grouped_Participants {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18782), resourceCulture);
            }
        }
        
        public static string Non_Responders_Classed_As {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18831), resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18882), resourceCulture);
            }
        }
        
        public static string Number_Of_Groups_Shown {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18891), resourceCulture);
            }
        }
        
        public static string Number_Of_Participants_Shown {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18936), resourceCulture);
            }
        }
        
        public static string Office_Themes {
            get {
                return ResourceManager.GetString(StringResources.ReadString(18993), resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19020), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19025), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Connection_Failure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19048), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Incompatible_Version {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19121), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Password_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19198), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Session_Already_Exists {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19269), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Session_File_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19350), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Session_Name_Is_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19429), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_Error_Username_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19514), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_The_Session_Has_Now_Been_Uploaded {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19585), resourceCulture);
            }
        }
        
        public static string Ixrito_Cloud_The_Session_Is_Being_Uploaded {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19676), resourceCulture);
            }
        }
        
        public static string IXRITO_Connect {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19759), resourceCulture);
            }
        }
        
        public static string Ixrito_Documents_Path {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19786), resourceCulture);
            }
        }
        
        public static string IXRITO_Help {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19827), resourceCulture);
            }
        }
        
        public static string Ixrito_Response {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19848), resourceCulture);
            }
        }
        
        public static string Ixrito_Response_Is_Being_Blocked {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19877), resourceCulture);
            }
        }
        
        public static string Ixrito_Response_ParticipantList {
            get {
                return ResourceManager.GetString(StringResources.ReadString(19940), resourceCulture);
            }
        }
        
        public static string Ixrito_Response_ParticipantLists {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20001), resourceCulture);
            }
        }
        
        public static string Ixrito_Response_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20064), resourceCulture);
            }
        }
        
        public static string Ixrito_Response_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20109), resourceCulture);
            }
        }
        
        public static string Online_Help {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20156), resourceCulture);
            }
        }
        
        public static string Online_Help_Url {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20179), resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20210), resourceCulture);
            }
        }
        
        public static string Open_Help_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20219), resourceCulture);
            }
        }
        
        public static string Open_Ixrito_Response_ParticipantList {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20250), resourceCulture);
            }
        }
        
        public static string Open_Ixrito_Response_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20321), resourceCulture);
            }
        }
        
        public static string Open_Online_Help_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20376), resourceCulture);
            }
        }
        
        public static string Open_Poll {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20421), resourceCulture);
            }
        }
        
        public static string Open_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20440), resourceCulture);
            }
        }
        
        public static string Open_Session_Error_More_Recent_XML_Version {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20465), resourceCulture);
            }
        }
        
        public static string Open_Session_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20550), resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20591), resourceCulture);
            }
        }
        
        public static string Out_Of_Memory {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20602), resourceCulture);
            }
        }
        
        public static string Pair_RemotePad {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20629), resourceCulture);
            }
        }
        
        public static string Paired_Device_ID_None {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20658), resourceCulture);
            }
        }
        
        public static string Paired_RemotePad_Device_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20701), resourceCulture);
            }
        }
        
        public static string Participant {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20754), resourceCulture);
            }
        }
        
        public static string Participant_Grade_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20777), resourceCulture);
            }
        }
        
        public static string Participant_Grade_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20836), resourceCulture);
            }
        }
        
        public static string Participant_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20885), resourceCulture);
            }
        }
        
        public static string Participant_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20914), resourceCulture);
            }
        }
        
        public static string Participant_List_Manager {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20947), resourceCulture);
            }
        }
        
        public static string Participant_List_Manager_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(20996), resourceCulture);
            }
        }
        
        public static string Participant_List_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21061), resourceCulture);
            }
        }
        
        public static string Participant_List_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21108), resourceCulture);
            }
        }
        
        public static string Participant_List_With_Total_Score {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21179), resourceCulture);
            }
        }
        
        public static string Participant_List_With_Total_Score_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21246), resourceCulture);
            }
        }
        
        public static string Participant_Manager {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21337), resourceCulture);
            }
        }
        
        public static string Participant_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21376), resourceCulture);
            }
        }
        
        public static string Participant_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21413), resourceCulture);
            }
        }
        
        public static string Participant_Response_Times {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21474), resourceCulture);
            }
        }
        
        public static string Participant_Score_Leaderboard {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21527), resourceCulture);
            }
        }
        
        public static string Participant_Score_Leaderboards {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21586), resourceCulture);
            }
        }
        
        public static string Participant_Scores {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21647), resourceCulture);
            }
        }
        
        public static string Participant_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21684), resourceCulture);
            }
        }
        
        public static string Participant_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21725), resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21764), resourceCulture);
            }
        }
        
        public static string Percentage {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21781), resourceCulture);
            }
        }
        
        public static string Please_Enter_A_Question_And_At_Least_One_Answer {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21802), resourceCulture);
            }
        }
        
        public static string Please_Make_Your_Selection {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21897), resourceCulture);
            }
        }
        
        public static string Points {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21950), resourceCulture);
            }
        }
        
        public static string Points_Abbrevation_Char {
            get {
                return ResourceManager.GetString(StringResources.ReadString(21963), resourceCulture);
            }
        }
        
        public static string Points_Capital {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22010), resourceCulture);
            }
        }
        
        public static string Poll {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22039), resourceCulture);
            }
        }
        
        public static string Poll_Ribbon {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22048), resourceCulture);
            }
        }
        
        public static string Pollbar_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22071), resourceCulture);
            }
        }
        
        public static string Polling_Customisation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22102), resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22145), resourceCulture);
            }
        }
        
        public static string PowerPoint_Exe_Is_Missing {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22154), resourceCulture);
            }
        }
        
        public static string PowerPoint_Templates {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22205), resourceCulture);
            }
        }
        
        public static string PowerPoint_XML_Presentations {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22246), resourceCulture);
            }
        }
        
        public static string Present {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22303), resourceCulture);
            }
        }
        
        public static string Presentation_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22318), resourceCulture);
            }
        }
        
        public static string Presentations_And_Shows {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22361), resourceCulture);
            }
        }
        
        public static string Press_Button_One_To_Indicate_Attendance {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22408), resourceCulture);
            }
        }
        
        public static string Priority_Ranking {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22487), resourceCulture);
            }
        }
        
        public static string Programmable_Button {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22520), resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22559), resourceCulture);
            }
        }
        
        public static string Properties_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22580), resourceCulture);
            }
        }
        
        public static string Property_Group_Updated {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22617), resourceCulture);
            }
        }
        
        public static string Property_Group_Updated_For_All_Interactive_Slides {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22662), resourceCulture);
            }
        }
        
        public static string Proxy_Server_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22761), resourceCulture);
            }
        }
        
        public static string Proxy_Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22804), resourceCulture);
            }
        }
        
        public static string Proxy_Test_Failed {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22833), resourceCulture);
            }
        }
        
        public static string Proxy_Test_Success {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22868), resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22905), resourceCulture);
            }
        }
        
        public static string Question_Abbrevation_Char {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22922), resourceCulture);
            }
        }
        
        public static string Question_Analysis_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(22973), resourceCulture);
            }
        }
        
        public static string Question_Analysis_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23032), resourceCulture);
            }
        }
        
        public static string Question_List_Error_More_Recent_XML_Version {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23081), resourceCulture);
            }
        }
        
        public static string Question_List_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23168), resourceCulture);
            }
        }
        
        public static string Question_List_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23209), resourceCulture);
            }
        }
        
        public static string Question_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23274), resourceCulture);
            }
        }
        
        public static string Question_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23305), resourceCulture);
            }
        }
        
        public static string Quick {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23360), resourceCulture);
            }
        }
        
        public static string Quick_Start {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23371), resourceCulture);
            }
        }
        
        public static string Quickest_Participant_Leaderboard {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23394), resourceCulture);
            }
        }
        
        public static string Quickest_Participant_Leaderboards {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23459), resourceCulture);
            }
        }
        
        public static string Rank {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23526), resourceCulture);
            }
        }
        
        public static string Ranking {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23535), resourceCulture);
            }
        }
        
        public static string Ranking_Scale {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23550), resourceCulture);
            }
        }
        
        public static string Receive_Channel {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23577), resourceCulture);
            }
        }
        
        public static string ReceiveChannel_And_TransmitChannel_Identical_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23608), resourceCulture);
            }
        }
        
        public static string Recover_Open_Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23709), resourceCulture);
            }
        }
        
        public static string RemotePad {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23752), resourceCulture);
            }
        }
        
        public static string RemotePad_Custom_Command_None {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23771), resourceCulture);
            }
        }
        
        public static string RemotePad_Pairing_Instructions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23830), resourceCulture);
            }
        }
        
        public static string Remove_Column {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23891), resourceCulture);
            }
        }
        
        public static string Remove_From_All_Groups {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23918), resourceCulture);
            }
        }
        
        public static string Remove_From_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23963), resourceCulture);
            }
        }
        
        public static string Remove_From_Respondent_List {
            get {
                return ResourceManager.GetString(StringResources.ReadString(23998), resourceCulture);
            }
        }
        
        public static string Remove_Level {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24053), resourceCulture);
            }
        }
        
        public static string Remove_Participant {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24078), resourceCulture);
            }
        }
        
        public static string Remove_RespondentList_Column_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24115), resourceCulture);
            }
        }
        
        public static string Remove_RespondentList_Group_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24198), resourceCulture);
            }
        }
        
        public static string Remove_Respondents_From_All_Groups_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24279), resourceCulture);
            }
        }
        
        public static string Remove_Respondents_From_Group_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24374), resourceCulture);
            }
        }
        
        public static string Remove_Respondents_From_RespondentList_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24459), resourceCulture);
            }
        }
        
        public static string Rename_Group {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24562), resourceCulture);
            }
        }
        
        public static string Repair_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24587), resourceCulture);
            }
        }
        
        public static string Repoll_Abbrevation_Char {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24612), resourceCulture);
            }
        }
        
        public static string Report_Format_Excel {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24659), resourceCulture);
            }
        }
        
        public static string Report_Format_HTML {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24698), resourceCulture);
            }
        }
        
        public static string Report_Format_PDF {
            get {
                return ResourceManager.GetString(StringResources.ReadString(24735), resourceCulture);
            }
        }
        
        public static byte[] report_template_attendance {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(24770), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_group_count {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(24823), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_group_percentage {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(24878), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_participant {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(24943), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_participant_grade {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(24998), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_participant_list {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25065), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_participant_list_total_score {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25130), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_question {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25219), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_question_analysis {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25268), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_question_list {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25335), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_response {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25394), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_scoring {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25443), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static byte[] report_template_shareholder_meeting {
            get {
                object temp = ResourceManager.GetObject(StringResources.ReadString(25490), resourceCulture);
                return ((byte[])(temp));
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25561), resourceCulture);
            }
        }
        
        public static string Reports_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25576), resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25607), resourceCulture);
            }
        }
        
        public static string Reset_All {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25618), resourceCulture);
            }
        }
        
        public static string Respondent_List_Error_Invalid_Fields {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25637), resourceCulture);
            }
        }
        
        public static string Respondent_List_Error_More_Recent_XML_Version {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25710), resourceCulture);
            }
        }
        
        public static string Respondent_List_Unsafe_Change_Warning {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25801), resourceCulture);
            }
        }
        
        public static string RespondentList_Column_Error_Please_Enter_A_Column_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25876), resourceCulture);
            }
        }
        
        public static string RespondentList_Column_Error_The_Header_Already_Exists {
            get {
                return ResourceManager.GetString(StringResources.ReadString(25985), resourceCulture);
            }
        }
        
        public static string RespondentList_Group_Already_Exists {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26092), resourceCulture);
            }
        }
        
        public static string RespondentList_License_Warning_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26163), resourceCulture);
            }
        }
        
        public static string RespondentList_License_Warning_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26236), resourceCulture);
            }
        }
        
        public static string RespondentList_License_Warning_Part3 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26309), resourceCulture);
            }
        }
        
        public static string Respondents {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26382), resourceCulture);
            }
        }
        
        public static string ResponesApp_Option_All_Responses_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26405), resourceCulture);
            }
        }
        
        public static string ResponesApp_Option_Sms_Responses_Only_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26494), resourceCulture);
            }
        }
        
        public static string Response_Devices {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26593), resourceCulture);
            }
        }
        
        public static string Response_Input {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26626), resourceCulture);
            }
        }
        
        public static string Response_Input_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26655), resourceCulture);
            }
        }
        
        public static string Response_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26700), resourceCulture);
            }
        }
        
        public static string Response_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26731), resourceCulture);
            }
        }
        
        public static string Response_Time {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26786), resourceCulture);
            }
        }
        
        public static string ResponseApp {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26813), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Communication_Lost {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26836), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Connection_Failure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26909), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Could_Not_Create_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(26982), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Incompatible_Version {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27067), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_License_Does_Not_Include_Sms {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27144), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_No_Custom_Session_Code {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27237), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Poll_Start_Failure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27318), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Poll_Stop_Failure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27391), resourceCulture);
            }
        }
        
        public static string ResponseApp_Error_Session_Closed {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27462), resourceCulture);
            }
        }
        
        public static string ResponseApp_Manager {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27527), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_App_Responses_Only_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27566), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_Custom_Session_Code_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27665), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_Participant_Account_Not_Required_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27766), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_Participant_Account_Required_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(27893), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_Prompt_For_Participant_Info_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28012), resourceCulture);
            }
        }
        
        public static string ResponseApp_Option_Random_Session_Code_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28129), resourceCulture);
            }
        }
        
        public static string ResponseApp_Terms_Error_Cannot_Show_Terms {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28230), resourceCulture);
            }
        }
        
        public static string ResponseApp_Terms_Url {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28313), resourceCulture);
            }
        }
        
        public static string ResponseLink {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28356), resourceCulture);
            }
        }
        
        public static string ResponseLink_Device_Configuration_Failure {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28381), resourceCulture);
            }
        }
        
        public static string ResponseLink_Status {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28464), resourceCulture);
            }
        }
        
        public static string ResponseLink_Upgraded {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28503), resourceCulture);
            }
        }
        
        public static string ResponsePad {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28546), resourceCulture);
            }
        }
        
        public static string ResponsePads {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28569), resourceCulture);
            }
        }
        
        public static string Responses_Per_Participant {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28594), resourceCulture);
            }
        }
        
        public static string Results {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28645), resourceCulture);
            }
        }
        
        public static string Results_Are_Being_Cleared {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28660), resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28711), resourceCulture);
            }
        }
        
        public static string Save_As {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28720), resourceCulture);
            }
        }
        
        public static string Save_As_Ixrito_Response_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28735), resourceCulture);
            }
        }
        
        public static string Save_Ixrito_Response_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28796), resourceCulture);
            }
        }
        
        public static string Save_Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28851), resourceCulture);
            }
        }
        
        public static string Save_Session_Tooltip {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28876), resourceCulture);
            }
        }
        
        public static string Save_To_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28917), resourceCulture);
            }
        }
        
        public static string Scoring_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28942), resourceCulture);
            }
        }
        
        public static string Scoring_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(28971), resourceCulture);
            }
        }
        
        public static string Second_Criterion_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29024), resourceCulture);
            }
        }
        
        public static string Seconds {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29069), resourceCulture);
            }
        }
        
        public static string Selected_Session_Size_Limit {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29084), resourceCulture);
            }
        }
        
        public static string Server_Connection_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29139), resourceCulture);
            }
        }
        
        public static string Session {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29186), resourceCulture);
            }
        }
        
        public static string Session_Already_Selected {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29201), resourceCulture);
            }
        }
        
        public static string Session_Auto_Repair_Mode {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29250), resourceCulture);
            }
        }
        
        public static string Session_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29299), resourceCulture);
            }
        }
        
        public static string Session_XML {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29320), resourceCulture);
            }
        }
        
        public static string Sessions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29343), resourceCulture);
            }
        }
        
        public static string Setting_Description_Chart_Value_Label_Format {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29360), resourceCulture);
            }
        }
        
        public static string Setting_Description_Ixrito_Documents_Path {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29449), resourceCulture);
            }
        }
        
        public static string Setting_Description_RemotePad_Custom_Command_1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29530), resourceCulture);
            }
        }
        
        public static string Setting_Description_RemotePad_Custom_Command_2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29623), resourceCulture);
            }
        }
        
        public static string Setting_Description_RemotePad_Custom_Command_3 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29716), resourceCulture);
            }
        }
        
        public static string Setting_Description_RemotePad_Custom_Command_4 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29809), resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29902), resourceCulture);
            }
        }
        
        public static string Shareholder_Meeting_Report {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29919), resourceCulture);
            }
        }
        
        public static string Shareholder_Meeting_Report_Description {
            get {
                return ResourceManager.GetString(StringResources.ReadString(29972), resourceCulture);
            }
        }
        
        public static string Show_Chart {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30049), resourceCulture);
            }
        }
        
        public static string Show_Device_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30070), resourceCulture);
            }
        }
        
        public static string Show_Hide_Connection_Status {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30099), resourceCulture);
            }
        }
        
        public static string Show_Hide_Presentation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30154), resourceCulture);
            }
        }
        
        public static string Show_Participant_ID {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30199), resourceCulture);
            }
        }
        
        public static string Show_Poll_Info_On_Monitor_2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30238), resourceCulture);
            }
        }
        
        public static string Show_Presenter_Windows_On_Monitor_2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30293), resourceCulture);
            }
        }
        
        public static string Show_Response_Time_For_Last_Question_Only {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30364), resourceCulture);
            }
        }
        
        public static string Show_Score_For_Last_Question_Only {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30447), resourceCulture);
            }
        }
        
        public static string Show_Statistics_Board {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30514), resourceCulture);
            }
        }
        
        public static string Simple_Comparison {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30557), resourceCulture);
            }
        }
        
        public static string Simple_Comparison_Slide_Error_Atleast_One_MultipleChoice_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30592), resourceCulture);
            }
        }
        
        public static string Simple_Comparison_Slide_Error_External_Reference_Does_Not_Exist_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30717), resourceCulture);
            }
        }
        
        public static string Simple_Comparison_Slide_Error_External_Reference_Does_Not_Exist_Part2 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30857), resourceCulture);
            }
        }
        
        public static string Simple_Comparison_Slide_Error_Failed_To_Refresh {
            get {
                return ResourceManager.GetString(StringResources.ReadString(30997), resourceCulture);
            }
        }
        
        public static string Simulated {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31092), resourceCulture);
            }
        }
        
        public static string Slide_Show {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31111), resourceCulture);
            }
        }
        
        public static string Smart_Aware_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31132), resourceCulture);
            }
        }
        
        public static string Sound {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31167), resourceCulture);
            }
        }
        
        public static string Sounds {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31178), resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31191), resourceCulture);
            }
        }
        
        public static string Start_Countdown {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31202), resourceCulture);
            }
        }
        
        public static string Start_Polling {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31233), resourceCulture);
            }
        }
        
        public static string Statistics_Average {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31260), resourceCulture);
            }
        }
        
        public static string Statistics_Average_Response_Time {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31297), resourceCulture);
            }
        }
        
        public static string Statistics_Median {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31362), resourceCulture);
            }
        }
        
        public static string Statistics_NPS {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31397), resourceCulture);
            }
        }
        
        public static string Statistics_Standard_Deviation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31426), resourceCulture);
            }
        }
        
        public static string Statistics_Standard_Deviation_Response_Time {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31485), resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31572), resourceCulture);
            }
        }
        
        public static string Supported_Office_Version_Is_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31581), resourceCulture);
            }
        }
        
        public static string Team_Assignment {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31654), resourceCulture);
            }
        }
        
        public static string Terms_And_Conditions_Ixrito_ResponseApp {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31685), resourceCulture);
            }
        }
        
        public static string Test {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31762), resourceCulture);
            }
        }
        
        public static string Text_Document {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31771), resourceCulture);
            }
        }
        
        public static string Text_Documents {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31798), resourceCulture);
            }
        }
        
        public static string The_Selected_File_Must_Have_One_Of_The_Following_Extensions {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31827), resourceCulture);
            }
        }
        
        public static string The_Specified_File_Does_Not_Exist {
            get {
                return ResourceManager.GetString(StringResources.ReadString(31946), resourceCulture);
            }
        }
        
        public static string The_Specified_File_Is_Not_A_OR360_Session_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32013), resourceCulture);
            }
        }
        
        public static string The_Specified_File_Is_Not_A_Session_File {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32106), resourceCulture);
            }
        }
        
        public static string The_Specified_Session_Contains_No_Question_Data {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32187), resourceCulture);
            }
        }
        
        public static string Third_Criterion_Slide {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32282), resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32325), resourceCulture);
            }
        }
        
        public static string Time_Limit_In_Seconds {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32334), resourceCulture);
            }
        }
        
        public static string Title_Missing_From_Slide_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32377), resourceCulture);
            }
        }
        
        public static string Title_Missing_From_Slide_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32438), resourceCulture);
            }
        }
        
        public static string Toggle_Percentage_Response_Count {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32533), resourceCulture);
            }
        }
        
        public static string Totals {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32598), resourceCulture);
            }
        }
        
        public static string Transmit_Channel {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32611), resourceCulture);
            }
        }
        
        public static string Unallowed_User_Effects_In_Slide_Part1 {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32644), resourceCulture);
            }
        }
        
        public static string Unallowed_User_Effects_In_Slide_Part2_And_Confirmation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32719), resourceCulture);
            }
        }
        
        public static string Unexpected_Error_Occurred {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32828), resourceCulture);
            }
        }
        
        public static string Unregistered {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32879), resourceCulture);
            }
        }
        
        public static string Unsaved_ParticipantList_Changes {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32904), resourceCulture);
            }
        }
        
        public static string Unsaved_Presentation_Changes {
            get {
                return ResourceManager.GetString(StringResources.ReadString(32967), resourceCulture);
            }
        }
        
        public static string Unsaved_Session_Changes {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33024), resourceCulture);
            }
        }
        
        public static string Unsaved_Session_Changes_When_Clearing {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33071), resourceCulture);
            }
        }
        
        public static string Unsupported_Slide_Type_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33146), resourceCulture);
            }
        }
        
        public static string Upgrade_Key_All_Fields_Required {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33203), resourceCulture);
            }
        }
        
        public static string Upgrade_Key_Invalid {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33266), resourceCulture);
            }
        }
        
        public static string Upgrade_Key_Invalid_Format {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33305), resourceCulture);
            }
        }
        
        public static string Upgrade_Key_Validation_Error {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33358), resourceCulture);
            }
        }
        
        public static string Upgrade_ResponseLink_Capacity {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33415), resourceCulture);
            }
        }
        
        public static string Upgrade_ResponseLink_Not_connected {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33474), resourceCulture);
            }
        }
        
        public static string Upload {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33543), resourceCulture);
            }
        }
        
        public static string Use_Average_Scores {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33556), resourceCulture);
            }
        }
        
        public static string User_Defined {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33593), resourceCulture);
            }
        }
        
        public static string User_Documents_Accumulated_Data_Folder_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33618), resourceCulture);
            }
        }
        
        public static string User_Documents_Backup_Folder_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33705), resourceCulture);
            }
        }
        
        public static string User_Documents_Participant_Lists_Folder_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33772), resourceCulture);
            }
        }
        
        public static string User_Documents_Sessions_Folder_Name {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33861), resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33932), resourceCulture);
            }
        }
        
        public static string Validating_Presentation {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33949), resourceCulture);
            }
        }
        
        public static string Vertical_Axis {
            get {
                return ResourceManager.GetString(StringResources.ReadString(33996), resourceCulture);
            }
        }
        
        public static string Voting_Weight {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34023), resourceCulture);
            }
        }
        
        public static string Word_Cloud_Sample_Text {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34050), resourceCulture);
            }
        }
        
        public static string xaml_reportresourcedictionary {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34095), resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34154), resourceCulture);
            }
        }
        
        public static string You_Must_Close_IXRITO_Response_360_Before_Starting_IXRITO_Response {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34161), resourceCulture);
            }
        }
        
        public static string You_Must_Close_PowerPoint_Before_Starting_Ixrito_Response {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34291), resourceCulture);
            }
        }
        
        public static string You_Must_Not_Specify_The_Same_Criterion_Slide_More_Than_Once {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34404), resourceCulture);
            }
        }
        
        public static string You_Must_Specify_A_Name_For_All_Items_To_Compare {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34525), resourceCulture);
            }
        }
        
        public static string You_Must_Specify_All_Criteria {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34622), resourceCulture);
            }
        }
        
        public static string You_Must_Specify_All_Criterion_Slides_For_All_Items_To_Compare {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34681), resourceCulture);
            }
        }
        
        public static string You_Must_Specify_At_Least_Two_Items_To_Compare {
            get {
                return ResourceManager.GetString(StringResources.ReadString(34806), resourceCulture);
            }
        }
    }
}
