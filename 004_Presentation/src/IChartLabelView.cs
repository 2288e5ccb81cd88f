/*
 * Declares a view that shows or clears label and value strings for a chart series in a given
 * format.
 */
namespace Presentation { using System; using System.Collections.Generic; using System.Text; using System.Drawing;
    public interface IChartLabelView { void Initialize(); IChartView ChartView { get; } void ShowLabels(ChartSeries series, string[] labels, string[] values, SelnoNia.Application_Core.ChartValueLabelFormat valueFormat); void SetSeries(ChartSeries series); void ClearLabels(); }
}
