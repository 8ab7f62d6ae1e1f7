// Plain stand-in for the game maker's service SDK (TelvelixGrowTool): Android settings screen, parents and promo keys, parental lock.
using System.Collections.Generic;

namespace TelvelixGrowTool
{
	public static class AndroidSettings
	{
		public static readonly List<ToggleSetting> RegisteredSettings = new List<ToggleSetting>();

		public class ToggleSetting
		{
			public readonly string key;
			public readonly bool defaultValue;

			public ToggleSetting(string key, bool defaultValue)
			{
				this.key = key;
				this.defaultValue = defaultValue;
			}
		}

		public static void RegisterSetting(ToggleSetting setting)
		{
			RegisteredSettings.Add(setting);
			Facade.Record("AndroidSettings.RegisterSetting(ToggleSetting(" + setting.key + ", " + setting.defaultValue + "))");
		}
	}

	public static class Parents
	{
		public const string ParentsPrefsKey = "telvelix_parents_enabled";
	}

	public static class Promo
	{
		public const string PromoPrefsKey = "telvelix_promo_enabled";
	}
}

/// The SDK's parental gate; it never shows here unless a test sets it.
public static class ParentalLock
{
	public static bool visible;
}
