/*
 * Declares a status with a StatusChanged event, a Refresh method and a settable IsEnabled flag.
 */
namespace Presentation { using System;
    public interface IStatusSource { event EventHandler StatusChanged; void Refresh(); bool IsEnabled { get; set; } }
}
