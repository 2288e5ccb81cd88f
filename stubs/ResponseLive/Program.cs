// Stand-in for the Response Live cloud service (not the real service): a console program that
// hosts the program's WCF contract IResponseLiveService on 127.0.0.1 and keeps everything in
// memory. Start it, type the address it prints as the server in the program's Response Live
// login, and use the commands it lists to act as the participants' phones.
using System;
using System.ServiceModel;
using SelnoNia.ResponseLive.Service;

namespace ResponseLive
{
    public static class Program
    {
        /// <summary>
        /// ResponseLive.exe [--port N] [--user NAME:PASSWORD]...
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8733;
            ResponseLiveService service = new ResponseLiveService(Console.Out);
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--user" && i + 1 < args.Length && args[i + 1].Contains(":"))
                {
                    string[] user = args[++i].Split(new[] { ':' }, 2);
                    service.AddUser(user[0], user[1]);
                }
                else
                {
                    Console.Error.WriteLine("usage: ResponseLive.exe [--port N] [--user NAME:PASSWORD]...");
                    return 2;
                }
            }
            ServiceHost host = Open(service, port);
            Console.WriteLine("Response Live stand-in at " + host.BaseAddresses[0]);
            Console.WriteLine("Type this address as the server in the program's Response Live login.");
            Console.WriteLine(Commands.Help);
            Commands commands = new Commands(service);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string answer = commands.Execute(line);
                if (answer == null)
                {
                    break;
                }
                Console.WriteLine(answer);
            }
            if (line == null)
            {
                // No console to read from (started in the background): serve until ended.
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            host.Close();
            return 0;
        }

        /// <summary>
        /// Hosts the service on http://127.0.0.1:port/responselive over BasicHttpBinding.
        /// </summary>
        public static ServiceHost Open(ResponseLiveService service, int port)
        {
            ServiceHost host = new ServiceHost(service, new Uri("http://127.0.0.1:" + port + "/responselive"));
            host.AddServiceEndpoint(typeof(IResponseLiveService), new BasicHttpBinding(), string.Empty);
            host.Open();
            return host;
        }
    }
}
