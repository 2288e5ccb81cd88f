using System;

namespace SelnoNia.ORBackend.DTO.ResponseLive.Session
{
    /// <summary>
    /// What a new session offers; BASIC is always set, the others are added to it.
    /// </summary>
    [Flags]
    public enum SessionAttributesDTO
    {
        BASIC = 1,
        SMS = 2,
        MULTIPLE_CHOICE = 4,
        MC_MODE = 8,
        FREE_RESPONSE = 16,
        ANONYMOUS = 32,
    }
}
