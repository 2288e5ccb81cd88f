/*
 * Empty abstract base for the answer details held in PollSubmission.PollInfo.
 */
namespace CommLink
{
    public abstract class ResponseBase
    {
    }
}
