/*
 * Holds a service base address and a write-only API key.
 */
using System;

namespace App.Reporting
{
    public interface IEndpointSettings
    {
        Uri BaseAddress { get; set; }
        string ApiKey { set; }
    }
}
