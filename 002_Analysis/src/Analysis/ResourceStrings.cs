namespace Analysis {
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class ResourceStrings {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ResourceStrings() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager(typeof(ResourceStrings).FullName, typeof(ResourceStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Hidden strings of this part; they read from the program's one string table.
        /// </summary>
        public static string GetString(int index) {
            return App.Reporting.StringResources.ReadString(index);
        }

        public static string Default_Answer_Option_None {
            get {
                return ResourceManager.GetString("Default_Answer_Option_None", resourceCulture);
            }
        }

        public static string Error_Duplicate_Device_ID {
            get {
                return ResourceManager.GetString("Error_Duplicate_Device_ID", resourceCulture);
            }
        }

        public static string Error_Invalid_Voting_Weight {
            get {
                return ResourceManager.GetString("Error_Invalid_Voting_Weight", resourceCulture);
            }
        }

        public static string Error_Malformatted_Device_ID {
            get {
                return ResourceManager.GetString("Error_Malformatted_Device_ID", resourceCulture);
            }
        }

        public static string Error_Reserved_Device_ID {
            get {
                return ResourceManager.GetString("Error_Reserved_Device_ID", resourceCulture);
            }
        }

        public static string Fixed {
            get {
                return ResourceManager.GetString("Fixed", resourceCulture);
            }
        }

        public static string Fixed_Percentage_Denominator {
            get {
                return ResourceManager.GetString("Fixed_Percentage_Denominator", resourceCulture);
            }
        }

        public static string Others {
            get {
                return ResourceManager.GetString("Others", resourceCulture);
            }
        }

        public static string Percentage_Denominator {
            get {
                return ResourceManager.GetString("Percentage_Denominator", resourceCulture);
            }
        }

        public static string Percentage_Integer {
            get {
                return ResourceManager.GetString("Percentage_Integer", resourceCulture);
            }
        }

        public static string Percentage_One_Decimal {
            get {
                return ResourceManager.GetString("Percentage_One_Decimal", resourceCulture);
            }
        }

        public static string Percentage_Three_Decimal {
            get {
                return ResourceManager.GetString("Percentage_Three_Decimal", resourceCulture);
            }
        }

        public static string Percentage_Two_Decimal {
            get {
                return ResourceManager.GetString("Percentage_Two_Decimal", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Duplicate_DeviceID {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Duplicate_DeviceID", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Duplicate_Group_ID {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Duplicate_Group_ID", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Duplicate_Group_Name {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Duplicate_Group_Name", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Duplicate_Respondent_ID {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Duplicate_Respondent_ID", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Illegal_VotingWeight {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Illegal_VotingWeight", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Malformatted_DeviceID {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Malformatted_DeviceID", resourceCulture);
            }
        }

        public static string Respondent_List_Error_Reserved_DeviceID {
            get {
                return ResourceManager.GetString("Respondent_List_Error_Reserved_DeviceID", resourceCulture);
            }
        }

        public static string Response_Count {
            get {
                return ResourceManager.GetString("Response_Count", resourceCulture);
            }
        }

        public static string Responses {
            get {
                return ResourceManager.GetString("Responses", resourceCulture);
            }
        }

        public static string System_Header_Device_IDS {
            get {
                return ResourceManager.GetString("System_Header_Device_IDS", resourceCulture);
            }
        }

        public static string System_Header_First_Name {
            get {
                return ResourceManager.GetString("System_Header_First_Name", resourceCulture);
            }
        }

        public static string System_Header_Last_Name {
            get {
                return ResourceManager.GetString("System_Header_Last_Name", resourceCulture);
            }
        }

        public static string System_Header_User_ID {
            get {
                return ResourceManager.GetString("System_Header_User_ID", resourceCulture);
            }
        }

        public static string System_Header_Voting_Weight {
            get {
                return ResourceManager.GetString("System_Header_Voting_Weight", resourceCulture);
            }
        }

        public static string xsd_connectuserlist_current {
            get {
                return ResourceManager.GetString("xsd_connectuserlist_current", resourceCulture);
            }
        }

        public static string xsd_oauthclientlist_current {
            get {
                return ResourceManager.GetString("xsd_oauthclientlist_current", resourceCulture);
            }
        }

        public static string xsd_orquestionlist_current {
            get {
                return ResourceManager.GetString("xsd_orquestionlist_current", resourceCulture);
            }
        }

        public static string xsd_orquestionList_v1 {
            get {
                return ResourceManager.GetString("xsd_orquestionList_v1", resourceCulture);
            }
        }

        public static string xsd_orquestionlist_v2 {
            get {
                return ResourceManager.GetString("xsd_orquestionlist_v2", resourceCulture);
            }
        }

        public static string xsd_orrankingdata_current {
            get {
                return ResourceManager.GetString("xsd_orrankingdata_current", resourceCulture);
            }
        }

        public static string xsd_orrespondentlist_current {
            get {
                return ResourceManager.GetString("xsd_orrespondentlist_current", resourceCulture);
            }
        }

        public static string xsd_orrespondentlist_v1 {
            get {
                return ResourceManager.GetString("xsd_orrespondentlist_v1", resourceCulture);
            }
        }

        public static string xsd_orrespondentList_v2 {
            get {
                return ResourceManager.GetString("xsd_orrespondentList_v2", resourceCulture);
            }
        }

        public static string xsd_orresults_current {
            get {
                return ResourceManager.GetString("xsd_orresults_current", resourceCulture);
            }
        }

        public static string xsd_orsession_current {
            get {
                return ResourceManager.GetString("xsd_orsession_current", resourceCulture);
            }
        }

        public static string xsd_orsession_v1 {
            get {
                return ResourceManager.GetString("xsd_orsession_v1", resourceCulture);
            }
        }

        public static string xsd_orsession_v2 {
            get {
                return ResourceManager.GetString("xsd_orsession_v2", resourceCulture);
            }
        }

        public static string xsd_orsession_v3 {
            get {
                return ResourceManager.GetString("xsd_orsession_v3", resourceCulture);
            }
        }

        public static string xsl_orrespondentlist_v2_to_v3 {
            get {
                return ResourceManager.GetString("xsl_orrespondentlist_v2_to_v3", resourceCulture);
            }
        }

        public static string xsl_orsession_v1_to_v2 {
            get {
                return ResourceManager.GetString("xsl_orsession_v1_to_v2", resourceCulture);
            }
        }

        public static string xsl_orsession_v2_to_v3 {
            get {
                return ResourceManager.GetString("xsl_orsession_v2_to_v3", resourceCulture);
            }
        }
    }
}
