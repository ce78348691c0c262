/*
 * Finer steps reported within a burn, such as lead-in, user-data and lead-out writing.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum SubBurnPhase
	{
		SubBurnPhase_Undefined,
		SubBurnPhase_Idle,
		SubBurnPhase_WriteLeadIn,
		SubBurnPhase_WriteUserData,
		SubBurnPhase_WriteLeadOut,
		SubBurnPhase_Reading,
		Prepare,
		CreateTemporaryFileStructure,
		Flush
	}
}
