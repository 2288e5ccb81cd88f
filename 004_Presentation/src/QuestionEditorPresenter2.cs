/*
 * Edits one survey question through a shared edit model. LoadQuestion binds a question and its
 * document, fills in the question text and, for multiple choice, builds one row per answer plus a
 * trailing placeholder "add" row. Handlers on the model's cells, combo box and row controls send
 * every edit through document.Modify instead of writing straight onto the question. Several fields
 * track the add row: ResetAddRow clears them and AppendAddRow fills them again. Initialize must
 * run before any other member, because it creates the model and binder that everything else uses.
 */
using System;
using System.Collections.Generic;
using log4net;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    public class QuestionEditorPresenter2
    {
        /// <summary>
        /// Row cap that only AppendAddRow checks. It counts the add row too, so once the model
        /// holds this many rows no placeholder is appended and no more answers can be added.
        /// </summary>
        private const int MaxAnswerRows = 10;

        /// <summary>
        /// Raised only by QuestionText_TextChanged. Answer, points and type edits do not raise it.
        /// </summary>
        public delegate void QuestionChangedHandler(QuestionDefType Question);
        public QuestionChangedHandler QuestionChanged;

        private QuestionBinder binder;
        /// <summary>
        /// Model rows line up by index with question.Answers for the real answers, and the add row,
        /// when present, is always the last row.
        /// </summary>
        private QuestionEditModel model;
        private App.Reporting.IInvoker dispatcher;

        /// <summary>
        /// Non-null exactly while an add row is registered. RemoveAnswer checks it for null to
        /// decide whether a new add row must be appended.
        /// </summary>
        private EventHandler addRowClickHandler;
        private ChoiceLabel addRowLabel;
        private TextCell addRowTextCell;
        private TextCell addRowPointsCell;
        private AnswerRowControl addRowControl;
        /// <summary>
        /// Points cell of the row before the last one, meaning the last real answer while an add
        /// row exists. OnTabOut compares against it.
        /// </summary>
        private ControlPanelState lastPointsCell;

        /// <summary>
        /// Null until LoadQuestion and again after ClearQuestion. Every edit handler checks it and
        /// ignores events while it is null.
        /// </summary>
        private QuestionDefType question;
        private IDocument<ORQuestionList> document;
        /// <summary>
        /// Starts true. Of the handlers, only AddRow_Clicked reads it; other edits are blocked
        /// through the cells' Editable flags that SetEnabled sets.
        /// </summary>
        private bool enabled = true;

        private static readonly ILog log = LogManager.GetLogger(typeof(QuestionEditorPresenter2));

        /// <summary>
        /// The model must be resolved before the binder is built and before any handler is
        /// attached, because both read model members.
        /// </summary>
        public void Initialize()
        {
            log.Debug("ElementEditor constructor");

            dispatcher = ServiceLocator.GetInstance<App.Reporting.IInvoker>();
            model = ServiceLocator.GetInstance<QuestionEditModel>();

            binder = new QuestionBinder(model);
            binder.Initialize();

            InitQuestionTypeCombo();
            model.QuestionTextCell.TextChanged += new EventHandler(QuestionText_TextChanged);
            // Both callbacks return whether the key was handled. OnEnterAnswers always returns
            // true, and OnTabOut returns true only for the last real points cell.
            model.SetEnterAnswersHandler(new Func<ControlPanelState, bool>(OnEnterAnswers));
            model.SetTabOutHandler(new Func<ControlPanelState, bool>(OnTabOut));
        }

        /// <summary>
        /// The new multiple-choice question has placeholder text, default properties and one
        /// placeholder answer. It is attached to no document; it reaches the editor only through
        /// LoadQuestion. Enum.GetName gives the same string as the ToString comparisons used
        /// elsewhere.
        /// </summary>
        public QuestionDefType CreateQuestion()
        {
            QuestionDefType question = new QuestionDefType
            {
                Text = CommandKind.Enter_Question_Text, 
                QuestionType = Enum.GetName(typeof(QuestionTypeEnum), QuestionTypeEnum.MultipleChoice),
                Anonymous = false,                
            };

            SetDefaultQuestionProperties(question);

            AddDefaultAnswerRow(question);
            return question;            
        }

        /// <summary>
        /// Replaces Answers with a one-element array, so during a type switch any earlier answers
        /// are dropped.
        /// </summary>
        private void AddDefaultAnswerRow(QuestionDefType question)
        {
            var newAnswer = new AnswerDefType
                                {
                                    Text = CommandKind.Enter_Answer_Text
                                };

            question.Answers = new[] { newAnswer };
        }

        /// <summary>
        /// The handler compares the selected item's string, not its index, so the order of these
        /// items does not matter.
        /// </summary>
        private void InitQuestionTypeCombo()
        {
            model.QuestionTypeCombo.AddItem(App.Reporting.UiStrings.Multiple_Choice);
            model.QuestionTypeCombo.AddItem(App.Reporting.UiStrings.Free_Text);
            model.QuestionTypeCombo.SelectedIndexChanged += cbQuestionType_SelectedIndexChanged;
        }

        /// <summary>
        /// LoadQuestion clears the question before it sets SelectedItem, so the null check drops
        /// this event on every load. After a type switch, the question is rebound so the binder
        /// sees its new state.
        /// </summary>
        private void cbQuestionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            log.Debug("Question type selection changed, index=" + model.QuestionTypeCombo.SelectedIndex);
            String selectedQuestionType = (String) model.QuestionTypeCombo.SelectedItem;
            if(question == null)
            {
                log.Debug("No question set yet => ignored");
                return;
            }
            if (selectedQuestionType == App.Reporting.UiStrings.Multiple_Choice)
            {
                log.Debug("Multiple_Choice !!");
                QuestionTypeChangedToMultipleChoice();
            }
            else if (selectedQuestionType == App.Reporting.UiStrings.Free_Text)
            {
                log.Debug("Free_Text !!");
                QuestionTypeChangedToFreeText();
            }
            else
            {
                // Any item other than the two added by InitQuestionTypeCombo ends here.
                throw new Exception("Unknow question type selected " + selectedQuestionType);
            }
            binder.Bind(question, document);
        }

        /// <summary>
        /// Only multiple-choice and free-text questions are accepted; PriorityRanking, which
        /// OnEnterAnswers and SetEnabled also treat as having answers, throws here. Null arguments
        /// throw before any state changes.
        /// </summary>
        public void LoadQuestion(QuestionDefType question, IDocument<ORQuestionList> list)
        {
            if (question == null)
            {
                throw new ArgumentNullException("question");                
            }
            if (list == null)
            {
                throw new ArgumentNullException("list");                
            }

            // Setting the combo below raises its SelectedIndexChanged, which must not retype the
            // question shown before.
            this.question = null;
            if (question.QuestionType == QuestionTypeEnum.MultipleChoice.ToString()) 
            {
                AnswerDefType[] answers = question.Answers;
                // The joined answer texts and points are used only in the debug message.
                String answerString = StringUtils.Join(answers, item => item.Text);
                String pointsString  = StringUtils.Join(answers, item => item.Points);
                log.Debug("Editing question " + question.Text +
                    " , answers= '" + answerString +
                    "' , points=" + pointsString);
                model.QuestionTypeCombo.SelectedItem = App.Reporting.UiStrings.Multiple_Choice;
            }
            else if (question.QuestionType == QuestionTypeEnum.FreeText.ToString()) 
            {
                log.Debug("Editing free text question " + question.Text);
                model.QuestionTypeCombo.SelectedItem = App.Reporting.UiStrings.Free_Text;
            }
            else
            {
                throw new ArgumentException("Illegal question type: " + question.QuestionType);
            }

            this.question = question;
            this.document = list;
            binder.Bind(question, list);
            // Because question is already set, a TextChanged raised here reaches ModifyQuestion,
            // which writes only if the sanitized text differs from question.Text.
            model.QuestionTextCell.Text = question.Text;
            // Rows and add-row fields are cleared before rebuilding, so a free-text question ends
            // with no rows at all.
            ClearAnswerRows();

            if (question.QuestionType == QuestionTypeEnum.MultipleChoice.ToString())
            {
                ShowAnswers(question);
            }
        }

        /// <summary>
        /// Only the question reference is dropped; the document, rows and binding stay as they
        /// were, and later edits are ignored.
        /// </summary>
        public void ClearQuestion()
        {
            question = null;
            log.Debug("Question cleared");
        }

        /// <summary>
        /// The retyping runs inside document.Modify, so the type, answers, defaults and rows all
        /// change within one modification.
        /// </summary>
        private void QuestionTypeChangedToMultipleChoice()
        {
            document.Modify(
                delegate(ORQuestionList list) { addMultipleChoice(list); }
            );
        }

        private void QuestionTypeChangedToFreeText()
        {
            document.Modify(
                delegate(ORQuestionList list) { addFreeText(list); }
            );
        }

        /// <summary>
        /// Defaults shared by new questions and both retyping paths: one response, no ranking,
        /// duplicates, categorizing, correct-answer flag or countdown.
        /// </summary>
        private void SetDefaultQuestionProperties(QuestionDefType question)
        {
            question.PrioRanking = false;
            question.MultipleResponses = 1;
            question.DuplicatesAllowed = false;
            question.Categorizing = false;
            question.CorrectAnswerInd = false;
			question.Countdown = 0;
        }

        /// <summary>
        /// After this, Answers is null rather than an empty array.
        /// </summary>
        private void RemoveAnswers()
        {
            ClearAnswerRows();
            document.Modify(
                delegate(ORQuestionList list) { clearAnswers(list); }
            );
        }

        /// <summary>
        /// The add-row fields must be reset together with the rows, or they would keep pointing at
        /// cells that no longer exist.
        /// </summary>
        private void ClearAnswerRows()
        {
            model.ClearAnswerRows();
            ResetAddRow();
        }

        /// <summary>
        /// Row i is filled from Answers[i] with its text and points, and non-add rows are created
        /// with false. Then the add row is appended and the remove buttons and letters are
        /// recomputed over the full row count.
        /// </summary>
        private void ShowAnswers(QuestionDefType questionDef)
        {
            AnswerDefType[] answers = question.Answers;
            for (int i = 0; i < answers.Length; i++)
            {
                AnswerDefType answer = answers[i];
                model.AddAnswerRow(answer, false);
                AttachAnswerRowHandlers(answer, i);
                TextCell answerCell = model.GetAnswerTextCell(i);
                answerCell.Text = answer.Text;
                TextCell pointsCell = model.GetPointsCell(i);
                pointsCell.Text = answer.Points.ToString();
            }
            AppendAddRow();
            UpdateRemoveButtons();
            UpdateChoiceLabels();
        }

        /// <summary>
        /// The closures capture the answer object, not the index. After rows shift, the handlers
        /// look up the current position through IndexOfAnswer.
        /// </summary>
        private void AttachAnswerRowHandlers(AnswerDefType answer, int index)
        {
            AnswerRowControl rowControl = model.GetAnswerRowControl(index);
            rowControl.RemoveClicked += delegate(object sender, EventArgs e) { RemoveAnswer(answer); };
            TextCell answerCell = model.GetAnswerTextCell(index);
            answerCell.TextChanged += delegate(object sender, EventArgs e) { OnAnswerTextChanged(answer); };
            TextCell pointsCell = model.GetPointsCell(index);
            pointsCell.TextChanged += delegate(object sender, EventArgs e) { OnAnswerPointsChanged(answer); };
        }

        /// <summary>
        /// One index is used for both the model and the answers array. With answers A, B, C plus
        /// the add row, removing B at index 1 leaves A, C and the add row still last.
        /// </summary>
        private void RemoveAnswer(AnswerDefType answer)
        {
            int index = model.IndexOfAnswer(answer);
            log.Debug("Removing answer '" + answer.Text + "' at index " + index);
            model.RemoveRowAt(index);
            document.Modify(
                delegate(ORQuestionList list)
                {
                    List<AnswerDefType> answers = new List<AnswerDefType>(question.Answers);
                    answers.RemoveAt(index);
                    question.Answers = answers.ToArray();
                }
            );
            // At the cap no add row exists. Removing an answer brings the row count below the cap,
            // so a placeholder is appended again, for example 10 answers, then 9, then 9 plus the
            // add row.
            if (addRowClickHandler == null)
            {
                AppendAddRow();
            }
            UpdateLastPointsCell();
            UpdateRemoveButtons();
            UpdateChoiceLabels();
        }

        private void ResetAddRow()
        {
            addRowClickHandler = null;
            addRowLabel = null;
            addRowTextCell = null;
            addRowPointsCell = null;
            addRowControl = null;
            lastPointsCell = null;
        }

        /// <summary>
        /// Every row, including the add row, is relabelled from its 1-based position, so the labels
        /// stay contiguous after a removal.
        /// </summary>
        private void UpdateChoiceLabels()
        {
            for (int rowCount = model.RowCount, i = 0; i < rowCount; i++)
            {
                ChoiceLabel label = model.GetChoiceLabel(i);
                label.Text = Diagnostics.ToLetter(i + 1).ToString();
            }
        }

        /// <summary>
        /// The count includes the add row. With two rows the only answer's control is made
        /// non-editable so it cannot be removed. With more rows, every row but the last becomes
        /// editable. Fewer than two rows throws.
        /// </summary>
        private void UpdateRemoveButtons()
        {
            int rowCount = model.RowCount;
            if (rowCount == 2)
            {
                model.GetAnswerRowControl(0).Editable = false;
                return;
            }
            if (rowCount > 2)
            {
                for (int i = 0; i < rowCount - 1; i++)
                {
                    model.GetAnswerRowControl(i).Editable = true;
                }
                return;
            }
            throw new Exception("Unexpected amount of answer rows (" + rowCount + ")");
        }

        /// <summary>
        /// While the editor is disabled, clicks on the add row are only logged.
        /// </summary>
        private void AddRow_Clicked(object sender, EventArgs e)
        {
            if (enabled)
            {
                log.Debug("Add answer row clicked");
                ConvertAddRowToAnswer();
                return;
            }
            log.Debug("Editor disabled => ignored");
        }

        /// <summary>
        /// Example: rows A and the add row. Row 1 is unlocked, its answer is added to Answers
        /// through ArrayHelper.Append, and a new add row makes three rows. Focus must come before
        /// ResetAddRow, which nulls addRowTextCell.
        /// </summary>
        private void ConvertAddRowToAnswer()
        {
            addRowTextCell.Editable = true;
            addRowTextCell.Text = CommandKind.Enter_Answer_Text;
            addRowPointsCell.Editable = true;
            addRowControl.ShowAddRow = true;

            // When this runs, the add row is the last row.
            int rowIndex = model.RowCount - 1;
            model.UnregisterAddRowHandler(rowIndex, addRowClickHandler);
            AnswerDefType answer = model.GetAnswerAt(rowIndex);
            document.Modify(
                delegate(ORQuestionList list) { question.Answers = ArrayHelper.Append(answer, question.Answers); }
            );
            addRowTextCell.Focus();

            ResetAddRow();
            AppendAddRow();
            UpdateRemoveButtons();
            UpdateChoiceLabels();
        }

        /// <summary>
        /// The placeholder answer gets the click-to-add text and 0 points, with read-only cells. It
        /// is not in question.Answers until ConvertAddRowToAnswer adds it, but it receives the same
        /// handlers as real rows.
        /// </summary>
        private void AppendAddRow()
        {
            int rowCount = model.RowCount;
            if (rowCount == MaxAnswerRows)
            {
                return;
            }

            AnswerDefType addRowAnswer = new AnswerDefType();
            model.AddAnswerRow(addRowAnswer, true);
            int rowIndex = model.RowCount - 1;
            AttachAnswerRowHandlers(addRowAnswer, rowIndex);

            addRowLabel = model.GetChoiceLabel(rowIndex);

            addRowTextCell = model.GetAnswerTextCell(rowIndex);
            addRowTextCell.Text = CommandKind.Click_To_Add_Answer;
            addRowTextCell.Editable = false;
            addRowAnswer.Text = CommandKind.Click_To_Add_Answer;

            int points = 0;
            addRowPointsCell = model.GetPointsCell(rowIndex);
            addRowPointsCell.Text = points.ToString();
            addRowPointsCell.Editable = false;
            addRowAnswer.Points = points;

            addRowControl = model.GetAnswerRowControl(rowIndex);
            addRowControl.ShowAddRow = false;

            addRowClickHandler = new EventHandler(AddRow_Clicked);
            model.RegisterAddRowHandler(rowIndex, addRowClickHandler);
            UpdateLastPointsCell();
        }

        /// <summary>
        /// With a single row the field keeps its previous value. For example, with three rows the
        /// field points at row 1's points cell.
        /// </summary>
        private void UpdateLastPointsCell()
        {
            int rowCount = model.RowCount;
            if (rowCount > 1)
            {
                lastPointsCell = model.GetPointsCell(rowCount - 2);
            }
        }

        /// <summary>
        /// For answer types, a row count of 1 means only the add row exists, so it is converted
        /// into the first answer; otherwise the first answer's text gets focus.
        /// </summary>
        private bool OnEnterAnswers(ControlPanelState control)
        {
            if (question == null)
            {
                log.Debug("No question defined yet => ignored");
                return true;
            }
            bool hasAnswers = question.QuestionType == QuestionTypeEnum.MultipleChoice.ToString()
                || question.QuestionType == QuestionTypeEnum.PriorityRanking.ToString();
            if (hasAnswers)
            {
                if (model.RowCount == 1)
                {
                    ConvertAddRowToAnswer();
                }
                else
                {
                    model.GetAnswerTextCell(0).Focus();
                }
            }
            return true;
        }

        /// <summary>
        /// A tab out of any other control is reported as not handled.
        /// </summary>
        private bool OnTabOut(ControlPanelState control)
        {
            bool handled = false;
            if (control == lastPointsCell)
            {
                ConvertAddRowToAnswer();
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Sanitizes first and writes only on a real difference. An edit that changes only what
        /// Sanitize strips produces no modification.
        /// </summary>
        private void ModifyQuestion()
        {
            string newQuestionText = model.QuestionTextCell.Text;
            newQuestionText = ArrayHelper.Sanitize(newQuestionText);

            if (newQuestionText == question.Text)
            {
                log.Debug("no diff in question text => ignored");                
                return;
            }

            document.Modify(
                delegate(ORQuestionList list) { question.Text = newQuestionText; }
            );
            log.Debug("OK !! NEW..." + question.Text);
        }

        /// <summary>
        /// QuestionChanged fires even when ModifyQuestion found no difference to write.
        /// </summary>
        private void QuestionText_TextChanged(object sender, EventArgs e)
        {
            if (question == null)
            {
                log.Debug("No question defined yet => ignored");
                return;
            }
            log.Debug("Question text changed");
            ModifyQuestion();
            if (QuestionChanged != null)
            {
                QuestionChanged(question);
            }
        }

        private void OnAnswerTextChanged(AnswerDefType answer)
        {
            if (question == null)
            {
                log.Debug("No question defined yet => ignored");
                return;
            }
            ModifyAnswerText(answer);
        }

        /// <summary>
        /// The row is found from the answer object, and the cell's text is sanitized before it is
        /// compared with the stored text.
        /// </summary>
        private void ModifyAnswerText(AnswerDefType answer)
        {
            int index = model.IndexOfAnswer(answer);
            TextCell answerCell = model.GetAnswerTextCell(index);
            string newAnswerText = answerCell.Text;
            newAnswerText = ArrayHelper.Sanitize(newAnswerText);

            if (newAnswerText == answer.Text)
            {
                log.Debug("no diff in answer text => ignored");
                return;
            }

            document.Modify(
                delegate(ORQuestionList list) { answer.Text = newAnswerText; }
            );
            log.Debug("Answer text changed at index " + index + ", new value=" + answer.Text);
        }

        private void OnAnswerPointsChanged(AnswerDefType answer)
        {
            if (question == null)
            {
                log.Debug("No question defined yet => ignored");
                return;
            }
            ModifyAnswer(answer);
        }

        /// <summary>
        /// Points are parsed with Double.TryParse. Empty or non-numeric text, such as "", is
        /// ignored until the cell holds a number. Equal values are skipped.
        /// </summary>
        private void ModifyAnswer(AnswerDefType answer)
        {
            int index = model.IndexOfAnswer(answer);
            TextCell pointsCell = model.GetPointsCell(index);
            string newAnswerPoints = pointsCell.Text;

            Double newPoints;
            bool isNumeric = Double.TryParse(newAnswerPoints, out newPoints);
            if(!isNumeric){
                log.Debug("Illegal points value '" + newAnswerPoints + "' => ignored");
                return;
            }

            if (newPoints == answer.Points) 
            {
                log.Debug("no diff in answer points => ignored");
                return;
            }

            document.Modify(
                delegate(ORQuestionList list) { answer.Points = newPoints; }
            );

            log.Debug("Answer points changed at index " + index + ", new value=" + answer.Points);            
        }

        /// <summary>
        /// Holds nothing to release; it does nothing.
        /// </summary>
        public void Shutdown()
        {
        }

        public void RefreshSelection()
        {
            model.QuestionTextCell.Focus();
        }

        /// <summary>
        /// The setter updates the cells first, then the binder. The getter returns the value
        /// SetEnabled stored last.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                SetEnabled(value);
                binder.Enabled = value;
            }
        }

        public bool ShowAddRow
        {
            get { return model.ShowAddRow; }
            set { model.ShowAddRow = value; }
        }

        /// <summary>
        /// The loop stops before the last row, which leaves the add row's cells as AppendAddRow set
        /// them. When enabling, UpdateRemoveButtons runs again, so a lone answer still cannot be
        /// removed despite the loop setting every control editable.
        /// </summary>
        private void SetEnabled(bool enabled)
        {
            model.QuestionTextCell.Editable = enabled;
            model.QuestionTypeCombo.Editable = enabled;

            if (question != null)
            {
                bool hasAnswers = question.QuestionType == QuestionTypeEnum.MultipleChoice.ToString()
                    || question.QuestionType == QuestionTypeEnum.PriorityRanking.ToString();
                if (hasAnswers)
                {
                    for (int rowCount = model.RowCount, i = 0; i < rowCount - 1; i++)
                    {
                        model.GetAnswerTextCell(i).Editable = enabled;
                        model.GetPointsCell(i).Editable = enabled;
                        model.GetAnswerRowControl(i).Editable = enabled;
                    }
                    if (enabled)
                    {
                        UpdateRemoveButtons();
                    }
                }
            }
            this.enabled = enabled;
        }

        #region QuestionType changed callbackdelegates

        /// <summary>
        /// Runs inside document.Modify. It retypes the question, resets Answers to one placeholder
        /// answer and its defaults, then builds the rows.
        /// </summary>
        private void addMultipleChoice(ORQuestionList list)
        {
            question.QuestionType = QuestionTypeEnum.MultipleChoice.ToString();
            AddDefaultAnswerRow(question);
            SetDefaultQuestionProperties(question);
            ShowAnswers(question);
        }

        /// <summary>
        /// RemoveAnswers starts its own document.Modify, which runs from inside the Modify that
        /// called this method.
        /// </summary>
        private void addFreeText(ORQuestionList list)
        {
            question.QuestionType = QuestionTypeEnum.FreeText.ToString();
            SetDefaultQuestionProperties(question);
            RemoveAnswers();
        }

        /// <summary>
        /// Answers becomes null, which ShowAnswers cannot iterate, so it must not run for a
        /// free-text question.
        /// </summary>
        private void clearAnswers(ORQuestionList list)
        {
            question.Answers = null;
        }

        #endregion
    }
}
