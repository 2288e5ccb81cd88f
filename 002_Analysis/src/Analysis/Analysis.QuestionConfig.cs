/*
 * Holds one question's settings and checks that they fit together when the object is built. The
 * constructor works out two flags from the question type: whether the question is rankable and
 * whether it is a priority ranking. The rankable flag decides which rules apply to the choice
 * count, the default answer and the maximum length, and any value that breaks them throws. All
 * fields are readonly, so a built instance never changes, and the properties only read them back.
 */
using System;

namespace Analysis
{
	public class QuestionConfig
	{
		private readonly SelnoNia.Application_Core.QuestionTypeEnum questionType;

		private readonly bool isAnonymous;

		/// <summary>
		/// Not passed in; the constructor sets it from ResponseScoring.IsRankingOrOther on the
		/// question type.
		/// </summary>
		private readonly bool isRankable;

		private readonly int choiceCount;

		private readonly int maxLength;

		private readonly int selectionLimit;

		private readonly bool duplicatesAllowed;

		private readonly bool isPriorityRanking;

		private readonly SelnoNia.Application_Core.DefaultAnswerOption defaultAnswer;

		private readonly bool isHidden;

		public SelnoNia.Application_Core.QuestionTypeEnum QuestionType
		{
			get
			{
				return
					this.questionType;
			}
		}

		public bool IsAnonymous
		{
			get
			{
				return
					this.isAnonymous;
			}
		}

		public bool IsRankable
		{
			get
			{
				return
					this.isRankable;
			}
		}

		public int ChoiceCount
		{
			get
			{
				return
					this.choiceCount;
			}
		}

		public int SelectionLimit
		{
			get
			{
				return
					this.selectionLimit;
			}
		}

		public bool DuplicatesAllowed
		{
			get
			{
				return
					this.duplicatesAllowed;
			}
		}

		public bool IsPriorityRanking
		{
			get
			{
				return
					this.isPriorityRanking;
			}
		}

		public bool IsHidden
		{
			get
			{
				return
					this.isHidden;
			}
		}

		/// <summary>
		/// Has no field of its own and is always the opposite of IsHidden.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return
					!this.isHidden;
			}
		}

		public SelnoNia.Application_Core.DefaultAnswerOption DefaultAnswer
		{
			get
			{
				return
					this.defaultAnswer;
			}
		}

		public int MaxLength
		{
			get
			{
				return
					this.maxLength;
			}
		}

		public QuestionConfig(SelnoNia.Application_Core.QuestionTypeEnum questionType, bool isAnonymous, int choiceCount, int selectionLimit, bool duplicatesAllowed, SelnoNia.Application_Core.DefaultAnswerOption defaultAnswer, bool isHidden, int maxLength)
		{
			this.questionType = questionType;
			// Set before any check because every check below branches on this flag.
			this.isRankable = ResponseScoring.IsRankingOrOther(questionType);
			// True only for an exact PriorityRanking type and does not affect validation here.
			this.isPriorityRanking = (questionType == SelnoNia.Application_Core.QuestionTypeEnum.PriorityRanking);
			if (this.isRankable)
			{
				// Rankable types need at least one choice, so 0 throws. Other types must pass
				// exactly -1, so 5 throws.
				if (choiceCount <= 0)
				{
					throw new System.ArgumentOutOfRangeException("numOfAnswerOptions " + choiceCount + " must be positive for " + questionType.ToString());
				}
			}
			else if (choiceCount != -1)
			{
				throw new System.ArgumentOutOfRangeException("numOfAnswerOptions " + choiceCount + " cannot be -1 for " + questionType.ToString());
			}
			// Accepts -1 or any positive number, so 0 and -2 both throw.
			if (selectionLimit == 0 || selectionLimit < -1)
			{
				throw new System.ArgumentException("maxNumOfAnswerOptions must be positive, not " + selectionLimit + ". -1 is allowed for unlimited.");
			}
			if (this.isRankable)
			{
				// A rankable question may carry a non-None default only when isAnonymous is
				// false.
				if (defaultAnswer != SelnoNia.Application_Core.DefaultAnswerOption.None && isAnonymous)
				{
					throw new System.ArgumentException("defaultSelectedAnswerOption must be 'None' when the question type is a choose type, hasUnknownOption is true and canDefaultPriorityToZero is false. defaultSelectedAnswerOption == " + (int)defaultAnswer + ", but should be " + -1 + ". ");
				}
				// Compares the enum's integer value with choiceCount, so with choiceCount 3 a
				// default whose value is 4 throws.
				if ((int)defaultAnswer > choiceCount)
				{
					throw new System.ArgumentException("defaultSelectedAnswerOption must be less than or equal to the number of answer options when the question type is a choose type. defaultSelectedAnswerOption == " + (int)defaultAnswer + ", but should be <= " + choiceCount);
				}
			}
			else if (defaultAnswer != SelnoNia.Application_Core.DefaultAnswerOption.None)
			{
				// Non-rankable types accept only the None default.
				throw new System.ArgumentException("defaultSelectedAnswerOption must proly be 'None' when the question type is not a choose type. defaultSelectedAnswerOption == " + (int)defaultAnswer + ", but should be " + -1 + ". ");
			}
			if (this.isRankable)
			{
				// Rankable types must pass -1 for maxLength.
				if (maxLength != -1)
				{
					throw new System.ArgumentException("wordCountMaximumAtFirstRound is valid for question type '" + maxLength + "', but should be ignored for the question type.");
				}
			}
			else if (maxLength < 50 || maxLength > 1500)
			{
				throw new System.ArgumentException("wordCountMaximumAtFirstRound is invalid for the question type '" + maxLength + "'. It should be a number between 50 and 1,500.");
			}
			// These fields are assigned only after every check above has passed.
			this.isAnonymous = isAnonymous;
			this.choiceCount = choiceCount;
			this.selectionLimit = selectionLimit;
			this.duplicatesAllowed = duplicatesAllowed;
			this.isHidden = isHidden;
			this.defaultAnswer = defaultAnswer;
			this.maxLength = maxLength;
		}
	}
}
