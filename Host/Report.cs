// The console host that does Unity's part: the screen as text. The game state, the menu scene, score, best and
// coins; the clickable buttons and the shown texts; an open popup; what OnGUI drew; and the URLs opened and
// the log lines since the last report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Report
    {
        static int logsSeen, urlsSeen;

        public static string Describe()
        {
            var lines = new List<string>();
            var game = UnityEngine.Object.FindObjectOfType<Game>();
            var menu = UnityEngine.Object.FindObjectOfType<UIScene>();
            var scores = UnityEngine.Object.FindObjectOfType<ScoreManager>();
            var coins = UnityEngine.Object.FindObjectOfType<CoinsManager>();
            var head = $"== {Scenes.Current}  frame {Engine.FrameCount}";
            if (game != null) head += $"  game {game.State}";
            if (menu != null) head += $"  ui {menu.Scene}";
            if (game != null || scores != null) head += $"  score {(game != null ? game.Score : scores.currentScore)}";
            head += $"  best {PlayerPrefs.GetInt("HighScore")}";
            if (coins != null) head += $"  coins {coins.coinsAmount}";
            lines.Add(head);

            var popup = UnityEngine.Object.FindObjectOfType<UIPopup>();
            bool InPopup(Component c) => popup != null && c.transform.IsChildOf(popup.transform);

            var buttons = Engine.SceneObjects.SelectMany(g => g.GetComponents<Button>())
                .Where(b => Clickable(b) && !InPopup(b)).Select(b => Name(b.gameObject) + Caption(b)).ToList();
            if (buttons.Count > 0) lines.Add("buttons: " + string.Join(" ", buttons));

            var texts = Engine.SceneObjects.SelectMany(g => g.GetComponents<Text>())
                .Where(t => Shown(t) && t.text.Length > 0 && t.GetComponentInParent<Button>() == null && !InPopup(t))
                .Select(t => t.name + "=" + Flat(t.text)).ToList();
            if (texts.Count > 0) lines.Add("text: " + string.Join(" | ", texts));

            if (popup != null && popup.IsVisisble)
            {
                var answers = new[] { popup.Yes, popup.No }.Where(b => b != null && b.gameObject.activeSelf).Select(b => "[" + b.name + "]");
                lines.Add($"popup: {Flat(popup.Title.text)}: {Flat(popup.Message.text)} {string.Join(" ", answers)}");
            }

            var pressable = Engine.Gui.Where(i => i.Kind == "Button" && i.Text != null).ToList();
            string Pressed(GuiItem i)
            {
                var same = pressable.Where(b => b.Text.Trim() == i.Text.Trim()).ToList();
                return "[" + i.Text + (same.Count > 1 ? "#" + (same.IndexOf(i) + 1) : "") + "]";
            }
            var gui = Engine.Gui.Where(i => !string.IsNullOrWhiteSpace(i.Text))
                .Select(i => i.Kind == "Button" ? Pressed(i) : Flat(i.Text)).ToList();
            if (gui.Count > 0) lines.Add("gui: " + string.Join(" ", gui));

            if (urlsSeen > Engine.OpenedUrls.Count) urlsSeen = 0;
            if (Engine.OpenedUrls.Count > urlsSeen) lines.Add("url: " + string.Join(" ", Engine.OpenedUrls.Skip(urlsSeen)));
            urlsSeen = Engine.OpenedUrls.Count;

            if (logsSeen > Engine.Logs.Count) logsSeen = 0;
            foreach (var e in Engine.Logs.Skip(logsSeen))
                lines.Add((e.Type == LogType.Log ? "log: " : e.Type.ToString().ToLowerInvariant() + ": ") + Flat(e.Message));
            logsSeen = Engine.Logs.Count;
            return string.Join(Environment.NewLine, lines);
        }

        // Active, enabled and not faded out by a CanvasGroup.
        public static bool Shown(Behaviour c)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) return false;
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponents<CanvasGroup>().Any(g => g.alpha <= 0f)) return false;
            return true;
        }

        // What Engine.Click would accept and the Button act on.
        public static bool Clickable(Button b)
        {
            if (!Shown(b) || !b.IsInteractable()) return false;
            for (var t = b.transform; t != null; t = t.parent)
                if (t.GetComponents<CanvasGroup>().Any(g => !g.blocksRaycasts)) return false;
            return true;
        }

        // Active objects by name: "NAME" is the first (GameObject.Find), "NAME#2" the second, in creation order,
        // for the rows that prefabs make under one name.
        public static GameObject Find(string name)
        {
            name = Nth(name, out int n);
            return n <= 1 ? GameObject.Find(name) : Same(name).Skip(n - 1).FirstOrDefault();
        }

        // "NAME#N" is NAME and N; a name without a number is the first.
        public static string Nth(string name, out int n)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) return name.Substring(0, hash);
            n = 1;
            return name;
        }

        static IEnumerable<GameObject> Same(string name) => Engine.SceneObjects.Where(g => g.name == name && g.activeInHierarchy);

        static string Name(GameObject go)
        {
            var same = Same(go.name).ToList();
            return same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
        }

        // Its label, and the marks a skin row shows: its lock and the check of the skin worn.
        static string Caption(Button b)
        {
            var label = b.GetComponentsInChildren<Text>().FirstOrDefault(t => t.text.Length > 0);
            var marks = b.GetComponentsInChildren<Image>().Where(i => (i.name == "Lock" || i.name == "Check") && Shown(i)).Select(i => " " + i.name.ToLowerInvariant());
            return label == null ? "" : "(" + Flat(label.text) + string.Concat(marks) + ")";
        }

        static string Flat(string s) => s == null ? "" : s.Replace("\r", "").Replace("\n", " / ");
    }
}
