namespace SelnoNia.Desktop_Core.Module.Session.Merge
{
    /// <summary>
    /// How sessions are merged: the same questions asked of other participants (by question), or
    /// the same participants answering other questions (by participant).
    /// </summary>
    public enum SessionMergeType
    {
        MergeByQuestion,
        MergeByParticipant,
    }
}
