/*
 * The results chart: one horizontal bar per answer with its label and value text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelnoNia.Application_Core;

namespace Presentation
{
    public class ChartWindow : WindowForm, IChartLabelView, IResultsView, IActivatable
    {
        private string[] labels = new string[0];
        private string[] values = new string[0];
        private int[] bars = new int[0];

        public ChartWindow()
            : base("Results", 560, 420)
        {
            Location = new Point(600, 140);
            DoubleBuffered = true;
            BackColor = Color.White;
            ResizeRedraw = true;
        }

        public void Initialize()
        {
            ClearLabels();
        }

        public IChartView ChartView
        {
            get { return this; }
        }

        public void ShowLabels(ChartSeries series, string[] labels, string[] values, ChartValueLabelFormat valueFormat)
        {
            this.labels = labels;
            this.values = values;
            bars = series.Values;
            Text = "Results (" + valueFormat + ")";
            Invalidate();
        }

        public void SetSeries(ChartSeries series)
        {
            bars = series.Values;
            Invalidate();
        }

        public void ClearLabels()
        {
            labels = new string[0];
            values = new string[0];
            bars = new int[0];
            Invalidate();
        }

        public IActivatable Activatable
        {
            get { return this; }
        }

        public void ShowPresentation()
        {
            Show();
        }

        public void HidePresentation()
        {
            Hide();
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int count = Math.Min(labels.Length, bars.Length);
            if (count == 0)
                return;
            int max = 1;
            foreach (int bar in bars)
                max = Math.Max(max, bar);
            int rowHeight = Math.Min(40, (ClientSize.Height - 20) / count);
            int labelWidth = ClientSize.Width / 3;
            int barSpace = ClientSize.Width - labelWidth - 70;
            for (int i = 0; i < count; i++)
            {
                int top = 10 + i * rowHeight;
                e.Graphics.DrawString(labels[i], Font, Brushes.Black, new RectangleF(5, top, labelWidth - 10, rowHeight));
                int width = barSpace * bars[i] / max;
                e.Graphics.FillRectangle(Brushes.SteelBlue, labelWidth, top, width, rowHeight - 6);
                if (i < values.Length)
                    e.Graphics.DrawString(values[i], Font, Brushes.Black, labelWidth + width + 5, top);
            }
        }
    }
}
