using System;
using System.IO;
using Analysis;
using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
	/// <summary>
	/// Base for handlers that load a stored session from a folder.
	/// </summary>
	public abstract class SessionHandler : SessionBase
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(SessionHandler));

		public SessionHandler(SessionContext context) : base(context)
		{
		}

		/// <summary>
		/// Reads the session file in the given folder and announces it,
		/// or resets the current session when there is no such file.
		/// </summary>
		protected void LoadSession(string folder)
		{
			// The file name comes from ResourcePaths.LogFolder and is appended to the folder with
			// a single separator.
			string sessionFile = folder + Path.DirectorySeparatorChar + ResourcePaths.LogFolder;

			if (File.Exists(sessionFile))
			{
				try
				{
					SessionReader reader = new SessionReader(Context);
					ORSession session = reader.Read(sessionFile);
					// Session is set before OnSessionLoaded and the import dispatch, so both see
					// the newly read session.
					Session = session;
					OnSessionLoaded();

					IEventBus eventBus = ServiceLocator.Create2<IEventBus>();
					eventBus.Dispatch(StringResources.ReadString(4118), this, new ImportRequest(Session));
				}
				catch (ErrorCodeException ex)
				{
					// A file from a newer format version is reported with AnswerMode.Choice; every
					// other failure uses AnswerMode.Ordering.
					if (ex.Code == ResponseStatus.Status0)
						throw new SessionException(AnswerMode.Choice, StringResources.ReadString(105905) + sessionFile + StringResources.ReadString(105982), ex);

					throw new SessionException(AnswerMode.Ordering, StringResources.ReadString(106208) + sessionFile, ex);
				}
				catch (Exception ex)
				{
					throw new SessionException(AnswerMode.Ordering, StringResources.ReadString(106208) + sessionFile, ex);
				}
			}
			else
			{
				log.Debug(StringResources.ReadString(106368) + folder + StringResources.ReadString(106471));
				// A missing file is not an error; the current session is reset instead.
				SessionMerger.ResetSession(Session);
			}
		}
	}
}
