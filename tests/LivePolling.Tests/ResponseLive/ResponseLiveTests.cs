using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using App.Reporting;
using global::ResponseLive;
using SelnoNia.Desktop_Core.Module.ResponseLive;
using SelnoNia.ORBackend.DTO.ResponseLive.Session;
using SelnoNia.ResponseLive.Message;
using SelnoNia.ResponseLive.Service;
using Xunit;

namespace LivePolling.Tests.ResponseLive
{
    /// <summary>
    /// The Response Live client (ClientHelper's channel, SessionManager, ResponseLiveSessionClient)
    /// against the stand-in service started here on 127.0.0.1; the phones act through the
    /// stand-in's console commands.
    /// </summary>
    public class ResponseLiveTests : IDisposable
    {
        private readonly ResponseLiveService service = new ResponseLiveService(new StringWriter());
        private readonly ServiceHost host;
        private readonly Commands phones;
        private readonly IResponseLiveService channel;
        private readonly TickInvoker invoker = new TickInvoker();
        private readonly SessionManager manager = new SessionManager();

        public ResponseLiveTests()
        {
            service.AddUser("ann", "secret");
            host = global::ResponseLive.Program.Open(service, FreePort());
            phones = new Commands(service);
            channel = ClientHelper.CreateChannel<IResponseLiveService>(host.BaseAddresses[0].ToString(), TimeSpan.FromSeconds(10));
            ServiceLocator.Register<IInvoker>(invoker);
            manager.InitializePolling();
        }

        public void Dispose()
        {
            manager.StopSession();
            ((ICommunicationObject)channel).Abort();
            host.Close();
        }

        [Fact]
        public void LoginAcceptsOnlyAKnownUser()
        {
            Assert.False(Login("bob", "secret").LoginInfo.Success);
            Assert.False(Login("ann", "wrong").LoginInfo.Success);
            Assert.True(Login("ann", "secret").LoginInfo.Success);
        }

        [Fact]
        public void StartedSessionGetsACodeThatPhonesJoin()
        {
            StartSession();
            Assert.Matches("^[0-9]{6}$", manager.SessionCode);
            List<ConnectionInfo> connected = new List<ConnectionInfo>();
            manager.DeviceConnected += connected.Add;

            Assert.Equal("ok", phones.Execute("connect " + manager.SessionCode + " phone1 android"));

            TickUntil(() => connected.Count == 1);
            Assert.Equal("phone1", connected[0].DeviceId.Value);
            Assert.Equal("android", connected[0].HardwareVersion);
            Assert.Equal(1, manager.ConnectedDeviceCount);
        }

        [Fact]
        public void AnswerFromAPhoneArrivesAsResponseAndItsLeavingIsSeen()
        {
            StartSession();
            phones.Execute("connect " + manager.SessionCode + " phone1");
            List<ResponseDTO> responses = new List<ResponseDTO>();
            manager.ResponseReceived += (response, time) => responses.Add(response);
            List<ConnectionInfo> disconnected = new List<ConnectionInfo>();
            manager.DeviceDisconnected += disconnected.Add;

            manager.SubmitAnswer("Colour?", new[] { "Red", "Blue" }, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, false, 1, false);
            Assert.Equal("ok", phones.Execute("answer phone1 2"));
            TickUntil(() => responses.Count == 1);
            phones.Execute("disconnect phone1");
            manager.PollSessionData();
            TickUntil(() => disconnected.Count == 1);

            Assert.Equal("phone1", responses[0].DeviceId);
            Assert.Equal(2, responses[0].ResponseParts[0].IntValue);
            Assert.Equal(0, manager.ConnectedDeviceCount);
        }

        [Fact]
        public void ResultsReachThePhonesAndClosingLeavesThemIdle()
        {
            StartSession();

            manager.SubmitValuedAnswer("Colour?", new[] { "Red", "Blue" }, new[] { 3, 1 }, 4, AnswerBulletStyleDTO.ppBulletAlphaUCParenRight, ResultValueFormatDTO.Percent);
            Assert.Contains("A) Red: 75%", service.Describe());

            manager.CloseSession();
            Assert.EndsWith("they show: idle", service.Describe());
        }

        [Fact]
        public void SessionClosedByTheServiceIsReportedAsSessionError()
        {
            StartSession();
            List<ErrorCategory> errors = new List<ErrorCategory>();
            manager.SessionError += errors.Add;

            phones.Execute("close " + manager.SessionCode);

            TickUntil(() => errors.Count == 1);
            Assert.Equal(ErrorCategory.Unknown, errors[0]);
        }

        [Fact]
        public void SmsSessionIsRefusedWithTheLicenceFault()
        {
            long ticket = Login("ann", "secret").LoginInfo.UserTicket;

            Assert.Throws<FaultException<LicenseDoesNotIncludeSmsFailureDTO>>(
                () => manager.StartSession(channel, ticket, ResponseOptions.All, true, false, false));
            Assert.False(manager.IsRunning);
        }

        private LoginResponse Login(string user, string password)
        {
            LoginRequest request = new LoginRequest();
            request.Credentials = ClientHelper.CreateEncryptedUserAndPassword(user, password);
            return channel.Login(request);
        }

        private void StartSession()
        {
            long ticket = Login("ann", "secret").LoginInfo.UserTicket;
            Assert.True(manager.StartSession(channel, ticket, ResponseOptions.AppOnly, true, false, false));
        }

        private void TickUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
                invoker.Tick();
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
