namespace CommLink
{
    /// <summary>
    /// One entry of the device lists that IMessageService gives: a link the program can open,
    /// known by its name (a serial number, a port name).
    /// </summary>
    public class Message
    {
        private string name;

        public Message(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
