/*
 * Declares a host for a slide and its chart, exposing option check boxes and AnswerControl areas
 * for title, notes, labels, values, page and chart.
 */
namespace Presentation { using System; using System.Drawing; using System.Text;
    /// <summary>
    /// Attach and Detach take the same controller and check box pair, while Bind takes an
    /// IActivatable.
    /// </summary>
    public interface ISlideHost { void Initialize(); IChartView ChartView { get; } void Attach(IPresentationController controller, IDetailsCheckBox checkBox); void Detach(IPresentationController controller, IDetailsCheckBox checkBox); void Bind(IActivatable activatable); IDetailsCheckBox PresenterOption { get; } AnswerControl SlideInfo { get; } IDetailsCheckBox TitleOption { get; } IDetailsCheckBox NotesOption { get; } IDetailsCheckBox LabelOption { get; } AnswerControl TitleInfo { get; } AnswerControl NotesInfo { get; } AnswerControl LabelInfo { get; } AnswerControl ValueInfo { get; } AnswerControl PageInfo { get; } AnswerControl ChartInfo { get; } }
}
