// Stand-in for the Response Live cloud service (not the real service): one session kept in
// memory, with its connected phones, the question they show and the events not fetched yet.
using System;
using System.Collections.Generic;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;

namespace ResponseLive
{
    public class LiveSession
    {
        public LiveSession(string code, long ticket, string owner, SessionAttributesDTO attributes)
        {
            Code = code;
            Ticket = ticket;
            Owner = owner;
            Attributes = attributes;
            Started = DateTime.Now;
            Devices = new Dictionary<string, DeviceDTO>();
            Screen = "welcome";
            ClearPending();
        }

        public string Code { get; private set; }
        public long Ticket { get; private set; }
        public string Owner { get; private set; }
        public SessionAttributesDTO Attributes { get; private set; }
        public DateTime Started { get; private set; }
        public Dictionary<string, DeviceDTO> Devices { get; private set; }
        public bool Closed { get; set; }
        public bool Polling { get; set; }
        public QuestionDTO Question { get; set; }

        /// <summary>
        /// What the phones of the session show now.
        /// </summary>
        public string Screen { get; set; }

        /// <summary>
        /// Connection events and responses since the program last fetched them.
        /// </summary>
        public SessionDataDTO Pending { get; private set; }

        public double SecondsSinceStart
        {
            get { return (DateTime.Now - Started).TotalSeconds; }
        }

        /// <summary>
        /// Hands over the pending events and starts a new, empty list.
        /// </summary>
        public SessionDataDTO TakePending()
        {
            SessionDataDTO data = Pending;
            ClearPending();
            return data;
        }

        public void ClearPending()
        {
            Pending = new SessionDataDTO();
            Pending.DeviceConnectionEvents = new List<DeviceConnectionEventDTO>();
            Pending.SmsDeviceConnectionEvents = new List<DeviceConnectionEventDTO>();
            Pending.Responses = new List<ResponseDTO>();
        }
    }
}
