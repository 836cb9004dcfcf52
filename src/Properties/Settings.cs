using System.Configuration;

namespace SiteAnalyzerAdapter.Properties
{
	/// <summary>
	/// The user's choices in the main window, kept in the user's own settings file. They have no
	/// defaults: MainForm fills them in on the first start.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting]
		public string OutFileName
		{
			get { return (string)this["OutFileName"]; }
			set { this["OutFileName"] = value; }
		}

		[UserScopedSetting]
		public string Application
		{
			get { return (string)this["Application"]; }
			set { this["Application"] = value; }
		}

		[UserScopedSetting]
		public string EDFreq
		{
			get { return (string)this["EDFreq"]; }
			set { this["EDFreq"] = value; }
		}
	}
}
