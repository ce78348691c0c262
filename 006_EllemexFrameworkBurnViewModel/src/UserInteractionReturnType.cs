/*
 * Answers to a user prompt, each fixed to an explicit number from 0 to 11.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum UserInteractionReturnType
	{
		Yes = 0,
		No = 1,
		OK = 2,
		Cancel = 3,
		Retry = 4,
		Ignore = 5,
		Exit = 6,
		Continue = 7,
		Restart = 8,
		Override = 9,
		NotHandled = 10,
		ErrorFailed = 11
	}
}
