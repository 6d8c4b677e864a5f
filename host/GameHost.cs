// The start of the game outside Unity: a fresh play session (statics reset, assets and prefabs
// made, scenes registered in build order), then the Splash scene; and the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class GameHost
    {
        /// <summary>
        /// Starts the game as the player does: a new session that loads Splash and runs its first
        /// frame. A test may prepare the save first (PlayerPrefs are read afresh by then).
        /// </summary>
        public static void Boot(Action prepare = null)
        {
            Engine.Reset(typeof(GameManager).Assembly, typeof(GameHost).Assembly);
            prepare?.Invoke();
            Scenes.BuildPrefabs();
            Scenes.Register();
            SceneManager.LoadScene("Splash");
            Engine.Step();
        }

        #region Commands

        /// <summary>
        /// Lets the game run. Tests run frames as fast as they can; the host paces them against real
        /// time by HOST_SPEED (1 real time, 0 as fast as possible), so answers from the network arrive.
        /// </summary>
        public static void Wait(float seconds)
        {
            float speed = float.TryParse(Environment.GetEnvironmentVariable("HOST_SPEED"), NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 1;
            if (speed <= 0 || !pacedByRealTime)
            {
                Engine.Run(seconds);
                return;
            }
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double start = Time.unscaledTimeAsDouble;
            while (Time.unscaledTimeAsDouble - start < seconds - 1e-6)
            {
                Engine.Step();
                double ahead = (Time.unscaledTimeAsDouble - start) / speed - clock.Elapsed.TotalSeconds;
                if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        /// <summary>Whether Wait paces frames against real time; the program sets it, tests leave it off.</summary>
        public static bool pacedByRealTime;

        public static string Scene() => SceneManager.GetActiveScene().name;

        /// <summary>The active GameObject of that name (the last made, if several).</summary>
        public static GameObject Find(string name) =>
            Engine.LoadedGameObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tap on the active object of that name: its Button's click, or the pointer handlers of
        /// an on-screen control, held down for the given seconds.
        /// </summary>
        public static string Click(string name, float holdSeconds = 0)
        {
            GameObject go = Engine.LoadedGameObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name &&
                (g.GetComponent<Button>() != null || g.GetComponent<IPointerDownHandler>() != null || g.GetComponent<IPointerClickHandler>() != null))
                ?? Find(name);
            if (go == null) return $"no active object named {name}";
            var data = new PointerEventData(EventSystem.current) { pointerPress = go };
            Button button = go.GetComponent<Button>();
            if (button != null && !button.IsInteractable()) return $"{name} is not interactable";
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Deliver(() => h.OnPointerDown(data));
            if (holdSeconds > 0) Engine.Run(holdSeconds);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) if (go != null) Deliver(() => h.OnPointerUp(data));
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) if (go != null) Deliver(() => h.OnPointerClick(data));
            Engine.Step();
            return null;
        }

        /// <summary>Runs an input event's handlers; an exception is logged, as Unity's event system does.</summary>
        private static void Deliver(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Types into the input field of that name and submits it; a slider takes the number, a dropdown the option.</summary>
        public static string Type(string name, string text)
        {
            GameObject go = Find(name);
            Action input = null;
            if (go != null && go.GetComponent<TMP_InputField>() is TMP_InputField tmp)
                input = () =>
                {
                    tmp.text = text;
                    tmp.onEndEdit.Invoke(tmp.text);
                    tmp.onSubmit.Invoke(tmp.text);
                };
            else if (go != null && go.GetComponent<InputField>() is InputField legacy)
                input = () =>
                {
                    legacy.text = text;
                    legacy.onEndEdit.Invoke(legacy.text);
                };
            else if (go != null && go.GetComponent<Slider>() is Slider slider)
                input = () => slider.value = float.Parse(text, CultureInfo.InvariantCulture);
            else if (go != null && go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown && dropdown.options.FindIndex(o => o.text == text) is int i && i >= 0)
                input = () => dropdown.value = i;
            if (input == null) return $"no input field named {name}";
            Deliver(input);
            Engine.Step();
            return null;
        }

        /// <summary>Holds a key for the given seconds (one frame when none), then releases it.</summary>
        public static void Key(KeyCode key, float seconds = 0)
        {
            Input.SetKey(key, true);
            if (seconds > 0) Engine.Run(seconds); else Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        /// <summary>The active texts, sliders and images, by object name.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in Engine.LoadedGameObjects().Where(g => g.activeInHierarchy))
            {
                var tmp = g.GetComponent<TMP_Text>();
                if (tmp != null && tmp.enabled) sb.AppendLine($"{g.name}: {tmp.text}");
                var text = g.GetComponent<Text>();
                if (text != null && text.enabled) sb.AppendLine($"{g.name}: {text.text}");
                var slider = g.GetComponent<Slider>();
                if (slider != null) sb.AppendLine($"{g.name}: slider {slider.value.ToString("0.##", CultureInfo.InvariantCulture)}/{slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture)}");
                var image = g.GetComponent<Image>();
                if (image != null && image.enabled && image.fillAmount < 1) sb.AppendLine($"{g.name}: image {image.sprite?.name} fill {image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}");
            }
            return sb.ToString();
        }

        /// <summary>Runs one command line; returns what it prints, or null.</summary>
        public static string Command(string line)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            switch (parts[0])
            {
                case "wait":
                    Wait(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    return null;
                case "click":
                    return Click(parts[1], parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
                case "type":
                    return Type(parts[1], parts.Length > 2 ? parts[2] : "");
                case "key":
                    if (!Enum.TryParse(parts[1], true, out KeyCode key)) return $"unknown key {parts[1]}";
                    Key(key, parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
                    return null;
                case "show":
                    return Show();
                case "scene":
                    return Scene();
                default:
                    return $"unknown command {parts[0]}";
            }
        }

        #endregion
    }
}
