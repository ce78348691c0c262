namespace Belnomex.Modules.Flash.ExternalInterface.Model
{
	/// <summary>
	/// A photo item sent to the module as JSON; the module knows photos by their filename.
	/// </summary>
	public class Photo : IPhotoNode
	{
		private string _filename;

		public string Filename
		{
			get { return _filename; }
			set { _filename = value; }
		}
	}
}
