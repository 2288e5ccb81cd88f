// Stand-in for the Response Live cloud service (not the real service): the typed commands with
// which a person adds users and acts as a participant's phone.
using System;
using System.Linq;

namespace ResponseLive
{
    public class Commands
    {
        public const string Help =
            "commands:\n" +
            "  user NAME PASSWORD             let NAME log in with PASSWORD\n" +
            "  connect CODE PHONE [HARDWARE]  phone PHONE joins the session with code CODE\n" +
            "  answer PHONE VALUE...          PHONE answers: choice numbers from 1, or a text\n" +
            "  disconnect PHONE               PHONE leaves its session\n" +
            "  close CODE                     the service ends the session CODE\n" +
            "  sessions                       list the sessions, their phones and what the phones show\n" +
            "  quit                           stop the service";

        private readonly ResponseLiveService service;

        public Commands(ResponseLiveService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Runs one command line; returns what to show (a refusal says why), or null for quit.
        /// </summary>
        public string Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            try
            {
                switch (words[0])
                {
                    case "user":
                        Expect(words, 3, 3);
                        service.AddUser(words[1], words[2]);
                        return "ok";
                    case "connect":
                        Expect(words, 3, 4);
                        service.ConnectDevice(words[1], words[2], words.Length > 3 ? words[3] : "phone");
                        return "ok";
                    case "answer":
                        Expect(words, 3, int.MaxValue);
                        service.SendAnswer(words[1], words.Skip(2).ToArray());
                        return "ok";
                    case "disconnect":
                        Expect(words, 2, 2);
                        service.DisconnectDevice(words[1]);
                        return "ok";
                    case "close":
                        Expect(words, 2, 2);
                        service.CloseSession(words[1]);
                        return "ok";
                    case "sessions":
                        return service.Describe();
                    case "quit":
                        return null;
                    default:
                        return Help;
                }
            }
            catch (InvalidOperationException e)
            {
                return "refused: " + e.Message;
            }
        }

        private static void Expect(string[] words, int min, int max)
        {
            if (words.Length < min || words.Length > max)
            {
                throw new InvalidOperationException("wrong number of words; type help");
            }
        }
    }
}
