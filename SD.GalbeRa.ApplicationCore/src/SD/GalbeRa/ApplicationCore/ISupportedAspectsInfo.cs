using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface, which is used by elements which have support information about their support for platforms, frameworks and templategroups. Used in ITask and ISettingRule. Added for easy filter access to a collection of this supportinfo
	/// holder and some centralized code through a base interface
	/// </summary>
	public interface ISupportedAspectsInfo {
		/// <summary>
		/// Gets/sets the supported platforms. CR+LF delimits supported platforms
		/// </summary>
		List<string> SupportedPlatforms { get; }

		/// <summary>
		/// Gets/sets the supported template groups. CR+LF delimits supported template groups
		/// </summary>
		List<string> SupportedTemplateGroups { get; }

		/// <summary>
		/// Gets/sets the supported frameworks. CR+LF delimits supported platforms
		/// </summary>
		List<string> SupportedFrameworks { get; }
	}
}
