/*
 * A ScriptableObject asset, created from the asset menu, that stores four scene names with
 * inspector-editable defaults and exposes them as read-only properties.
 */
using UnityEngine;

namespace PiratePanic
{
    [CreateAssetMenu(menuName = "GameConfiguration")]
    public class GameConfiguration : ScriptableObject
    {
        [SerializeField]
        [Header("Scenes")]
        private string splash = "splash";
        [SerializeField]
        private string loading = "loading";
        [SerializeField]
        private string mainmenu = "mainmenu";
        [SerializeField]
        private string game = "game";
        public string MainMenu => mainmenu;
        public string Game => game;
        public string Splash => splash;
        public string Loading => loading;

    }
}
