/*
 * Saves a respondent list as XML, and loads one back after checking it. Loading reads the file
 * through a session reader built from the context given at construction, then runs the validator.
 * A validation failure is rethrown as an XmlVersionException naming the path.
 */
using System;
using SelnoNia.Application_Core.XML.Binding;
using Analysis;
using log4net;
namespace App.Reporting
{
	internal class RespondentListLoader
	{
		private SessionContext context;

		/// <summary>
		/// The context is required because LoadRespondentList hands it to each session reader it
		/// creates.
		/// </summary>
		public RespondentListLoader(SessionContext context)
		{
			if (context == null)
				throw new ArgumentNullException(StringResources.ReadString(124236));
			this.context = context;
		}

		private static readonly ILog Logger = LogManager.GetLogger(typeof(RespondentListLoader));
		public void SaveRespondentList(string path, RespondentListType respondentList)
		{
			if (path == null)
				throw new ArgumentNullException(StringResources.ReadString(123444));
			if (respondentList == null)
				throw new ArgumentNullException(StringResources.ReadString(52846), StringResources.ReadString(3515));

			Logger.Info(StringResources.ReadString(123495) + path);
			ActivityLog.WriteXml(respondentList, path, WriteMode.Overwrite, ActivityCategories.RespondentStorage.RespondentList);
			Logger.Info(StringResources.ReadString(123614) + path);
		}

		public RespondentListType LoadRespondentList(string path)
		{
			if (path == null)
				throw new ArgumentNullException(StringResources.ReadString(123444));
			Logger.Info(StringResources.ReadString(123758) + path + StringResources.ReadString(42451));
			SessionReader reader = new SessionReader(context);
			// Reading happens before the try block, so read errors reach the caller without being
			// wrapped.
			RespondentListType respondentList = reader.ReadRespondentList(path);
			RespondentListValidator validator = new RespondentListValidator();

			try
			{
				validator.Handle(respondentList);
				Logger.Info(StringResources.ReadString(123892) + path);
				return respondentList;
			}	
			catch (AppException ex)
			{
				// The validator's detail is appended to the message so the caller sees why the
				// list was rejected, and the original exception is kept as the inner exception.
				string message = path + UiStrings.Invalid_RespondentList;
				string detail = ex.Detail;
				string fullMessage = message + StringResources.ReadString(119987) + detail;
				throw new XmlVersionException(StringResources.ReadString(124070) + path, ex, fullMessage);
			}
		}
	}
}
