/*
 * Adds Reset to the presentation controller's show, hide, start and stop contract.
 */
namespace Presentation { using System; using System.Text; using System.Drawing;
    public interface IPresentationRemote : IPresentationController { void Reset(); }
}
