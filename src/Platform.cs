/// <summary>
/// Platform an asset is meant for; All fits every build.
/// </summary>
public enum Platform
{
	All,
	Android,
	iOS
}

/// <summary>
/// The build's platform. This game is its Android build: GameData keeps the All and Android
/// helmets and drops the iOS oil offers, so the intro steps shown are the All and Android ones too.
/// </summary>
public static class PlatformHelper
{
	public static readonly Platform platform = Platform.Android;
}
