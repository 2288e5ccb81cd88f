/*
 * Builds the HTML page for the question area and pushes it into the progress store's question
 * browser each time it is drawn. Start resolves the shared services, subscribes to four setting
 * keys on the message bus, wires the answer control's click and then draws an empty page.
 * ApplyQuestionType stores a clone of the question and renders it; setting changes redraw from
 * that stored clone, and Finish clears it. The page head either links a stylesheet found beside
 * the assembly or inlines styles built from the configuration store on every redraw.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

using log4net;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    /// <summary>
    /// Displays the question section
    /// </summary>
    public class QuestionPresenter2 : IQuestionRunner
    {
        #region Fields

        /// <summary>
        /// File name looked for in the assembly's folder; when present, its link replaces all the
        /// inline styles.
        /// </summary>
        private const string csCssClass = "OR360_Presentation.css";

        private ProgressStore _progressStore;
        private App.Reporting.IInvoker _configurationSource;
        private MessageBus _messageBus;
        private ConfigurationStore _configurationStore;
        private AnswerControl _answerControl;
        /// <summary>
        /// Whether the progress store is currently showing; starts false, so the first click shows.
        /// </summary>
        private bool _showing;
        /// <summary>
        /// The question drawn on the current page, or null after Finish; the setting handlers
        /// redraw only when it is set.
        /// </summary>
        private QuestionDefType questionDefType;

        #endregion

        #region AP - IQuestionRunner

        // provide logging capabilities
        private static readonly ILog _logger = LogManager.GetLogger(typeof(QuestionPresenter2));

        /// <summary>
        /// Must run before any other member, since every method uses the services and the answer
        /// control assigned here.
        /// </summary>
        public void Start()
        {
            _logger.Debug(LogMessages.Get(1936));

            _configurationSource = ServiceLocator.Get<App.Reporting.IInvoker>();
            _progressStore = ServiceLocator.Get<ProgressStore>();
            _messageBus = ServiceLocator.Get<MessageBus>();
            _configurationStore = ServiceLocator.Get<ConfigurationStore>();

            // register events
            _messageBus.Subscribe(CommandSettings.TimeoutValueKey, new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnTimeoutValueChanged)).Invoke));
            _messageBus.Subscribe(CommandSettings.FontSizeKey, new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnFontSizeChanged)).Invoke));
            _messageBus.Subscribe(CommandSettings.ScaleKey, new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnScaleChanged)).Invoke));
            _messageBus.Subscribe(CommandSettings.BulletStyleKey, new EventHandler<EventArgs>(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnBulletStyleChanged)).Invoke));

            // Initialize runs before AnswerControl is read, so the handler is attached to the
            // control it provides.
            _progressStore.Initialize();
            _answerControl = _progressStore.AnswerControl;
            _answerControl.Clicked += new EventHandler(OnAnswerControlClicked);

            // Draws the page once with no question, so the browser holds an empty page until
            // ApplyQuestionType is called.
            Finish();
        }

        /// <summary>
        /// Does nothing, so the subscriptions and the click handler made in Start stay attached.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// User questions to be displayed based on the QuestionDef
        /// </summary>
        public void ApplyQuestionType(QuestionDefType question)
        {
            // A null question is rejected here; clearing the page goes through Finish.
            if (question == null) throw new ArgumentNullException(LogMessages.Get(22375));

            // The stored value is the result of ArrayHelper.Clone, not the caller's object,
            // and later redraws use it.
            questionDefType = (QuestionDefType) ArrayHelper.Clone(question);

            _logger.Debug(LogMessages.Get(22426) + question.QuestionType + LogMessages.Get(22511) +
                          questionDefType.Text);

            // Renders from the stored clone, the same object the setting handlers redraw from.
            BuildQuestionHtml(questionDefType);
        }

        public void Finish()
        {
            _logger.Debug(LogMessages.Get(22534));

            // Release the question
            BuildQuestionHtml(null);
            // Cleared after the empty page is drawn, so later setting changes leave the page
            // empty.
            questionDefType = null;
        }

        /// <summary>
        /// Builds the question visualiztion based on the given question def
        /// </summary>
        private void BuildQuestionHtml(QuestionDefType question)
        {
            StringBuilder content = new StringBuilder();
            BuildQuestionHtml(content, question);

            string questionSectionHTML = content.ToString();
            // Replaces the browser's whole content; nothing is appended to an earlier page.
            _progressStore.QuestionBrowser.HtmlContent = questionSectionHTML;
        }

        private void OnAnswerControlClicked(object sender, EventArgs e)
        {
            // Alternates on each click: Show(true) on the first, Hide on the second, and so on.
            if (!_showing)
            {
                _progressStore.Show(true);
            }
            else
            {
                _progressStore.Hide();
            }

            // Flipped after the call, so if Show or Hide throws the flag keeps its old value.
            _showing = !_showing;
        }

        /// <summary>
        /// Builds the html that will display the question section 
        ///  It contains the question (if any) and the answers (if any).
        /// </summary>
        private void BuildQuestionHtml(StringBuilder builder, QuestionDefType question)
        {
            builder.AppendLine(LogMessages.Get(22611));
            builder.AppendLine(LogMessages.Get(22831));
            
            // The head is built before the body, and the CSS part of it is recomputed from the
            // current settings on every call.
            GenerateHeadHtml(builder);
            GenerateBodyHtml(builder, question);

            builder.Append(@"</html>");
        }

        private void GenerateHeadHtml(StringBuilder builder)
        {
            StringBuilder _ = builder.AppendLine(@"<head>");
            StringBuilder __ = builder.AppendLine(@"<title></title>");

            StringBuilder ___ = builder.AppendLine(BuildHeadHtmlCssPortion());
            StringBuilder ____ = builder.AppendLine(LogMessages.Get(22977));

            StringBuilder _____ = builder.AppendLine(@"</head>");
        }

        private void GenerateBodyHtml(StringBuilder builder, QuestionDefType question)
        {
            StringBuilder _ = builder.AppendLine(@"<body>");
            StringBuilder container = builder.AppendLine(LogMessages.Get(23143));

            // With a null question the body holds only the opening and closing container lines.
            if (question != null)
            {
                AppendQuestionText(builder, question);

                // Answers are listed only when QuestionType equals the name of the MultipleChoice
                // member; for any other type just the text is shown.
                if (question.QuestionType == QuestionTypeEnum.MultipleChoice.ToString())
                {
                    AppendAnswers(builder, question);
                }
            }

            builder.AppendLine(LogMessages.Get(23198));
            StringBuilder __ = builder.AppendLine(@"</body>");
        }

        /// <summary>
        /// Adds the question text
        /// </summary>
        private void AppendQuestionText(StringBuilder builder, QuestionDefType question)
        {
            builder.Append(LogMessages.Get(23226));
            // Question text passes through HtmlEscape before it enters the markup; a null Text
            // throws there.
            builder.Append(HtmlEscape(question.Text));
            builder.AppendLine(LogMessages.Get(23198));
        }

        /// <summary>
        /// Adds the answers, each one with its bullet
        /// </summary>
        private void AppendAnswers(StringBuilder builder, QuestionDefType question)
        {
            builder.AppendLine(LogMessages.Get(23275));

            // Read on every build, so a new bullet style shows on the next redraw without other
            // changes.
            string bulletStyle = _configurationStore.GetString(CommandSettings.BulletStyleKey);
            AnswerParser bullets = AnswerParser.Parse(bulletStyle);

            // Runs i from 1 to Answers.Length so GetBullet gets 1-based positions, while Answers
            // is read at i - 1; with three answers, bullets 1, 2, 3 go with Answers[0], [1], [2].
            // An empty array yields only the opening and closing list lines.
            for (int i = 1; i <= question.Answers.Length; i++)
            {
                builder.AppendLine(LogMessages.Get(23324));

                string bullet = bullets.GetBullet(i);
                builder.AppendLine(LogMessages.Get(23333) + bullet + LogMessages.Get(23388));

                AnswerDefType ad = question.Answers[i - 1];
                // Answer text is escaped like the question text, so a null answer Text throws.
                builder.AppendLine(LogMessages.Get(23399) + HtmlEscape(ad.Text) + LogMessages.Get(23388));

                builder.AppendLine(LogMessages.Get(23408));
            }

            builder.AppendLine(LogMessages.Get(23419));
        }

        /// <summary>
        /// Performs seven Replace calls in a fixed order, each on the output of the one before, so
        /// text inserted by an early replacement is seen by later ones. The last four all map to
        /// the same replacement string. Calling Replace on a null text throws
        /// NullReferenceException.
        /// </summary>
        private static string HtmlEscape(string text)
        {
            text = text.Replace(LogMessages.Get(23436), LogMessages.Get(23439));
            text = text.Replace(LogMessages.Get(23450), LogMessages.Get(23453));
            text = text.Replace(LogMessages.Get(23462), LogMessages.Get(23465));
            text = text.Replace(LogMessages.Get(23474), LogMessages.Get(23479));
            text = text.Replace(LogMessages.Get(23488), LogMessages.Get(23479));
            text = text.Replace(LogMessages.Get(23491), LogMessages.Get(23479));
            text = text.Replace(LogMessages.Get(23494), LogMessages.Get(23479));
            return text;
        }

        /// <summary>
        /// Builds the customization for the headend portion of the HTML with CSS
        /// </summary>
        private string BuildHeadHtmlCssPortion()
        {
            StringBuilder builder = new StringBuilder();

            // External stylesheets
            string assemblyLocation = AssemblyPaths.PathForAssembly(typeof(QuestionPresenter2).Assembly, false);
            string cssPath = assemblyLocation + Path.DirectorySeparatorChar + csCssClass;
            // The stylesheet link and the inline styles are exclusive: once the file exists, the
            // configured size, color and scale no longer affect the page.
            if (File.Exists(cssPath))
            {
                builder.AppendLine(LogMessages.Get(24557) + cssPath + LogMessages.Get(24648));
            }
            else
            {
                _logger.Debug(LogMessages.Get(23542));
                builder.AppendLine(LogMessages.Get(23680));

                float fontSize = _configurationStore.GetFloat(CommandSettings.FontSizeKey);
                // The value written into the color declarations is read under TimeoutValueKey,
                // which is also why OnTimeoutValueChanged redraws the page.
                string fontColor = _configurationStore.GetString(CommandSettings.TimeoutValueKey);
                float imageBackgroundOpacity = _configurationStore.GetFloat(CommandSettings.ScaleKey);
                // Writes one minus the stored scale; for a scale of 0.25 the value written is
                // 0.75.
                float inverseOpacity = 1f - imageBackgroundOpacity;
                // Formatted with the invariant culture so the decimal separator is always a dot,
                // giving "0.75" in any locale.
                string imageBackgroundOpacityImportant = inverseOpacity.ToString(CultureInfo.InvariantCulture);

                builder.AppendLine(LogMessages.Get(23727));
                builder.AppendLine(LogMessages.Get(23740));
                builder.AppendLine(LogMessages.Get(23773));
                string opacity = LogMessages.Get(23808) + imageBackgroundOpacityImportant + LogMessages.Get(23879);
                builder.AppendLine(opacity);
                builder.AppendLine(LogMessages.Get(23884));

                builder.AppendLine(LogMessages.Get(23887));
                // The same color and size pair is written into three separate rule blocks here and
                // below; all three read the same local values.
                builder.AppendLine(LogMessages.Get(23916) + fontColor + LogMessages.Get(23945));
                builder.AppendLine(LogMessages.Get(23948) + fontSize.ToString(CultureInfo.InvariantCulture) + LogMessages.Get(23973));
                builder.AppendLine(LogMessages.Get(23980));
                builder.AppendLine(LogMessages.Get(24005));
                builder.AppendLine(LogMessages.Get(24050));
                builder.AppendLine(LogMessages.Get(24089));

                builder.AppendLine(LogMessages.Get(24096));
                builder.AppendLine(LogMessages.Get(24131));
                builder.AppendLine(LogMessages.Get(24168));
                builder.AppendLine(LogMessages.Get(24089));

                builder.AppendLine(LogMessages.Get(24211));
                builder.AppendLine(LogMessages.Get(24234));
                builder.AppendLine(LogMessages.Get(23916) + fontColor + LogMessages.Get(23945));
                builder.AppendLine(LogMessages.Get(23948) + fontSize.ToString(CultureInfo.InvariantCulture) + LogMessages.Get(23973));
                builder.AppendLine(LogMessages.Get(24089));

                builder.AppendLine(LogMessages.Get(24269));
                builder.AppendLine(LogMessages.Get(23884));

                builder.AppendLine(LogMessages.Get(24302));
                builder.AppendLine(LogMessages.Get(23916) + fontColor + LogMessages.Get(23945));
                builder.AppendLine(LogMessages.Get(23948) + fontSize.ToString(CultureInfo.InvariantCulture) + LogMessages.Get(23973));
                builder.AppendLine(LogMessages.Get(24357));
                builder.AppendLine(LogMessages.Get(24398));
                builder.AppendLine(LogMessages.Get(24437));
                builder.AppendLine(LogMessages.Get(24482));
                builder.AppendLine(LogMessages.Get(24513));
                builder.AppendLine(LogMessages.Get(23884));

                builder.AppendLine(LogMessages.Get(24540));
            }

            return builder.ToString();
        }

        private void RefreshQuestions()
        {
            _logger.Debug(LogMessages.Get(24657));
            // Redraws from the stored question without cloning it again; with no question set,
            // nothing is drawn.
            if (questionDefType != null)
            {
                BuildQuestionHtml(questionDefType);
            }
        }

        private void ReloadQuestionForBulletStyle()
        {
            _logger.Debug(LogMessages.Get(24881));
            if (questionDefType != null)
            {
                // Goes through ApplyQuestionType, so the stored question is cloned again, logged
                // and then rendered.
                ApplyQuestionType(questionDefType);
            }
        }

        private void ReloadQuestionForScale()
        {
            _logger.Debug(LogMessages.Get(25127));
            if (questionDefType != null)
            {
                ApplyQuestionType(questionDefType);
            }
        }

        /// <summary>
        /// Runs when the TimeoutValueKey setting changes, which supplies the color value, so the
        /// page is rebuilt with it.
        /// </summary>
        private void OnTimeoutValueChanged(object sender, EventArgs e)
        {
            RefreshQuestions();
        }

        private void OnFontSizeChanged(object sender, EventArgs e)
        {
            RefreshQuestions();
        }

        /// <summary>
        /// Scale and bullet-style changes re-apply the question, while font size and color changes
        /// only redraw it.
        /// </summary>
        private void OnScaleChanged(object sender, EventArgs e)
        {
            ReloadQuestionForScale();
        }

        private void OnBulletStyleChanged(object sender, EventArgs e)
        {
            ReloadQuestionForBulletStyle();
        }

        #endregion
    }
}
