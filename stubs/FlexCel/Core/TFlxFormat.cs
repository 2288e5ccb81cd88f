// Stand-in for FlexCel (commercial report engine, not served by any registry): a cell format.
// The callers only hand one to XlsFile.AddFormat and check it for null, so it carries no
// settings of its own.
namespace FlexCel.Core
{
    public class TFlxFormat
    {
    }
}
