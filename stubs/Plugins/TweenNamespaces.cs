// Stand-in for the tween plugin's TweenEvent and TweenFunction namespaces (the game only imports them): one placeholder type each.
namespace TweenEvent
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class TweenEventPlaceholder { }
}

namespace TweenFunction
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class TweenFunctionPlaceholder { }
}
