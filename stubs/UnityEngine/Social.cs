// Stand-in for Unity's engine (UnityEngine): Social.localUser (UnityEngine.SocialPlatforms). No platform is linked:
// the local user is never authenticated (Google Play sign-in goes through the Play plug-in stand-in).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string userName { get { return ""; } }
            public Texture2D image { get { return null; } }
        }

        static readonly SocialPlatforms.ILocalUser user = new LocalUser();
        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
    }
}

// src/ names these namespaces in using lines only; no type of theirs is used.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
