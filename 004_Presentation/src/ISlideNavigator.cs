/*
 * Extends ISlideSource with two int-indexed lookups that return a slide's AnswerControl.
 */
namespace Presentation { using System; using System.Drawing; using System.Text;
    public interface ISlideNavigator : ISlideSource { AnswerControl GetSlide(int index); AnswerControl GetSlideByIndex(int index); }
}
