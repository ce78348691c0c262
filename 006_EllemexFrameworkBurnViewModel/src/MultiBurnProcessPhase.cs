/*
 * Phases a multi-copy burn can report, from image creation to aborting.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum MultiBurnProcessPhase
	{
		Undefined,
		CreatingImage,
		WritingToTargetRecorder,
		WaitingForUserInteraction,
		EraseNonEmptyTarget,
		Aborting
	}
}
