// Stand-in for UnityEngine.SocialPlatforms and UnityEngine.SocialPlatforms.GameCenter. The scripts
// only import these namespaces and use nothing from them; there is no Game Center here. A
// namespace only exists in a compiled assembly through a type, so each holds the one type that
// names the platform: ISocialPlatform, and GameCenterPlatform, which implements it.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : ISocialPlatform { }
}
