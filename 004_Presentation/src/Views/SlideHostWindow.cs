/*
 * The presentation host: four options, each showing one detail panel (the question bank, the
 * results chart, the control panel, the remote pad), and the status links of the connections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Presentation
{
    public class SlideHostWindow : WindowForm, ISlideHost, IWindowState
    {
        private readonly Panel detailArea = new Panel { Dock = DockStyle.Fill };
        private readonly Dictionary<IDetailsCheckBox, Control> details = new Dictionary<IDetailsCheckBox, Control>();
        private readonly DetailsCheckBox presenterOption = new DetailsCheckBox("Question bank");
        private readonly DetailsCheckBox titleOption = new DetailsCheckBox("Results chart");
        private readonly DetailsCheckBox notesOption = new DetailsCheckBox("Control panel");
        private readonly DetailsCheckBox labelOption = new DetailsCheckBox("Remote pad");
        private readonly AnswerControl slideInfo = new AnswerControl("Go to the quiz view");
        private readonly AnswerControl valueInfo = new AnswerControl("Show the quiz view");
        private readonly AnswerControl pageInfo = new AnswerControl(string.Empty);
        private readonly AnswerControl chartInfo = new AnswerControl(string.Empty);
        private QuestionBankView questionBank;

        public SlideHostWindow()
            : base("Question bank and live poll", 900, 560)
        {
            Location = new System.Drawing.Point(120, 80);
            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            foreach (DetailsCheckBox option in new[] { presenterOption, titleOption, notesOption, labelOption })
                options.Controls.Add(option.Control);
            FlowLayoutPanel status = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 26 };
            foreach (AnswerControl info in new[] { slideInfo, valueInfo, pageInfo, chartInfo })
                status.Controls.Add(info.Control);
            Controls.Add(detailArea);
            Controls.Add(status);
            Controls.Add(options);
        }

        /// <summary>
        /// The panel an option shows; an option without a panel shows none.
        /// </summary>
        public void AddDetail(IDetailsCheckBox option, Control panel)
        {
            details[option] = panel;
            panel.Dock = DockStyle.Fill;
            panel.Visible = false;
            detailArea.Controls.Add(panel);
            questionBank = panel as QuestionBankView ?? questionBank;
        }

        public void Initialize()
        {
            foreach (Control panel in details.Values)
                panel.Visible = false;
        }

        public IChartView ChartView
        {
            get { return this; }
        }

        public void Attach(IPresentationController controller, IDetailsCheckBox checkBox)
        {
            Control panel;
            if (details.TryGetValue(checkBox, out panel))
                panel.Visible = true;
        }

        public void Detach(IPresentationController controller, IDetailsCheckBox checkBox)
        {
            Control panel;
            if (details.TryGetValue(checkBox, out panel))
                panel.Visible = false;
        }

        public void Bind(IActivatable activatable)
        {
            if (activatable != null)
                activatable.Activate();
        }

        public IDetailsCheckBox PresenterOption { get { return presenterOption; } }
        public IDetailsCheckBox TitleOption { get { return titleOption; } }
        public IDetailsCheckBox NotesOption { get { return notesOption; } }
        public IDetailsCheckBox LabelOption { get { return labelOption; } }
        public AnswerControl SlideInfo { get { return slideInfo; } }
        public AnswerControl ValueInfo { get { return valueInfo; } }
        public AnswerControl PageInfo { get { return pageInfo; } }
        public AnswerControl ChartInfo { get { return chartInfo; } }

        /// <summary>
        /// Not shown: no presenter uses them.
        /// </summary>
        public AnswerControl TitleInfo { get { return null; } }
        public AnswerControl NotesInfo { get { return null; } }
        public AnswerControl LabelInfo { get { return null; } }

        /// <summary>
        /// A question of the question bank is chosen.
        /// </summary>
        public bool IsValidQuestionBankSelected
        {
            get { return questionBank != null && questionBank.QuestionList.SelectedNodes.Count > 0; }
        }

        /// <summary>
        /// The question page window is shown.
        /// </summary>
        public bool IsSessionReady()
        {
            return ServiceLocator.Resolve<ProgressStore>().ChartView.Visible;
        }

        /// <summary>
        /// The results chart window is shown.
        /// </summary>
        public bool CheckWindowState()
        {
            return ServiceLocator.Resolve<IChartLabelView>().ChartView.Visible;
        }
    }
}
