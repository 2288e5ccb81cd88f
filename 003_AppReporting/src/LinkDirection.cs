namespace App.Reporting
{
    public enum LinkDirection { Incoming = 0, Outgoing = 1 }
}
