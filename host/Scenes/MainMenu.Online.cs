// The main menu's online entries: the lobby quick match (MatchMaker, Unity Lobby + Relay + Netcode)
// and the Nakama dodge mode's play button (PlayButton through GameSceneManager).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static partial class Menu
        {
            public static MatchMaker matchMaker;
        }

        static partial void BuildOnlinePanels(Transform canvas)
        {
            GameObject online = Build.UI("Online", canvas);
            var scenes = online.Add<GameSceneManager>();
            scenes.gameConfiguration = Assets.Data<PiratePanic.GameConfiguration>("GameConfiguration");
            Build.Button("PlayDodge", online.transform).Add<PlayButton>();

            var matchMaker = Menu.matchMaker = online.Add<MatchMaker>();
            Build.Button("QuickMatch", online.transform, matchMaker.CreateOrJoinLobby);
        }
    }
}
