using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Host
{
    /// <summary>
    /// The player's commands, one a line: wait SECONDS, click NAME, tap X Y, drag X,Y X,Y ...,
    /// touch A B, key NAME, show, quit. Screen positions are in pixels, from the bottom left.
    /// </summary>
    public class Commands
    {
        readonly TextWriter output;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs one command; false when the game has ended.</summary>
        public bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return !EngineLoop.quitRequested;
            output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait": EngineLoop.Run(Number(words[1])); break;
                case "click": Click(string.Join(" ", words.Skip(1))); break;
                case "tap": Drag(new[] { new Vector2(Number(words[1]), Number(words[2])) }); break;
                case "drag": Drag(words.Skip(1).Select(Point).ToArray()); break;
                case "touch": Touch(words[1], words[2]); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); EngineLoop.Step(); break;
                case "show": Show(); break;
                case "quit": EngineLoop.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            return !EngineLoop.quitRequested;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static Vector2 Point(string s)
        {
            string[] xy = s.Split(',');
            return new Vector2(Number(xy[0]), Number(xy[1]));
        }

        /// <summary>The active object of that name; NAME#N, the Nth of them (as the chests of the chest room).</summary>
        static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == parts[0]).ElementAtOrDefault(index);
        }

        /// <summary>A click on the active object of that name: pointer down, up and click, as the event system sends them.</summary>
        void Click(string name)
        {
            var go = Find(name);
            if (go == null)
            {
                output.WriteLine("nothing active is called " + name);
                return;
            }
            var pointer = new PointerEventData(null);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerClickHandler);
            EngineLoop.Step();
        }

        /// <summary>The finger goes down at the first point, moves through the others a frame each, and leaves at the last.</summary>
        static void Drag(Vector2[] points)
        {
            Input.Press(points[0]);
            EasyTouch.Press(points[0]);
            EngineLoop.Step();
            foreach (var p in points.Skip(1))
            {
                Input.Move(p);
                EasyTouch.Move(p);
                EngineLoop.Step();
            }
            Input.Release();
            EasyTouch.Release();
            EngineLoop.Step();
        }

        void Touch(string a, string b)
        {
            var first = Find(a)?.GetComponentInChildren<Collider>();
            // Both tracks are copies of one level: of the objects named B, the one nearest to A.
            var second = first == null ? null : UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.name == b && t.GetComponentInChildren<Collider>() != null)
                .OrderBy(t => Vector3.Distance(t.position, first.transform.position))
                .FirstOrDefault()?.GetComponentInChildren<Collider>();
            if (first == null || second == null || !Physics.BeginContact(first, second))
                output.WriteLine("no contact between " + a + " and " + b);
            EngineLoop.Step();
        }

        /// <summary>
        /// Seen by the player: active and enabled, and nothing on it or above it is shrunk to
        /// nothing, under a transparent CanvasGroup or a disabled Canvas.
        /// </summary>
        static bool Visible(Component c)
        {
            if (c is Behaviour behaviour && !behaviour.enabled) return false;
            for (var t = c.transform; t != null; t = t.parent)
                if (t.localScale == Vector3.zero || t.GetComponents<CanvasGroup>().Any(g => g.alpha <= 0f)
                    || t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) return false;
            return true;
        }

        static T[] Seen<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(Visible).ToArray();
        }

        /// <summary>What the player sees: the visible panels, their texts and buttons, the coins and the racers.</summary>
        void Show()
        {
            foreach (var group in Seen<CanvasGroup>())
                output.WriteLine("panel " + group.name);
            foreach (var image in Seen<Image>().Where(i => i.fillAmount < 1f))
                output.WriteLine("fill " + image.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (var text in Seen<Text>().Where(t => t.text != ""))
                output.WriteLine("text " + text.name + ": " + text.text);
            foreach (var text in Seen<TMP_Text>().Where(t => t.text != ""))
                output.WriteLine("text " + text.name + ": " + text.text);
            foreach (var button in Seen<Button>().Where(b => b.IsInteractable()))
                output.WriteLine("button " + button.name);
            var coins = CurrencyManager.Instance.MainCurrency;
            if (coins != null)
                output.WriteLine("currency " + coins.name + ": " + coins.currentAmount
                    + (RewardManager.instance ? ", " + RewardManager.instance.coinsEarned + " earned in this level" : ""));
            foreach (var racer in UnityEngine.Object.FindObjectsOfType<PlayerBase>())
            {
                var motor = racer.GetComponentInChildren<HingeJoint>();
                var body = (Transform)typeof(PlayerBase).GetField("playerBody", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(racer);
                output.WriteLine("racer " + racer.name + " at " + racer.transform.position + " moving " + racer.GetComponent<Rigidbody>().velocity
                    + ", wearing " + (body ? body.name : "nothing") + ", arm of " + racer.GetArmsLength() + " segments"
                    + (motor ? ", motor at " + motor.motor.targetVelocity.ToString("0.0", CultureInfo.InvariantCulture)
                        + " with force " + motor.motor.force.ToString("0.0", CultureInfo.InvariantCulture) : ""));
            }
            ShowTrack();
        }

        /// <summary>
        /// The pieces of the player's track that a touch has set going: moved from where the level
        /// puts them, dropping (a body under gravity) or gone.
        /// </summary>
        void ShowTrack()
        {
            var track = GameManager.instance ? GameManager.instance.player.transform.parent : null;
            if (track == null) return;
            foreach (Transform piece in track)
            {
                var placed = Assets.levelPrefab.transform.Find(piece.name);
                if (placed == null || piece.GetComponent<MonoBehaviour>() == null) continue;
                bool gone = !piece.gameObject.activeSelf;
                bool dropping = piece.GetComponentsInChildren<Rigidbody>(true).Any(b => !b.isKinematic && b.useGravity);
                if (gone || dropping || piece.localPosition != placed.localPosition)
                    output.WriteLine("piece " + piece.name + (gone ? " gone" : " at " + piece.position) + (dropping ? ", dropping" : ""));
            }
        }
    }
}
