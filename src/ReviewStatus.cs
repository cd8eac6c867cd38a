/// <summary>
/// The player's answer to the review prompt, as the number the review server stores. NOT_SET is 0:
/// the prompt is offered while the status is 0, and ResetStatus sends 0.
/// </summary>
public enum ReviewStatus
{
	NOT_SET = 0,
	YES = 1
}
