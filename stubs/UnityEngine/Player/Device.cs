// Part of the Unity engine stand-in: the device (one command per input line) and the renderer ("show").
using System;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// 设备命令：wait, show, click, press, move, release, tap, pinch, key, send, quit。
    /// 除 show/quit 外每条命令之后运行一帧。
    /// </summary>
    internal static class Device
    {
        private static GameObject _uiPressed;

        public static void Execute(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (args[0])
                {
                    case "wait":
                        int frames = Math.Max(1, (int)Math.Round(Number(args[1]) / Time.FrameTime));
                        for (int i = 0; i < frames && !Player.QuitRequested; i++) Player.Frame();
                        return;
                    case "show":
                        Show(args.Length > 1 ? line.Substring(5).Trim() : null);
                        return;
                    case "quit":
                        Player.Quit();
                        return;
                    case "click":
                        Click(Target(line.Substring(6).Trim()));
                        break;
                    case "press":
                        Press(args, line.Substring(6).Trim());
                        break;
                    case "move":
                        Input.SetTouch(0, new Vector2(Number(args[1]), Number(args[2])), TouchPhase.Moved);
                        break;
                    case "release":
                        Release();
                        break;
                    case "tap":
                        Press(args, null);
                        Player.Frame();
                        Release();
                        break;
                    case "pinch":
                        Pinch(Number(args[1]));
                        break;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1]));
                        break;
                    case "send":
                        Player.SendMessageNow(args[1], args[2], args.Length > 3 ? string.Join(" ", args, 3, args.Length - 3) : null);
                        break;
                    default:
                        Player.Write("device: unknown command " + args[0]);
                        return;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Player.Write("device: bad command: " + line);
                return;
            }
            Player.Frame();
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static GameObject Target(string path)
        {
            GameObject go = Scenes.Find(path);
            if (go == null || !go.activeInHierarchy)
            {
                Player.Write("device: no active object " + path);
                return null;
            }
            return go;
        }

        #region 指针

        private static void Press(string[] args, string path)
        {
            if (args.Length == 3 && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            {
                Input.SetTouch(0, new Vector2(x, Number(args[2])), TouchPhase.Began);
                return;
            }
            // The named object receives the press even when something covers it, whereas Unity
            // picks the pressed object by raycast, so a covering object would take the press.
            _uiPressed = Target(path);
            if (_uiPressed == null) return;
            PointerEventData data = new PointerEventData();
            // Enter and exit go only to the first object up the parents that has a handler,
            // whereas Unity sends them to every object in the chain from the hovered object up its
            // parents.
            Execute<IPointerEnterHandler>(_uiPressed, h => h.OnPointerEnter(data));
            Execute<IPointerDownHandler>(_uiPressed, h => h.OnPointerDown(data));
        }

        private static void Release()
        {
            if (_uiPressed != null)
            {
                GameObject go = _uiPressed;
                _uiPressed = null;
                PointerEventData data = new PointerEventData();
                Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                // The click fires whenever the pressed object is still active, whereas Unity sends
                // a click only when the pointer comes up over the same object it went down on.
                if (go.activeInHierarchy) Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
                return;
            }
            if (Input.IsTouching(0))
            {
                Input.SetTouch(0, Input.TouchPosition(0), TouchPhase.Ended);
            }
        }

        private static void Click(GameObject go)
        {
            if (go == null) return;
            _uiPressed = go;
            PointerEventData data = new PointerEventData();
            Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Release();
        }

        /// <summary> 两指捏合：三帧（按下、移动 delta 像素、抬起） </summary>
        private static void Pinch(float delta)
        {
            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.SetTouch(0, center - new Vector2(400f, 0f), TouchPhase.Began);
            Input.SetTouch(1, center + new Vector2(400f, 0f), TouchPhase.Began);
            Player.Frame();
            Input.SetTouch(0, center - new Vector2(400f + delta / 2f, 0f), TouchPhase.Moved);
            Input.SetTouch(1, center + new Vector2(400f + delta / 2f, 0f), TouchPhase.Moved);
            Player.Frame();
            Input.SetTouch(0, Input.TouchPosition(0), TouchPhase.Ended);
            Input.SetTouch(1, Input.TouchPosition(1), TouchPhase.Ended);
        }

        /// <summary> 事件沿父级向上冒泡到第一个有处理者的对象 </summary>
        private static void Execute<T>(GameObject go, Action<T> action)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>();
                if (handlers.Length == 0) continue;
                foreach (T handler in handlers)
                {
                    if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                    try
                    {
                        action(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return;
            }
        }

        #endregion

        #region show

        private static void Show(string path)
        {
            if (path == null)
            {
                foreach (Transform root in Scenes.AllRoots())
                {
                    if (root.gameObject.hideFlags != HideFlags.HideInHierarchy) Show(root.gameObject, 0);
                }
                return;
            }
            GameObject go = Scenes.Find(path);
            if (go == null) Player.Write("device: no object " + path);
            else if (!go.activeInHierarchy) Player.Write(go.name + " (inactive)");
            else Show(go, 0);
        }

        private static void Show(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in go._components)
            {
                if (c._destroyed) continue;
                switch (c)
                {
                    case Text text:
                        line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                        if (text.color != Color.black) line.Append(" color=").Append(text.color);
                        break;
                    case Image image:
                        line.Append(" image=").Append(image.sprite != null ? image.sprite.name : "none");
                        if (image.fillAmount < 1f) line.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                        if (image.color != Color.white) line.Append(" color=").Append(image.color);
                        break;
                    case Button button:
                        line.Append(button.interactable ? " button" : " button=off");
                        break;
                    case Toggle toggle:
                        line.Append(toggle.isOn ? " toggle=on" : " toggle=off");
                        break;
                    case Slider slider:
                        line.Append(" slider=").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                        break;
                    case SpriteRenderer sr:
                        line.Append(" sprite=").Append(sr.sprite != null ? sr.sprite.name : "none");
                        if (sr.color != Color.white) line.Append(" color=").Append(sr.color);
                        break;
                    case Collider2D collider when collider.enabled && Camera.main != null:
                        Vector3 p = Camera.main.WorldToScreenPoint(collider.Center);
                        line.Append(" at=").Append(Math.Round(p.x)).Append(',').Append(Math.Round(p.y));
                        break;
                }
            }
            Player.Write(line.ToString());
            foreach (Transform child in go.transform._children.ToArray())
            {
                Show(child.gameObject, depth + 1);
            }
        }

        #endregion
    }
}
