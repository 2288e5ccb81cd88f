/*
 * Asks the invoker for a file name, starting from a remembered folder and using a filter, then
 * saves or loads a respondent list there. Initialize must be called before TryExport or Import: it
 * sets both folders to the working directory, resolves the invoker and survey client, and builds
 * the loader and filters. Each chosen file moves the matching folder to that file's directory.
 * Failures after a file is chosen are logged, shown through the invoker and turned into a false or
 * null result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Analysis;
using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
	public class RespondentListExporter
	{
		private FileFilter importFilter;
		private FileFilter exportFilter;
		private string exportFolder;
		private string importFolder;
		private RespondentListLoader loader;
		private IInvoker invoker;
		private ISurveyClient surveyClient;

		private static readonly ILog log = LogManager.GetLogger(typeof(RespondentListExporter));

		public RespondentListExporter()
		{
		}

		public void Initialize(string workingDir)
		{
			if (workingDir == null)
			{
				throw new ArgumentNullException(StringResources.ReadString(106556));
			}

			exportFolder = workingDir;
			importFolder = workingDir;
			invoker = ServiceLocator.Create2<IInvoker>();
			surveyClient = ServiceLocator.Create2<ISurveyClient>();
			loader = new RespondentListLoader(surveyClient.CurrentState);
			importFilter = new FileFilter(UiStrings.Ixrito_Response_ParticipantLists + StringResources.ReadString(106613), StringResources.ReadString(106632));
			exportFilter = new FileFilter(UiStrings.Ixrito_Response_ParticipantList, StringResources.ReadString(106632));
		}

		/// <summary>
		/// Save out an XML file with a list of potential Respondents
		/// </summary>
		/// <param name="respondentListData">List of respondents to store in XML rather than DB</param>
		/// <returns>True if operation was successful</returns>
		public bool TryExport(RespondentListType respondentListData)
		{
			if (respondentListData == null)
			{
				throw new ArgumentNullException("respondentDataList", "No data exists");
			}

			// A null file name means no file was chosen; export then returns false without moving
			// the folder or showing a message.
			string fileName = invoker.Decode(exportFolder, exportFilter);

			if (fileName == null)
				return false;

			// The folder is updated before the type check, so even a refused name moves the next
			// start folder.
			exportFolder = Path.GetDirectoryName(fileName);

			try
			{
				// Only files ending in ResourcePaths.ConfigFolder are written; any other name is
				// refused like an import of another file type.
				if (fileName.EndsWith(ResourcePaths.ConfigFolder, StringComparison.OrdinalIgnoreCase))
				{
					loader.SaveRespondentList(fileName, respondentListData);
				}
				else
				{
					// Thrown inside the try, so the catch below logs it and reports it to the user
					// like a failed save.
					throw new Exception("Unsupported File type for export: " + fileName);
				}

				return true;
			}
			catch (Exception ex)
			{
				log.Error("Failed to export respondent data to file. " + fileName, ex);

				// Show errors on GUI
				String tempMsg = UiStrings.Failed_To_Export_RespondentList_To_File + fileName;
				invoker.Register(tempMsg, surveyClient.Caption, null);
				log.Error(tempMsg, ex);

				return false;
			}
		}

		/// <summary>
		/// Retrieves a list of potential Respondents from an XML file
		/// </summary>
		/// <param name="participantList">Known participants</param>
		/// <returns>Populated RespondentDataList</returns>
		public RespondentListType Import(List<HeaderBase> participantList)
		{
			if (participantList == null)
			{
				throw new ArgumentNullException("participantList");
			}
			string fileName = invoker.Encode(importFolder, importFilter);

			// Null here means no file was chosen, and every failed import also returns null, so
			// callers can't tell the two apart.
			if (fileName == null)
				return null;

			// The stopwatch times only reading and parsing the file, not choosing it.
			Stopwatch stopWatch = new Stopwatch();
			log.Debug("About to attempt import of existing respondent list: " + fileName);
			stopWatch.Start();
			RespondentListType respondentList = ImportRespondentListFile(fileName, participantList);
			stopWatch.Stop();
			log.Debug("About to attempt import of existing respondent list: " + fileName + " import time (milliseconds): " + stopWatch.ElapsedMilliseconds + StringResources.ReadString(99271));
			return respondentList;
		}

		private RespondentListType ImportRespondentListFile(string filename, List<HeaderBase> participantList)
		{
			// Set before the try, so the next import starts in this file's directory even if
			// loading fails.
			importFolder = Path.GetDirectoryName(filename);
			try
			{
				if (filename.EndsWith(ResourcePaths.ConfigFolder, StringComparison.OrdinalIgnoreCase))
				{
					return loader.LoadRespondentList(filename);
				}
				else
				{
					throw new Exception("Unsupported File type for import: " + filename);
				}
			}
			catch (XmlVersionException ex)
			{
				log.Error("Failed to import respondent data from file. " + filename, ex);
				// Show errors on GUI
				invoker.Register(ex.UserMessage, surveyClient.Caption, null);

				return null;
			}
			catch (ErrorCodeException ex)
			{
				ResponseStatus errorCode = ex.Code;
				// Status0 is the one code treated as data from a newer XML version and given its
				// own message; any other code gets the generic failure text, with the status
				// logged.
				if (errorCode == ResponseStatus.Status0)
				{
					log.Error("Sw cannot import from more recent XML data version. Requesting for new RespondentList.xml from Ixrito Cloud");
					// Show errors on GUI
					invoker.Register(UiStrings.Respondent_List_Error_More_Recent_XML_Version, surveyClient.Caption, null);

					return null;
				}

				log.Error("Failed to import respondent data from file. " + filename + " status:" + errorCode + StringResources.ReadString(107563), ex);
				string tempMsg = UiStrings.Failed_To_Import_RespondentList_From_File + filename;
				log.Error(tempMsg, ex);
				invoker.Register(tempMsg, surveyClient.Caption, null);

				return null;
			}
			catch (Exception ex)
			{
				log.Error("Failed to import respondent data from file. " + filename, ex);
				string tempMsg = UiStrings.Failed_To_Import_RespondentList_From_File + filename;
				log.Error(tempMsg, ex);
				invoker.Register(tempMsg, surveyClient.Caption, null);

				return null;
			}
		}
	}
}
