namespace Analysis
{
    /// <summary>
    /// Handed out for a registration; it carries nothing of its own.
    /// </summary>
    public class SubscriptionToken
    {
    }
}
