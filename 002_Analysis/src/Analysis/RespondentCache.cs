/*
 * Keeps an in-memory index from device value to respondent for the session's document and hands
 * out new respondent IDs. Construction and Reset both run LoadRespondents, which sets the ID
 * counter past the highest existing ID and indexes every device of every respondent. For an
 * unknown device, TryGetRespondent creates a respondent, appends it to the document through
 * session.Modify and registers it in the index. NextId and CreateRespondent draw from the same
 * counter, so they never hand out the same ID twice.
 */
using System;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;
namespace Analysis
{
	/// <summary>
	/// Cluster for manipulation of respondents.
	/// </summary>
	public class RespondentCache
	{
	    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(RespondentCache));

        private SessionBase session;

        private int currentId;

        private IDictionary<string, SelnoNia.Application_Core.XML.Binding.RespondentType> respondentsByDevice =
            new Dictionary<string, SelnoNia.Application_Core.XML.Binding.RespondentType>();

		// Constructor


		public RespondentCache(SessionBase session)
		{
            if (session == null)
                throw new ArgumentNullException(global::ResourceStrings.GetString(36620));

			this.session = session;

			LoadRespondents();
		}


        public void Reset()
        {
            // Clearing first is required because LoadRespondents uses Add, which would throw on
            // keys already present.
            log.Debug(global::ResourceStrings.GetString(62790));

            respondentsByDevice.Clear();
            LoadRespondents();
        }



        public int NextId()
        {
            // currentId holds the next free ID: it is handed out and consumed, so the next created
            // respondent gets the one after it.
            int id = currentId++;
            log.Debug(global::ResourceStrings.GetString(62899) + id);
            return id;
        }

        /// <summary>
        /// Reads the counter without advancing it, so this is the ID the next NextId call or
        /// creation would get, not one already handed out.
        /// </summary>
        public int LastId => currentId;


        private void LoadRespondents()
        {
            log.Debug(global::ResourceStrings.GetString(63047));

            SelnoNia.Application_Core.XML.Binding.RespondentListType respondentList = session.Document.RespondentList;

            int maxId = RespondentListHelper.GetMaxRespondentId(respondentList);
            // For a highest ID of 7 the counter starts at 8; a result of -1 starts it at 1.
            currentId = maxId == -1 ? 1 : maxId + 1;
            log.Debug(global::ResourceStrings.GetString(63126) + currentId);

            log.Debug(global::ResourceStrings.GetString(63203));

			foreach (var r in respondentList.Respondents) 
			{
				List<string> deviceValues = RespondentListHelper.GetDeviceValues(r);

				// Dictionary.Add throws if two respondents share a device value, or if one
				// respondent lists the same value twice.
				foreach (var device in deviceValues)
                    respondentsByDevice.Add(device, r);
            }

            log.Debug(global::ResourceStrings.GetString(63308) + respondentsByDevice.Count + 
                global::ResourceStrings.GetString(63415) + respondentList.Respondents.Length);
		}

        // TryGetRespondent

        public SelnoNia.Application_Core.XML.Binding.RespondentType TryGetRespondent(string device, out bool created)
		{
            if (device == null)
                throw new ArgumentNullException(global::ResourceStrings.GetString(8917));
            // Empty is rejected here, while FindRespondent only checks for null and simply looks
            // the value up.
            if (string.Empty.Equals(device))
                throw new ArgumentException(global::ResourceStrings.GetString(63522));

			SelnoNia.Application_Core.XML.Binding.RespondentType r = null;

			if (!respondentsByDevice.TryGetValue(device, out r))
			{
				// The new respondent goes into the index right after CreateRespondent appends it
				// to the document, so a repeat call for the same device returns it instead of
				// creating another.
				r = CreateRespondent(device);
				respondentsByDevice.Add(device, r);
				created = true;
			}
			else
			{
				created = false;
			}

			return r;
		}


		// CreateRespondent

		private SelnoNia.Application_Core.XML.Binding.RespondentType CreateRespondent(string device)
		{
            var respondent = new SelnoNia.Application_Core.XML.Binding.RespondentType
            {
                ID = currentId++,
                GroupReferences = new SelnoNia.Application_Core.XML.Binding.GroupRefType[0],
                Devices = new SelnoNia.Application_Core.XML.Binding.DeviceType[]
                {
                	new DeviceType()
                	{
                		Value = device
                	}
                }
            };

			var document = session.Document;
			var respondentList = document.RespondentList;
			var headers = respondentList.RespondentHeaders;
			var votingWeightHeader = headers.VotingWeightHeader;

            // A voting weight of 1 is set only when the respondent list defines a voting weight
            // header.
            if (votingWeightHeader != null)
            {
                respondent.VotingWeight = 1;
                respondent.VotingWeightSpecified = true;
            }


            session.Modify(target =>
            {
                var list = session.Document.RespondentList;

                // Assigns the array returned by ArrayHelper.Append, holding the new respondent,
                // inside session.Modify.
                session.Document.RespondentList.Respondents =
                    global::ArrayHelper.Append<SelnoNia.Application_Core.XML.Binding.RespondentType>(respondent,
                        list.Respondents);
            });


			return respondent;
		}


		// FindRespondent

		public SelnoNia.Application_Core.XML.Binding.RespondentType FindRespondent(string device)
		{
            if (device == null)
                throw new ArgumentNullException(global::ResourceStrings.GetString(8917));

			SelnoNia.Application_Core.XML.Binding.RespondentType r = null;
			// A missing device leaves r null, and that null is what the caller gets.
			bool found = respondentsByDevice.TryGetValue(device, out r);

			return r;
		}


		// RespondentKeys

		public List<string> RespondentKeys => new List<string>(respondentsByDevice.Keys);
	}



}
