// Stand-in for the phone's screen and touch (no engine here): reads commands that run frames, tap, drag, type, press keys and list the UI.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        private static bool s_Quit;
        private static GameObject s_Pressed;
        private static PointerEventData s_Pointer;
        private static bool s_Dragging;

        public static void Run(TextReader input)
        {
            s_Quit = false;
            string line;
            while (!s_Quit && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        public static void Execute(string line)
        {
            string text = StripComment(line).Trim();
            if (text.Length == 0)
            {
                return;
            }
            int space = text.IndexOf(' ');
            string command = space < 0 ? text : text.Substring(0, space);
            string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "wait":
                    Wait(args);
                    break;
                case "seed":
                    Seed(args);
                    break;
                case "click":
                    Click(rest);
                    break;
                case "press":
                    Press(rest);
                    break;
                case "move":
                    Move(args);
                    break;
                case "release":
                    Release();
                    break;
                case "type":
                    Type(rest);
                    break;
                case "key":
                    Key(args);
                    break;
                case "gui":
                    GUI.Press(rest);
                    break;
                case "show":
                    Show(rest.Length == 0 ? "Canvas" : rest);
                    break;
                case "quit":
                    s_Quit = true;
                    break;
                default:
                    Console.Out.WriteLine("unknown command: " + command + " (commands: wait seed click press move release type key gui show quit)");
                    break;
            }
            // Input is handled inside a frame: what it destroyed is gone before the next one.
            Engine.DestroyPending();
        }

        // '#' at the start of the line or after a space starts a comment.
        private static string StripComment(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '#' && (i == 0 || char.IsWhiteSpace(line[i - 1])))
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }

        private static void Wait(string[] args)
        {
            double seconds;
            if (args.Length != 1 || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
            {
                Console.Out.WriteLine("usage: wait <seconds>");
                return;
            }
            int frames = (int)Math.Round(seconds / 0.02, MidpointRounding.AwayFromZero);
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }

        private static void Seed(string[] args)
        {
            int seed;
            if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
            {
                Console.Out.WriteLine("usage: seed <n>");
                return;
            }
            Random.InitState(seed);
        }

        private static void Click(string path)
        {
            GameObject go = Target(path, "click <path>");
            if (go == null)
            {
                return;
            }
            PointerEventData data = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        private static void Press(string rest)
        {
            int yAt = rest.LastIndexOf(' ');
            string head = yAt < 0 ? "" : rest.Substring(0, yAt).TrimEnd();
            int xAt = head.LastIndexOf(' ');
            Vector2 position;
            if (xAt < 0 || !TryPosition(new string[] { head.Substring(xAt + 1), rest.Substring(yAt + 1) }, out position))
            {
                Console.Out.WriteLine("usage: press <path> <x> <y>");
                return;
            }
            GameObject go = Target(head.Substring(0, xAt).TrimEnd(), "press <path> <x> <y>");
            if (go == null)
            {
                return;
            }
            s_Pressed = go;
            s_Dragging = false;
            s_Pointer = new PointerEventData();
            s_Pointer.position = position;
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(s_Pointer));
            Send<IInitializePotentialDragHandler>(go, h => h.OnInitializePotentialDrag(s_Pointer));
        }

        // The first move begins the drag; Unity's begin-drag event already carries the moved position.
        private static void Move(string[] args)
        {
            Vector2 position;
            if (!TryPosition(args, out position))
            {
                Console.Out.WriteLine("usage: move <x> <y>");
                return;
            }
            if (s_Pressed == null)
            {
                Console.Out.WriteLine("refused: nothing is pressed");
                return;
            }
            s_Pointer.position = position;
            if (!s_Dragging)
            {
                s_Dragging = true;
                Send<IBeginDragHandler>(s_Pressed, h => h.OnBeginDrag(s_Pointer));
            }
            Send<IDragHandler>(s_Pressed, h => h.OnDrag(s_Pointer));
        }

        private static void Release()
        {
            if (s_Pressed == null)
            {
                Console.Out.WriteLine("refused: nothing is pressed");
                return;
            }
            GameObject go = s_Pressed;
            PointerEventData data = s_Pointer;
            bool dragged = s_Dragging;
            s_Pressed = null;
            s_Pointer = null;
            s_Dragging = false;
            if (dragged)
            {
                Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            }
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (!dragged)
            {
                Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            }
        }

        // The path may hold spaces and so may the text: the shortest leading part that names an object is the path.
        private static void Type(string rest)
        {
            if (rest.Length == 0)
            {
                Console.Out.WriteLine("usage: type <path> <text>");
                return;
            }
            string path = rest;
            string text = "";
            for (int i = rest.IndexOf(' '); i >= 0; i = rest.IndexOf(' ', i + 1))
            {
                if (Find(rest.Substring(0, i)) != null)
                {
                    path = rest.Substring(0, i);
                    text = rest.Substring(i + 1);
                    break;
                }
            }
            GameObject go = Target(path, "type <path> <text>");
            if (go == null)
            {
                return;
            }
            InputField field = go.GetComponent<InputField>();
            if (field == null)
            {
                Console.Out.WriteLine("refused: " + path + " has no InputField");
                return;
            }
            field.text = text;
        }

        private static void Key(string[] args)
        {
            KeyCode key;
            if (args.Length != 2 || !Enum.TryParse(args[0], true, out key) || (args[1] != "down" && args[1] != "up"))
            {
                Console.Out.WriteLine("usage: key <KeyCode> down|up");
                return;
            }
            Input.SetKey(key, args[1] == "down");
        }

        private static void Show(string path)
        {
            GameObject go = Target(path, "show [path]");
            if (go != null)
            {
                Show(go, 0);
            }
        }

        private static void Show(GameObject go, int depth)
        {
            StringBuilder line = new StringBuilder();
            line.Append(' ', depth * 2).Append(go.name);
            foreach (Text text in go.GetComponents<Text>())
            {
                line.Append(" \"").Append(text.text).Append('"');
            }
            foreach (InputField field in go.GetComponents<InputField>())
            {
                line.Append(" input=\"").Append(field.text).Append('"');
            }
            foreach (Slider slider in go.GetComponents<Slider>())
            {
                line.Append(" value=").Append(Number(slider.value));
            }
            foreach (Image image in go.GetComponents<Image>())
            {
                if (image.sprite != null)
                {
                    line.Append(" sprite=").Append(image.sprite.name);
                }
            }
            if (go.GetComponent<Rigidbody>() != null)
            {
                Vector3 p = go.transform.position;
                line.Append(" position=(").Append(Number(p.x)).Append(", ").Append(Number(p.y)).Append(", ").Append(Number(p.z)).Append(')');
                Vector3 r = go.transform.eulerAngles;
                line.Append(" rotation=(").Append(Number(r.x)).Append(", ").Append(Number(r.y)).Append(", ").Append(Number(r.z)).Append(')');
            }
            foreach (Animator animator in go.GetComponents<Animator>())
            {
                if (animator.state != null)
                {
                    line.Append(" state=").Append(animator.state);
                }
            }
            Console.Out.WriteLine(line.ToString());
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject child = t.GetChild(i).gameObject;
                if (child.activeInHierarchy)
                {
                    Show(child, depth + 1);
                }
            }
        }

        private static string Number(float value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private static bool TryPosition(string[] args, out Vector2 position)
        {
            float x;
            float y;
            position = new Vector2(0f, 0f);
            if (args.Length != 2
                || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return false;
            }
            position = new Vector2(x, y);
            return true;
        }

        // The object at path if it is there and active, else null after saying why.
        private static GameObject Target(string path, string usage)
        {
            if (path.Length == 0)
            {
                Console.Out.WriteLine("usage: " + usage);
                return null;
            }
            GameObject go = Find(path);
            if (go == null)
            {
                Console.Out.WriteLine("refused: " + path + " is missing");
                return null;
            }
            if (!go.activeInHierarchy)
            {
                Console.Out.WriteLine("refused: " + path + " is not active");
                return null;
            }
            return go;
        }

        // First segment: a root scene object's name (creation order, active or not); the rest through Transform.Find.
        private static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.Objects)
            {
                if (go != null && go.transform.parent == null && go.name == rootName)
                {
                    if (slash < 0)
                    {
                        return go;
                    }
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    return t == null ? null : t.gameObject;
                }
            }
            return null;
        }

        // Like Unity's ExecuteEvents: every handler on the object, if the object is active.
        private static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (T handler in go.GetComponents<T>())
            {
                call(handler);
            }
        }
    }
}
