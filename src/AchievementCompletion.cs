/// <summary>
/// State of an adventure achievement, saved as an int in AchievementState.CompletionState. A run
/// moves it to Validated or Failed; the end screen pays a Validated one and closes it as
/// Completed. The finished states are 2 and above: crowns and boss icons count CompletionState
/// >= 2. The UI names JustDone, Done and Fail are the same states.
/// </summary>
public enum AchievementCompletion
{
	None = 0,
	Failed = 1,
	Validated = 2,
	Completed = 3,

	Fail = Failed,
	JustDone = Validated,
	Done = Completed
}
