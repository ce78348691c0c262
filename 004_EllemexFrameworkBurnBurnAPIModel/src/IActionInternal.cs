namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// What a process calls back on its action when the engine thread has ended.
	/// </summary>
	internal interface IActionInternal
	{
		void ProcessFinished(bool successfully);
	}
}
