/*
 * Writes the current session to an indented XML file on refresh. Initialize must run first,
 * because it resolves the services from the ServiceLocator and prepares the SessionLoader. Refresh
 * builds a file name, lets the loader resolve a target path, saves with overwrite, and on failure
 * logs the error and reports a message through the invoker under the survey client's title.
 */
using System;
using System.IO;
using Analysis;
using log4net;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
	public class SessionXmlExporter:IRefreshable
	{
		private IQuestionGroup questionGroup; private IInvoker invoker; private ISurveyClient surveyClient; SessionLoader sessionLoader=new SessionLoader();				static readonly log4net.ILog Log =log4net.LogManager.GetLogger(typeof(SessionXmlExporter));public void Initialize()
		{
			questionGroup =ServiceLocator.Resolve<		IQuestionGroup>(		);invoker =ServiceLocator.Resolve<		IInvoker>(		);surveyClient =ServiceLocator.Resolve<		ISurveyClient>(		);sessionLoader.Initialize();
		}
		
		public void Refresh()
		{
			Log.Debug(StringResources.ReadString( 118803 ) );

			string[] extensions;FileFilter filter;SessionBase session;string fileName,sessionPath,targetPath;SelnoNia.Application_Core.XML.Binding.ORSession sessionData; string readOnlyMessage,failureMessage;

			// ResourcePaths.PluginFolder is both the filter's only extension and the suffix
			// appended to the file name below.
			extensions=new string[ ]{      ResourcePaths.PluginFolder};
			
			filter = new FileFilter(UiStrings.Session_XML, extensions );session= 		questionGroup.Current;if( session==null)
			throw new System.Exception(StringResources.ReadString( 118928 ) );

			                       // For example, the path "poll.ses" yields "poll", then the
			                       // resource text, then PluginFolder; a session with no path
			                       // starts from Exported_Session_XML instead.
			                       sessionPath=			session.FilePath;if(!String.IsNullOrEmpty			(sessionPath)){fileName=System.IO.Path.GetFileNameWithoutExtension		(sessionPath);}else            fileName=UiStrings.Exported_Session_XML;fileName+=				StringResources.ReadString( 43571 )+ResourcePaths.PluginFolder																	;targetPath=
	sessionLoader.FindSessionFile(filter,fileName);
			
			// A null path ends the refresh with only a debug log and no user message.
			if(																	targetPath==null) { Log.Debug(StringResources.ReadString( 119210 ) );   return;  }

					// Current must be a ContextWrapper of ORSession; any other SessionBase fails
					// this cast outside the try.
					sessionData=										((ContextWrapper< SelnoNia.Application_Core.XML.Binding.ORSession>)		session).Session;
			
            
			// The access-denied catch comes first, or the general catch would take it; it reports
			// the path as read-only.
			try  { 																																							ActivityLog.Save(sessionData,targetPath,	WriteMode.Overwrite,ActivityCategories.Indentation.Indented)		;			}   catch(System.UnauthorizedAccessException				accessException){              Log.Error(StringResources.ReadString( 119388 )+targetPath+StringResources.ReadString( 119570 ),accessException); readOnlyMessage=				targetPath+ StringResources.ReadString( 36105 )+UiStrings.Is_Read_Only;					     
	invoker.Register(		readOnlyMessage,surveyClient.Title,null)				;return;}catch(			   System.Exception exception){              Log.Error(StringResources.ReadString( 119611 )+targetPath+StringResources.ReadString( 119570 ),			exception);failureMessage=				targetPath+ StringResources.ReadString( 36105 )+UiStrings.Could_Not_Be_Saved_Verify_Write_Permissions_And_Disk_Not_Full;	     
	invoker.Register(     failureMessage,surveyClient.Title,null) ;          }
        }

	}
}
