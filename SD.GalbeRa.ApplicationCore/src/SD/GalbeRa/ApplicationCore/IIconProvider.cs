using System.Drawing;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface which needs to be implemented by factory helper classes so a model explorer template can lookup the right icon.
	/// </summary>
	public interface IIconProvider {
		/// <summary>
		/// Gets the icon of the instance. It's recommended to return a icon with size 15x15
		/// </summary>
		Image Icon { get; }
	}
}
