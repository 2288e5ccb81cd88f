/*
 * Extends IActivatable with AnswerControl properties for slide information and view information.
 */
namespace Presentation { using System; using System.Text;
    public interface IActivatableView : IActivatable { AnswerControl SlideInfo { get; } AnswerControl ViewInfo { get; } }
}
