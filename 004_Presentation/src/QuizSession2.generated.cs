/*
 * Drives a results chart for one question at a time. LoadAnswers builds zero-count bars labelled
 * with each answer's text and starts a timer. The response callbacks only raise a flag, and each
 * timer tick redraws the bars from the request's answer counts when that flag is set. EndSession
 * stops the timer, draws the final counts and, with caching enabled, can make the chart visible
 * before dropping the request. Initialize must run first: it resolves every collaborator and wires
 * visibility both ways between the view and the session's chart state, while syncRoot guards the
 * current request and timer against ticks.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Presentation
{
    public class QuizSession2
    {
        private QuizSession session;
        private App.Reporting.IInvoker configurationSource;
        private IChartController chartController;
        private IChartLabelView chartLabelView;
        private ClientSession clientSession;
        private ConfigurationStore configurationStore;
        /// <summary>
        /// Replaced on each chart-showing LoadAnswers call; only the latest timer is held here, and
        /// that is the one EndSession stops.
        /// </summary>
        private App.Reporting.ITimerHandle refreshTimer;
        /// <summary>
        /// Set by any response callback and cleared by RefreshChart, so ticks skip redrawing when
        /// nothing has arrived.
        /// </summary>
        private bool hasNewResponses;
        /// <summary>
        /// Non-null from LoadAnswers until EndSession; ticks and EndSession do nothing with it
        /// while null.
        /// </summary>
        private App.Reporting.ISyncVisitor currentRequest;
        /// <summary>
        /// Static, so it is assigned on first use in LoadAnswers and then shared by every instance.
        /// </summary>
        private static Converter<SelnoNia.Application_Core.XML.Binding.AnswerDefType, string> answerTextConverter;
        private object syncRoot = new object();

        public QuizSession2()
        {
        }
        private static readonly ILog Log =
            LogManager.GetLogger(typeof(QuizSession2));
        /// <summary>
        /// Period passed to CreateTimer, giving at most one redraw per interval.
        /// </summary>
        private static int refreshInterval = 500;

        /// <summary>
        /// Must be called before any other member, since the fields it fills are used elsewhere
        /// without null checks. Subscribing to the session's chart state is done last and also
        /// resets that state to hidden.
        /// </summary>
        public void Initialize()
        {
            Log.Debug(LogMessages.Get(1936));
            configurationSource =
                ServiceLocator.Resolve<
                    App.Reporting.IInvoker>();
            session =
                ServiceLocator.Resolve<
                    QuizSession>();
            chartController =
                ServiceLocator.Resolve<
                    IChartController>();
            chartLabelView =
                ServiceLocator.Resolve<
                    IChartLabelView>();
            configurationStore =
                ServiceLocator.Resolve<
                    ConfigurationStore>();
            clientSession =
                ServiceLocator.Resolve<
                    ClientSession>();
            chartLabelView.ChartView.StateChanged +=
                new EventHandler<StateChangedArgs>(
                    DelegateConverter.Wrap<object,
                        StateChangedArgs>(this.OnChartViewStateChanged).Invoke);
            ((IConnection) clientSession).ConnectionChanged +=
                new EventHandler<EventArgs>(
                    DelegateConverter.Wrap<object, EventArgs>(this
                        .OnConnectionChanged).Invoke);
            SubscribeToChartState();
        }

        /// <summary>
        /// With caching enabled, a connection change hides the chart if it is visible; otherwise it
        /// only logs the current visibility.
        /// </summary>
        private void OnConnectionChanged(object sender, EventArgs e)
        {
            bool cachingEnabled = configurationStore.GetBool(CommandSettings.EnableCachingKey);
            if (cachingEnabled)
            {
                if (chartLabelView.ChartView.IsVisible)
                {
                    Log.Debug(
                        LogMessages.Get(26011));
                    chartLabelView.ChartView.IsVisible =
                        false;
                    return;
                }

                Log.Debug(
                    LogMessages.Get(26159));
                return;
            }

            Log.Debug(
                LogMessages.Get(26323) +
                chartLabelView.ChartView.IsVisible);
        }

        public void LoadAnswers(App.Reporting.ISyncVisitor request,
            SelnoNia.Application_Core.XML.Binding.QuestionDefType question)
        {
            Log.Debug(LogMessages.Get(26549));
            // Applied on every call, before the lock and whether or not a chart is shown.
            string bulletStyle = configurationStore.GetString(CommandSettings.BulletStyleKey);
            AnswerParser.SetBulletStyle(bulletStyle);
            lock (syncRoot)
            {
                currentRequest = request;
                // Both flags must be true; ShowChart true with CollectResponses false takes the
                // else branch and clears the labels. ShowChart is the question config's seventh
                // option, which QuestionPresenter3 sets for a chart and 002 names IsHidden.
                if (currentRequest.Settings.Question.IsHidden &&
                    request.Settings.CollectResponses)
                {
                    Log.Debug(
                        LogMessages.Get(26620));
                    // One zero count per answer, so four answers give bars [0,0,0,0] that line up
                    // with the labels by index.
                    int[] counts = new int[question.Answers.Length];
                    ChartSeries series = new ChartSeries(counts);
                    List<SelnoNia.Application_Core.XML.Binding.AnswerDefType> answers =
                        new List<SelnoNia.Application_Core.XML.Binding.AnswerDefType>(
                            question.Answers);
                    if (answerTextConverter == null)
                    {
                        answerTextConverter = GetAnswerText;
                    }

                    List<string> texts = answers.ConvertAll(answerTextConverter);
                    string[] labels = texts.ToArray();
                    chartController.ShowLabels(series, labels);
                    if (refreshTimer != null)
                    {
                        refreshTimer.Stop();
                    }
                    refreshTimer =
                        configurationSource.Subscribe(
                            refreshInterval, OnRefreshTimerTick);
                    refreshTimer.Start();
                }
                else
                {
                    Log.Debug(
                        LogMessages.Get(26766) +
                        currentRequest.Settings.Question.IsHidden +
                        LogMessages.Get(26885) +
                        currentRequest.Settings.CollectResponses);
                    chartController.ClearLabels();
                }
            }
        }

        /// <summary>
        /// The chart test reads ShowChart from the stored request but CollectResponses from the
        /// argument.
        /// </summary>
        public void EndSession(App.Reporting.ISyncVisitor request)
        {
            Log.Debug(LogMessages.Get(26914));
            lock (syncRoot)
            {
                // Null when no question is open, so a repeated call does nothing.
                if (currentRequest != null)
                {
                    if (currentRequest.Settings.Question.IsHidden &&
                        request.Settings.CollectResponses)
                    {
                        refreshTimer.Stop();
                        // Draws the final counts unconditionally, even if no new response was
                        // flagged since the last tick.
                        RefreshChart();
                        bool cachingEnabled = configurationStore.GetBool(CommandSettings.EnableCachingKey);
                        // Reveals the chart only when caching is on and it is hidden; any other
                        // combination leaves visibility unchanged and logs it.
                        if (cachingEnabled && !chartLabelView.ChartView.IsVisible)
                        {
                            Log.Debug(
                                LogMessages.Get(26985));
                            chartLabelView.ChartView.IsVisible =
                                true;
                        }
                        else
                        {
                            Log.Debug(
                                LogMessages.Get(27145) + cachingEnabled +
                                LogMessages.Get(27234) +
                                chartLabelView.ChartView.IsVisible +
                                LogMessages.Get(27301));
                        }
                    }

                    currentRequest = null;
                }
            }
        }

        /// <summary>
        /// Like the rejected and timed-out callbacks, this only flags that counts changed; the
        /// redraw waits for the next tick, so a burst of responses costs one refresh.
        /// </summary>
        public void OnResponseAccepted(SelnoNia.Application_Core.XML.Binding.ResponseType response,
            App.Reporting.ISyncVisitor request)
        {
            Log.Debug(LogMessages.Get(27390));
            hasNewResponses = true;
        }

        public void OnResponseRejected(SelnoNia.Application_Core.XML.Binding.ResponseType response,
            App.Reporting.ISyncVisitor request)
        {
            Log.Debug(LogMessages.Get(27497));
            hasNewResponses = true;
        }

        public void OnResponseTimedOut(SelnoNia.Application_Core.XML.Binding.ResponseType response,
            App.Reporting.ISyncVisitor request)
        {
            Log.Debug(LogMessages.Get(27596));
            hasNewResponses = true;
        }

        /// <summary>
        /// Registers for session chart-state changes, then sets that state to hidden.
        /// </summary>
        private void SubscribeToChartState()
        {
            session.ChartState.Changed +=
                DelegateConverter.Wrap<object, EventArgs>(
                    this.OnSessionChartStateChanged).Invoke;
            session.ChartState.IsChartVisible = false;
        }

        /// <summary>
        /// Session-to-view direction of the visibility sync.
        /// </summary>
        private void ApplySessionChartState()
        {
            Log.Debug(
                LogMessages.Get(27695) +
                session.ChartState.IsChartVisible);
            chartLabelView.ChartView.IsVisible =
                session.ChartState.IsChartVisible;
        }

        /// <summary>
        /// View-to-session direction; with both directions wired, a change on either side is copied
        /// to the other.
        /// </summary>
        private void ApplyViewChartState(StateChangedArgs args)
        {
            Log.Debug(
                LogMessages.Get(27827) +
                args.IsVisible);
            session.ChartState.IsChartVisible =
                args.IsVisible;
        }

        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            lock (syncRoot)
            {
                // Skips the redraw when no question is open or nothing has arrived since the last
                // refresh.
                if (currentRequest != null && hasNewResponses)
                {
                    RefreshChart();
                }
            }
        }

        /// <summary>
        /// Callers hold syncRoot and have a non-null currentRequest. Passes true to
        /// GetAnswerCounts, then clears the flag so later ticks stay idle until another response
        /// arrives.
        /// </summary>
        private void RefreshChart()
        {
            bool includeAll = true;
            int[] counts = currentRequest.GetSelectedIndexes(includeAll);
            ChartSeries series = new ChartSeries(counts);
            chartController.SetSeries(series);
            hasNewResponses = false;
        }

        private void OnChartViewStateChanged(object sender, StateChangedArgs args)
        {
            ApplyViewChartState(args);
        }

        /// <summary>
        /// Supplies the bar label for each answer in LoadAnswers.
        /// </summary>
        private static string GetAnswerText(SelnoNia.Application_Core.XML.Binding.AnswerDefType answer)
        {
            return answer.Text;
        }

        private void OnSessionChartStateChanged(object sender, EventArgs args)
        {
            ApplySessionChartState();
        }
    }
}
