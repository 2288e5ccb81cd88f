/*
 * Holds the string names for session-question added and deleted notifications.
 */
namespace App.Reporting
{
	public class SessionQuestionNotifications
	{ public const string QuestionAdded="SessionQuestionAdded";

public const string QuestionDeleted="SessionQuestionDeleted";
	}
}
