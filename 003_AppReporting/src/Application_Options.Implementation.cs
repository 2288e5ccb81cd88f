/*
 * Lets the user pick session and question-list files and reads them into ORSession and
 * ORQuestionList objects, reporting problems other than null arguments through
 * mvar_Creator.Register rather than throwing. Initialize must run first, because it fetches from
 * ServiceLocator the IInvoker and ISurveyClient that every other method uses. SelectSessionFile
 * and FindSessionFile share one remembered directory: it starts as the client's UserName, falls
 * back to ResourcePaths.PersonalFolder when it does not exist, and moves to the folder of each
 * non-null path returned. OpenSession and OpenQuestionList check the path and its extension, then
 * load the file into a memory stream inside mvar_Creator.Invoke and parse it with SessionReader.
 */
namespace App.Reporting
{
    using SelnoNia.Application_Core.XML.Binding;
    using log4net;
    using System;
    using System.IO;

    /// <summary>
    /// Loads session files and question list files.
    /// </summary>
    public class SessionLoader
    {
        /// <summary>
        /// Set in Initialize; returns file paths (Encode, Decode), shows user messages (Register)
        /// and runs the loading delegate (Invoke).
        /// </summary>
        private IInvoker mvar_Creator;

        /// <summary>
        /// Set in Initialize; supplies the starting directory (UserName), the title passed with
        /// every Register call and the CurrentState handed to SessionReader.
        /// </summary>
        private ISurveyClient mvar_Core_Constants;

        /// <summary>
        /// Shared by SelectSessionFile and FindSessionFile, so each call starts in the folder of
        /// the last path either of them returned.
        /// </summary>
        private string mvar_OR_Session_Default_File_Directory;



        private readonly ILog mvar_Log = LogManager.GetLogger(typeof(SessionLoader));

        /// <summary>
        /// Creates an instance of the session loader.
        /// </summary>
        public SessionLoader()
        {
        }

        /// <summary>
        /// Until this runs both service fields are null, so the other methods throw
        /// NullReferenceException once past their null-argument checks. Calling it again resets the
        /// remembered directory to UserName.
        /// </summary>
        public void Initialize()
        {
            mvar_Creator = ServiceLocator.Create2<IInvoker>();
            mvar_Core_Constants = ServiceLocator.Create2<ISurveyClient>();

            mvar_OR_Session_Default_File_Directory = mvar_Core_Constants.UserName;
        }

        /// <summary>
        /// Returns the path from mvar_Creator.Encode, or null when Encode returns null, in which
        /// case the remembered directory is left unchanged. The filter carries the same two
        /// extension values, ResourcePaths.ExportFolder and ResourcePaths.TempFolder, that
        /// OpenSession accepts.
        /// </summary>
        public string SelectSessionFile()
        {
            // Directory.Exists is false for a null or empty string too, so an unset UserName also
            // falls back to PersonalFolder.
            if (Directory.Exists(mvar_OR_Session_Default_File_Directory) == false)
            {
                mvar_OR_Session_Default_File_Directory = ResourcePaths.PersonalFolder;
            }

            String[] mvar_Extentions = new String[2] { ResourcePaths.ExportFolder, ResourcePaths.TempFolder };
            
            FileFilter mvar_Or_Session_File_Pattern = new FileFilter(UiStrings.Sessions, mvar_Extentions);
            
            String mvar_Or_Session_File = mvar_Creator.Encode(mvar_OR_Session_Default_File_Directory, mvar_Or_Session_File_Pattern);

            if (mvar_Or_Session_File != null)
            {
                mvar_OR_Session_Default_File_Directory = Path.GetDirectoryName(mvar_Or_Session_File);
            }

            return mvar_Or_Session_File;
        }

        /// <summary>
        /// Both arguments are checked before any state is touched; then mvar_Creator.Decode gets
        /// the remembered directory, the caller's filter and the default base name. As in
        /// SelectSessionFile, only a non-null result moves the remembered directory.
        /// </summary>
        public string FindSessionFile(FileFilter File_Filter, String Default_Base_Name)
        {
            if (File_Filter == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(42982));
            }

            if (Default_Base_Name == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(43017));
            }

            if (Directory.Exists(mvar_OR_Session_Default_File_Directory) == false)
            {
                mvar_OR_Session_Default_File_Directory = ResourcePaths.PersonalFolder;
            }

            String mvar_User_Score_Question_File = mvar_Creator.Decode(mvar_OR_Session_Default_File_Directory, File_Filter, Default_Base_Name);

            if (mvar_User_Score_Question_File != null)
            {
                mvar_OR_Session_Default_File_Directory = Path.GetDirectoryName(mvar_User_Score_Question_File);
            }

            return mvar_User_Score_Question_File;
        }

        /// <summary>
        /// Returns the parsed session, or null after registering a user message when the path is
        /// empty, the file is missing, the extension matches neither accepted value, or loading
        /// fails. Only a null argument throws; every exception raised in the try block is logged
        /// and becomes a null result.
        /// </summary>
        public ORSession OpenSession(String Session_To_Read)
        {
            if (Session_To_Read == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(43062));
            }

            // Checked before File.Exists, which is also false for an empty string, so an empty
            // path gets its own message instead of the missing-file one.
            if (String.Empty.Equals(Session_To_Read))
            {
                mvar_Log.Debug(StringResources.ReadString(43093));

                mvar_Creator.Register(UiStrings.Ixrito_Cloud_Error_Session_File_Required, mvar_Core_Constants.ApplicationTitle, null);

                return null;
            }
            else
            {
                if (File.Exists(Session_To_Read) == false)
                {
                    mvar_Log.Debug(StringResources.ReadString(43257) + Session_To_Read);

                    mvar_Creator.Register(UiStrings.The_Specified_File_Does_Not_Exist, mvar_Core_Constants.ApplicationTitle, null);

                    return null;
                }
                else
                {
                    mvar_Log.Debug(StringResources.ReadString(43425) + Session_To_Read);
                }
            }

            // Path.GetExtension returns the extension with its leading period, or an empty string
            // when there is none; the Replace then removes the text of resource 43571 before
            // comparing.
            String mvar_File_Extension = Path.GetExtension(Session_To_Read).Replace(StringResources.ReadString(43571), String.Empty);

            // The nested checks accept the file when its extension matches either
            // ResourcePaths.ExportFolder or ResourcePaths.TempFolder, ignoring letter case; the
            // not-a-session-file message is registered only when both fail.
            if (ResourcePaths.ExportFolder.Equals(mvar_File_Extension, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                if (ResourcePaths.TempFolder.Equals(mvar_File_Extension, StringComparison.InvariantCultureIgnoreCase) == false)
                {
                    mvar_Creator.Register(UiStrings.The_Specified_File_Is_Not_A_Session_File, mvar_Core_Constants.ApplicationTitle, null);

                    return null;
                }
            }

            mvar_Log.Debug(StringResources.ReadString(43574) + ResourcePaths.LogFolder + StringResources.ReadString(43661) + Session_To_Read + StringResources.ReadString(42451));

            ORSession mvar_OR_Session_Result = null;

            try
            {
                // The stream, reader and result are captured by the delegate, so the value
                // assigned inside Invoke is the one this method returns.
                MemoryStream mvar_Read_Stream = new MemoryStream();

                SessionReader mvar_Or_Session_Reader = null;

                mvar_Creator.Invoke(delegate
                {
                    Presentation.ZipArchiveWriter.Load(Session_To_Read, ResourcePaths.LogFolder, mvar_Read_Stream, null, false);
                    
                    mvar_Log.Debug(StringResources.ReadString(139600) + ResourcePaths.LogFolder + StringResources.ReadString(43661) + Session_To_Read);
                    
                    mvar_Read_Stream.Flush();
                    
                    // Rewinding puts ReadSession at the first byte Load wrote; a MemoryStream left
                    // at the end of its written data has nothing left to read.
                    mvar_Read_Stream.Position = 0;

                    mvar_Or_Session_Reader = new SessionReader(mvar_Core_Constants.CurrentState);
                    
                    mvar_OR_Session_Result = mvar_Or_Session_Reader.ReadSession(mvar_Read_Stream);
                
                });
            }
            catch (Analysis.ErrorCodeException mvar_V_Error)
            {
                // Caught before the general handler so Code can choose the message: Status0 gives
                // the more-recent-XML-version message, Status1 the out-of-memory one, and any
                // other code is logged with the exception and reported as unexpected.
                if (mvar_V_Error.Code == Analysis.ResponseStatus.Status0)
                {
                    mvar_Log.Error(StringResources.ReadString(43700));

                    mvar_Creator.Register(UiStrings.Open_Session_Error_More_Recent_XML_Version, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Session_Result = null;

                }
                else if (mvar_V_Error.Code == Analysis.ResponseStatus.Status1)
                {
                    mvar_Log.Error(StringResources.ReadString(44118));

                    mvar_Creator.Register(UiStrings.Out_Of_Memory, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Session_Result = null;
                }
                else
                {
                    mvar_Log.Error(StringResources.ReadString(44352) + Session_To_Read, mvar_V_Error);
                    
                    mvar_Creator.Register(UiStrings.Unexpected_Error_Occurred, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Session_Result = null;
                }
            }
            catch (Exception mvar_Error)
            {
                // Every other exception is logged together with the LogFolder value and the file
                // path, then reported as unexpected.
                mvar_Log.Error(StringResources.ReadString(44608) + ResourcePaths.LogFolder + StringResources.ReadString(43661) + Session_To_Read, mvar_Error);

                mvar_Creator.Register(UiStrings.Unexpected_Error_Occurred, mvar_Core_Constants.ApplicationTitle, null);

                mvar_OR_Session_Result = null;
            }

            return mvar_OR_Session_Result;
        }

        /// <summary>
        /// Follows OpenSession with three differences: only the ResourcePaths.TempFolder extension
        /// is accepted, Load is given ResourcePaths.CacheFolder instead of LogFolder, and the
        /// stream is parsed with ReadQuestionList. It returns null on every handled failure and
        /// throws only for a null argument.
        /// </summary>
        public SelnoNia.Application_Core.XML.Binding.ORQuestionList OpenQuestionList(String Question_File_To_Read)
        {
            if (Question_File_To_Read == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(44709));
            }

            if (String.Empty.Equals(Question_File_To_Read))
            {
                mvar_Log.Debug(StringResources.ReadString(44750));

                mvar_Creator.Register(UiStrings.Ixrito_Cloud_Error_Session_File_Required, mvar_Core_Constants.ApplicationTitle, null);

                return null;
            }
            else
            {
                if (File.Exists(Question_File_To_Read) == false)
                {
                    mvar_Log.Debug(StringResources.ReadString(44946) + Question_File_To_Read);

                    mvar_Creator.Register(UiStrings.The_Specified_File_Does_Not_Exist, mvar_Core_Constants.ApplicationTitle, null);

                    return null;
                }
                else
                {
                    mvar_Log.Debug(StringResources.ReadString(45134) + Question_File_To_Read);
                }
            }

            String mvar_File_Extension = Path.GetExtension(Question_File_To_Read).Replace(StringResources.ReadString(43571), String.Empty);

            // Unlike OpenSession, a file with the ExportFolder extension is rejected here.
            if (ResourcePaths.TempFolder.Equals(mvar_File_Extension, StringComparison.InvariantCultureIgnoreCase) == false)
            {
                mvar_Creator.Register(UiStrings.The_Specified_File_Is_Not_A_OR360_Session_File, mvar_Core_Constants.ApplicationTitle, null);

                return null;
            }

            mvar_Log.Debug(StringResources.ReadString(45300) + ResourcePaths.CacheFolder + StringResources.ReadString(43661) + Question_File_To_Read + StringResources.ReadString(42451));

            ORQuestionList mvar_OR_Question_List_Result = null;

            try
            {
                MemoryStream mvar_Read_Stream = new MemoryStream();

                SessionReader mvar_Or_Session_Reader = null;

                mvar_Creator.Invoke(delegate
                {
                    Presentation.ZipArchiveWriter.Load(Question_File_To_Read, ResourcePaths.CacheFolder, mvar_Read_Stream, null, false);

                    mvar_Log.Debug(StringResources.ReadString(139711) + ResourcePaths.CacheFolder + StringResources.ReadString(43661) + Question_File_To_Read);

                    mvar_Read_Stream.Flush();

                    // Rewound for the same reason as in OpenSession, so ReadQuestionList starts at
                    // the first byte Load wrote.
                    mvar_Read_Stream.Position = 0;

                    mvar_Or_Session_Reader = new SessionReader(mvar_Core_Constants.CurrentState);
                
                    mvar_OR_Question_List_Result = mvar_Or_Session_Reader.ReadQuestionList(mvar_Read_Stream);
                });
            }
            catch (Analysis.ErrorCodeException mvar_V_Error)
            {
                if (mvar_V_Error.Code == Analysis.ResponseStatus.Status0)
                {
                    mvar_Log.Error(StringResources.ReadString(45407));

                    mvar_Creator.Register(UiStrings.Open_Session_Error_More_Recent_XML_Version, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Question_List_Result = null;

                }
                else if (mvar_V_Error.Code == Analysis.ResponseStatus.Status1)
                {
                    mvar_Log.Error(StringResources.ReadString(45939));

                    mvar_Creator.Register(UiStrings.Out_Of_Memory, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Question_List_Result = null;
                }
                else
                {
                    mvar_Log.Error(StringResources.ReadString(46273) + Question_File_To_Read, mvar_V_Error);

                    mvar_Creator.Register(UiStrings.Unexpected_Error_Occurred, mvar_Core_Constants.ApplicationTitle, null);

                    mvar_OR_Question_List_Result = null;
                }
            }
            catch (Exception mvar_Error)
            {
                mvar_Log.Error(StringResources.ReadString(46561) + ResourcePaths.CacheFolder + StringResources.ReadString(43661) + Question_File_To_Read, mvar_Error);

                mvar_Creator.Register(UiStrings.Unexpected_Error_Occurred, mvar_Core_Constants.ApplicationTitle, null);

                mvar_OR_Question_List_Result = null;
            }

            return mvar_OR_Question_List_Result;
        }
    }
}
