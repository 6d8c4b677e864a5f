// The main menu's way into a match: the searching panel that Play opens, whose search clip ends by
// calling StartGamePlay.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The length of the searching panel's clip, whose end starts the match.</summary>
        public const float SearchClipLength = 3f;

        private static void BuildSearchingPanel()
        {
            GameObject panel = Menu.searchingPanel;
            var searching = panel.Add<SearchingPanel>();
            searching.playerNameBox = Build.Text("SearchingName", panel.transform);
            searching.playerAvatar = Build.Image("SearchingAvatar", panel.transform);
            Build.Text("SearchingLabel", panel.transform, "Searching for an opponent...");
            Build.Animator(panel).AddState("Searching", SearchClipLength, isDefault: true)
                .AddEvent(SearchClipLength, nameof(SearchingPanel.StartGamePlay));
        }
    }
}
