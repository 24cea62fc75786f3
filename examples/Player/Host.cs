/*
 * Drives the game headlessly for a text player. Start resets the engine and loads a scene; each
 * input command then calls the same handlers a pointer or gesture would, and runs frames for
 * Settle seconds. Targets come from Visible, a breadth-first walk that drops inactive objects,
 * siblings drawn before the last opaque cover, and undrawn covers, and flags what lies under a dim
 * cover. Screen builds a keyed snapshot: Show prints it whole, while Changes compares it with the
 * snapshot kept in `last`, the chat nodes already reported and the sound index. Every call into
 * game code goes through Guard, so a failure becomes one error line and play continues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's input and screen: finds objects on screen by name, turns commands into taps, clicks, long
/// presses, flicks and pans, runs frames, and prints what is on screen. No game logic.
/// </summary>
public static class Host
{
    /// <summary>Where one-line errors (unknown name, exceptions from the game) go.</summary>
    public static TextWriter Errors { get => errors ?? Console.Out; set => errors = value; }
    static TextWriter errors;
    /// <summary>Time each input command runs afterwards so its effects settle.</summary>
    public static float Settle = 0.2f;
    /// <summary>
    /// Time step handed to Engine.Run for each frame whenever Wait runs frames.
    /// </summary>
    public const float Frame = 0.05f;

    /// <summary>Launches the game at a scene (title, or directly at a scene: see Scenes.DirectStart).</summary>
    public static void Start(string scene = "title", bool newGame = false)
    {
        // Clearing the sound indexes, `last` and chatSeen makes the first Changes after a new
        // launch report against an empty screen, not a previous game's.
        Engine.Reset();   // a fresh launch: nothing kept from an earlier game
        soundsShown = soundsChanged = 0;
        last.Clear();
        chatSeen.Clear();
        // The builder and the two Scenes flags must be set before LoadScene reads them; any scene
        // other than "title" counts as a direct start.
        Engine.SceneBuilder = Scenes.Build;
        Scenes.DirectStart = scene != "title";
        Scenes.DirectNew = newGame;
        // Guarded, so a failing load is reported and the settle frames still run.
        Guard("start " + scene, () => Engine.LoadScene(scene));
        Wait(Settle);
        Changes();   // what the scene opens with counts as seen; Show() prints it
    }

    // ---------------------------------------------------------------- input

    /// <summary>Click: Button.onClick, Toggle (flip, then onValueChanged), every IPointerClickHandler.</summary>
    public static bool Click(string name)
    {
        // Target writes the reason itself, so a miss returns false without running any frames.
        var go = Target(name);
        if (go == null) return false;
        Guard("click " + name, () => ClickOn(go));
        Wait(Settle);
        return true;
    }

    /// <summary>Pointer down, held past the press interval with frames running, up, then the click that follows.</summary>
    public static bool LongPress(string name)
    {
        var go = Target(name);
        if (go == null) return false;
        // One PointerEventData is shared by down and up, so handlers see a single pointer.
        var data = new PointerEventData();
        Guard("press " + name, () => { foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data); });
        // Holds for the longest intervalAction among the UGuiLongPress components, or 1 s when
        // there are none, plus 0.2 s of margin; intervals 0.5 and 1.5 give a wait of 1.7 s.
        float hold = go.GetComponents<UGuiLongPress>().Select(l => l.intervalAction).DefaultIfEmpty(1f).Max();
        Wait(hold + 0.2f);
        // Up is followed by ClickOn, so click handlers fire after a long press just as they would
        // after a real release.
        Guard("release " + name, () => {
            foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            ClickOn(go);
        });
        Wait(Settle);
        return true;
    }

    /// <summary>
    /// The target is the last unblocked TapGesture in Visible order, as Gesture picks it.
    /// </summary>
    public static bool Tap() => Gesture<TapGesture>("tap", g => g.Tap());

    /// <summary>Flick up/down/left/right (screen vector), then the finger leaves.</summary>
    public static bool Flick(string direction)
    {
        Vector2 v;
        // Each direction is a 200-unit screen vector along one axis; any other word prints the
        // hint and returns false without running frames.
        switch (direction) {
            case "up": v = new Vector2(0, 200); break;
            case "down": v = new Vector2(0, -200); break;
            case "left": v = new Vector2(-200, 0); break;
            case "right": v = new Vector2(200, 0); break;
            default: Errors.WriteLine("flick: up, down, left or right"); return false;
        }
        return Gesture<FlickGesture>("flick", g => { g.Flick(v); Release(g); });
    }

    /// <summary>Drag by dx, then the finger leaves.</summary>
    public static bool Pan(float dx) => Gesture<PanGesture>("pan", g => { g.Pan(new Vector3(dx, 0, 0)); Release(g); });

    /// <summary>Sets the text of the InputField on screen.</summary>
    public static bool Type(string text)
    {
        // Takes the first InputField in breadth-first order, blocked entries included, and assigns
        // its text directly.
        var field = Visible().Select(e => e.go.GetComponent<InputField>()).FirstOrDefault(f => f != null);
        if (field == null) { Errors.WriteLine("type: no input field on screen"); return false; }
        field.text = text;
        Wait(Settle);
        return true;
    }

    /// <summary>Runs frames for that many seconds.</summary>
    public static void Wait(float seconds) => Guard("frames", () => Engine.Run(seconds, Frame));

    /// <summary>
    /// Button.onClick is invoked directly and a Toggle is flipped. Button and Toggle are then
    /// skipped among the IPointerClickHandlers, because their own OnPointerClick would click or
    /// flip a second time.
    /// </summary>
    static void ClickOn(GameObject go)
    {
        var button = go.GetComponent<Button>();
        if (button != null) button.onClick.Invoke();
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;   // raises its onValueChanged
        var data = new PointerEventData();
        foreach (var h in go.GetComponents<IPointerClickHandler>())
            if (!(h is Button) && !(h is Toggle)) h.OnPointerClick(data);
    }

    /// <summary>
    /// Only gestures with a ReleaseGesture on the same object are released; the others are left as
    /// they are.
    /// </summary>
    static void Release(Component g)
    {
        var release = g.GetComponent<ReleaseGesture>();
        if (release != null) release.Release();
    }

    /// <summary>
    /// Picks the last match in breadth-first order among unblocked entries, meaning the deepest
    /// level and the latest sibling there. A miss writes one line and runs no frames.
    /// </summary>
    static bool Gesture<T>(string what, Action<T> act) where T : Component
    {
        var g = Visible().Where(e => !e.blocked).Select(e => e.go.GetComponent<T>()).LastOrDefault(c => c != null);
        if (g == null) { Errors.WriteLine(what + ": nothing on screen takes it"); return false; }
        Guard(what, () => act(g));
        Wait(Settle);
        return true;
    }

    /// <summary>Runs game code as the engine would: an exception is reported in one line and play goes on.</summary>
    static void Guard(string what, Action act)
    {
        // Reflection-invoked code wraps the real exception in a TargetInvocationException, so the
        // inner one is reported. The location is the first stack frame outside System, and the
        // full exception still goes to standard error.
        try { act(); }
        catch (Exception e) {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ") && !l.StartsWith("at System.")) ?? "";
            Errors.WriteLine("error (" + what + "): " + e.GetType().Name + ": " + e.Message + " " + at);
            Console.Error.WriteLine(e);
        }
    }

    // ---------------------------------------------------------------- finding things on screen

    public struct Entry { public GameObject go; public string path; public bool blocked; }

    /// <summary>Objects on screen, breadth-first: active, not hidden by an opaque cover drawn after them,
    /// not in an undrawn canvas; `blocked` when a dimming cover drawn after them takes their input.</summary>
    public static List<Entry> Visible()
    {
        var result = new List<Entry>();
        // Starts from the scene's root objects, with an empty path prefix and nothing blocked.
        var level = Children(Engine.SceneRoots.Where(r => r != null && r.transform.parent == null).ToList(), "", false);
        // Children are only looked up below entries that were kept, so a hidden or undrawn object
        // hides its whole subtree. The blocked flag and the path prefix pass down to every
        // descendant.
        while (level.Count > 0) {
            result.AddRange(level);
            var next = new List<Entry>();
            foreach (var e in level) {
                var t = e.go.transform;
                var kids = new List<GameObject>();
                for (int i = 0; i < t.childCount; i++) kids.Add(t.GetChild(i).gameObject);
                next.AddRange(Children(kids, e.path + "/", e.blocked));
            }
            level = next;
        }
        return result;
    }

    /// <summary>
    /// Among active siblings, finds the index of the last opaque cover and of the last dim cover
    /// (-1 for none). For [A, Dim, B, Opaque, C] only Opaque and C are kept, neither blocked. For
    /// [A, Dim, B], A is blocked while Dim and B are not.
    /// </summary>
    static List<Entry> Children(List<GameObject> siblings, string prefix, bool blocked)
    {
        var active = siblings.Where(g => g != null && g.activeSelf).ToList();
        int opaque = -1, dim = -1;
        for (int i = 0; i < active.Count; i++) {
            var c = active[i].GetComponent<Cover>();
            if (c == null) continue;
            if (c.kind == CoverKind.Opaque) opaque = i;
            if (c.kind == CoverKind.Dim) dim = i;
        }
        var list = new List<Entry>();
        // Starting at the opaque cover keeps the cover itself and drops every sibling drawn before
        // it.
        for (int i = opaque < 0 ? 0 : opaque; i < active.Count; i++) {
            var c = active[i].GetComponent<Cover>();
            if (c != null && c.kind == CoverKind.Undrawn) continue;
            list.Add(new Entry { go = active[i], path = prefix + active[i].name, blocked = blocked || i < dim });
        }
        return list;
    }

    /// <summary>The first object on screen with that name (breadth-first), or ending with that path "a/b".</summary>
    public static GameObject Find(string name) => FindEntry(name)?.go;

    /// <summary>
    /// Breadth-first order means a shallower match wins over a deeper one with the same name.
    /// </summary>
    static Entry? FindEntry(string name)
    {
        foreach (var e in Visible())
            if (e.go.name == name || e.path.EndsWith("/" + name)) return e;
        return null;
    }

    /// <summary>
    /// The checks run in order (found, not under a dim cover, something drawn to hit), and the
    /// first one that fails writes its line.
    /// </summary>
    static GameObject Target(string name)
    {
        var e = FindEntry(name);
        if (e == null) { Errors.WriteLine("no " + name + " on screen"); return null; }
        if (e.Value.blocked) { Errors.WriteLine(name + " is under the lock panel"); return null; }
        if (!Hittable(e.Value.go)) { Errors.WriteLine(name + " is not shown"); return null; }
        return e.Value.go;
    }

    /// <summary>
    /// Has any component that takes a click or a pointer-down; Screen uses this together with
    /// Hittable to list click targets.
    /// </summary>
    static bool Clickable(GameObject go) =>
        go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null ||
        go.GetComponents<IPointerClickHandler>().Length > 0 || go.GetComponents<IPointerDownHandler>().Length > 0;

    /// <summary>Something drawn to hit: an enabled graphic on the object or an active child.</summary>
    static bool Hittable(GameObject go)
    {
        // Recurses only through active children, so an inactive subtree never makes its parent
        // hittable.
        if (Graphic(go)) return true;
        var t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf && Hittable(t.GetChild(i).gameObject)) return true;
        return false;
    }

    static bool Graphic(GameObject go) => go.GetComponents<Graphic>().Any(g => g.enabled);

    // ---------------------------------------------------------------- the screen

    static int soundsShown, soundsChanged;
    /// <summary>
    /// Snapshot from the previous Changes call; keys not yet present read as "".
    /// </summary>
    static Dictionary<string, string> last = new Dictionary<string, string>();
    /// <summary>
    /// Chat nodes already reported by Changes; Show lists the chat without touching it.
    /// </summary>
    static HashSet<GameObject> chatSeen = new HashSet<GameObject>();

    /// <summary>Everything on screen: scene and place, texts, chat, the place message, clickable objects,
    /// items, members, visible mobs, and the sounds played since the last Show.</summary>
    public static string Show()
    {
        var s = Screen();
        var lines = new List<string>();
        lines.Add("scene: " + s["scene"] + (s["at"] != "" ? "   at: " + s["at"] : "") + (s["view"] != "" ? "   view: " + s["view"] : ""));
        if (s["panels"] != "") lines.Add("on top: " + s["panels"]);
        // Adds " (typing)" while the TextControllManager reports that its text is not yet
        // complete.
        if (s["novel"] != "") lines.Add("novel: " + s["novel"] + (Find<TextControllManager>() is TextControllManager tc && !tc.IsComplete ? " (typing)" : ""));
        foreach (var t in s["texts"].Split('\n').Where(t => t != "")) lines.Add("text: " + t);
        var chat = ChatNodes().Select(n => ChatLine(n)).ToList();
        // Only the last 10 chat lines are printed.
        if (chat.Count > 0) { lines.Add("chat:"); lines.AddRange(chat.Skip(Math.Max(0, chat.Count - 10)).Select(c => "  " + c)); }
        if (s["message"] != "") lines.Add("message: " + s["message"]);
        lines.Add("clickable: " + s["clickable"]);
        if (s["blocked"] != "") lines.Add("under lock: " + s["blocked"]);
        if (s["items"] != "") lines.Add("items: " + s["items"]);
        if (s["members"] != "") lines.Add("members: " + s["members"]);
        if (s["mobs"] != "") lines.Add("shown: " + s["mobs"]);
        if (s["images"] != "") lines.Add("images: " + s["images"]);
        // Show keeps its own sound index, separate from the one Changes uses, so each reports
        // every sound once.
        lines.Add("sounds: " + string.Join(", ", AudioSource.Played.Skip(soundsShown)));
        soundsShown = AudioSource.Played.Count;
        return string.Join("\n", lines);
    }

    /// <summary>What changed on screen since the last call, in a few lines: scene, place, novel text, new chat
    /// lines, the place message, new texts, clickable objects, items, members, sounds.</summary>
    public static string Changes()
    {
        var s = Screen();
        var lines = new List<string>();
        // Missing keys read as "", so on the first call every non-empty value counts as changed.
        string Was(string key) => last.TryGetValue(key, out var v) ? v : "";
        if (s["scene"] != Was("scene")) lines.Add("== scene " + s["scene"]);
        // A new place is reported only when it is non-empty; leaving adventure mode adds no line.
        if (s["at"] != Was("at") && s["at"] != "") lines.Add("@ " + s["at"]);
        if (s["view"] != Was("view")) lines.Add(s["view"] != "" ? "view: " + s["view"] : "view closed");
        if (s["panels"] != Was("panels")) lines.Add("on top: " + (s["panels"] == "" ? "-" : s["panels"]));
        if (s["novel"] != Was("novel") && s["novel"] != "") lines.Add("» " + s["novel"]);
        // Drops destroyed chat nodes, which compare equal to null in Unity, so the set does not
        // keep dead objects.
        chatSeen.RemoveWhere(g => g == null);
        // HashSet.Add returns true only for nodes not yet seen, so each chat line is reported
        // once.
        foreach (var node in ChatNodes().Where(n => chatSeen.Add(n))) lines.Add("chat: " + ChatLine(node));
        if (s["message"] != Was("message") && s["message"] != "") lines.Add("message: " + s["message"]);
        // Texts are compared line by line: only new lines are reported, and removed ones are not
        // mentioned.
        var before = Was("texts").Split('\n');
        foreach (var t in s["texts"].Split('\n').Where(t => t != "" && !before.Contains(t))) lines.Add("+ " + t);
        var diff = Diff(Was("clickable"), s["clickable"]);
        if (diff != "") lines.Add("clickable: " + diff);
        if (s["items"] != Was("items")) lines.Add("items: " + (s["items"] == "" ? "-" : s["items"]));
        if (s["members"] != Was("members")) lines.Add("members: " + (s["members"] == "" ? "-" : s["members"]));
        if (s["images"] != Was("images")) lines.Add("images: " + (s["images"] == "" ? "-" : s["images"]));
        var sounds = AudioSource.Played.Skip(soundsChanged).ToList();
        soundsChanged = AudioSource.Played.Count;
        if (sounds.Count > 0) lines.Add("sound: " + string.Join(", ", sounds));
        // The whole snapshot is stored, so the next call compares against this screen.
        last = s;
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Splits both lists on ", " and reports added names with + and removed ones with -. "A, B"
    /// becoming "B, C" gives "+C -A".
    /// </summary>
    static string Diff(string before, string now)
    {
        var a = before.Split(", ").Where(x => x != "").ToList();
        var b = now.Split(", ").Where(x => x != "").ToList();
        return string.Join(" ", b.Except(a).Select(x => "+" + x).Concat(a.Except(b).Select(x => "-" + x)));
    }

    static Dictionary<string, string> Screen()
    {
        var visible = Visible();
        var s = new Dictionary<string, string>();
        s["scene"] = Application.loadedLevelName ?? "";

        var data = Find<SaveLoadManager>()?.data;
        bool adventure = Find<PlaceManager>() != null;
        // Filled only in adventure scenes (a PlaceManager exists) once the save data has a place,
        // as place/scene/local.
        s["at"] = adventure && data != null && data.placeName != null ? data.placeName + "/" + data.sceneName + "/" + data.localName : "";
        var viewer = Find<ViewerManager>();
        s["view"] = viewer != null && viewer.show
            ? viewer.usingID + (((RectTransform)viewer.kakudaiContent.transform).anchoredPosition.x < -320 ? " (page 2)" : " (page 1)") : "";
        // Lists covers that are drawn and not marked quiet, in breadth-first order.
        s["panels"] = string.Join(", ", visible.Where(e => e.go.GetComponent<Cover>() is Cover c && c.kind != CoverKind.Undrawn && !c.quiet)
                                                .Select(e => e.go.name));

        var text = Find<TextControllManager>();
        // currentText and _uiText are read by reflection through Field.
        s["novel"] = text != null ? Field<string>(text, "currentText") ?? "" : "";

        // Texts of their own (not button labels, chat lines, the novel line or the place message).
        var message = Find<MessageManager>()?.textForPlace;
        var chatContent = Find<ChatManager>()?.content;
        var novelText = text != null ? Field<Text>(text, "_uiText") : null;
        // Computed once here, because both the text filter and the clickable lists need it.
        var clickables = visible.Where(e => Clickable(e.go) && Hittable(e.go)).ToList();
        // A Text counts as its own when it is enabled and non-empty, is not the place message or
        // the novel line, is not under the chat content, and is not a child named "Text" of a
        // clickable, which shows as that button's label instead.
        s["texts"] = string.Join("\n", visible
            .Where(e => e.go.GetComponent<Text>() is Text t && t.enabled && !string.IsNullOrEmpty(t.text) && t != message && t != novelText
                        && (chatContent == null || !Under(e.go, chatContent))
                        && !clickables.Any(c => e.go.transform.parent == c.go.transform && e.go.name == "Text"))
            .Select(e => OneLine(e.go.GetComponent<Text>().text)));
        s["message"] = message != null && message.gameObject.activeInHierarchy ? message.text ?? "" : "";

        // When more than one visible clickable shares a name, the parent name is prepended, as in
        // "Dialog/OK". "~" marks a long press, and the label from an active child "Text" is
        // appended in quotes.
        string Name(Entry e) {
            var own = e.go.transform.Find("Text");   // a button's label
            var label = own != null && own.gameObject.activeSelf && own.GetComponent<Text>() is Text t && t.text != "" ? OneLine(t.text) : null;
            var dup = visible.Count(o => o.go.name == e.go.name && Clickable(o.go)) > 1;
            var name = dup && e.go.transform.parent != null ? e.go.transform.parent.name + "/" + e.go.name : e.go.name;
            var press = e.go.GetComponent<UGuiLongPress>() != null ? "~" : "";
            // click points are drawn (at alpha 0.3) only in debug mode
            var marked = e.go.GetComponent<ClickPoint>() != null && e.go.GetComponent<Image>().color.a > 0 ? " (marked)" : "";
            return name + press + marked + (label != null ? " \"" + label + "\"" : "");
        }
        // Both lists use Name, split by whether a dim cover blocks the entry.
        s["clickable"] = string.Join(", ", clickables.Where(e => !e.blocked).Select(Name));
        s["blocked"] = string.Join(", ", clickables.Where(e => e.blocked).Select(Name));

        // Uses Objects instead of Visible, so items count even under covers; icons without info
        // are empty slots and are skipped.
        var items = Objects<ItemIcon>().Where(i => i.info != null).OrderBy(i => i.slotNumber).ToList();
        var selected = Find<ItemManager>()?.selectedInfo;
        s["items"] = string.Join(", ", items.Select(i => i.slotNumber + ":" + i.info.id + " " + i.info.name + (selected == i.info ? " (selected)" : "")));
        var faces = Objects<FaceIcon>().Where(i => i.info != null).OrderBy(i => i.slotNumber).ToList();
        var chosen = Find<MemberManager>()?.selectedInfo;
        s["members"] = string.Join(", ", faces.Select(i => i.slotNumber + ":" + i.info.id + " " + i.info.name + (chosen == i.info ? " (selected)" : "")));
        // A mob counts only when hittable, and is shown with its animator's last trigger in
        // parentheses when there is one.
        s["mobs"] = string.Join(", ", visible.Where(e => (e.go.GetComponent<MobObjectSimple>() != null || e.go.GetComponent<MobObjectAnime>() != null) && Hittable(e.go))
                                              .Select(e => e.go.name + (e.go.GetComponent<Animator>() is Animator a && !string.IsNullOrEmpty(a.LastTrigger) ? "(" + a.LastTrigger + ")" : "")));
        // Only enabled RawImages with a texture are listed; an alpha below 1 counts as still
        // fading in.
        s["images"] = string.Join(", ", visible.Select(e => e.go.GetComponent<RawImage>()).Where(r => r != null && r.enabled && r.texture != null)
                                                .Select(r => r.name + " " + r.texture.name + (r.color.a < 1 ? " (fading in)" : "")));
        return s;
    }

    /// <summary>
    /// Each direct child of the chat content, in sibling order, is one chat entry; there are none
    /// when no ChatManager exists.
    /// </summary>
    static IEnumerable<GameObject> ChatNodes()
    {
        var content = Find<ChatManager>()?.content;
        if (content == null) yield break;
        var t = content.transform;
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i).gameObject;
    }

    /// <summary>
    /// Joins the texts of the node's active descendants with spaces.
    /// </summary>
    static string ChatLine(GameObject node) =>
        string.Join(" ", node.GetComponentsInChildren<Text>().Select(t => OneLine(t.text)));

    /// <summary>
    /// Also true when go is the ancestor itself.
    /// </summary>
    static bool Under(GameObject go, GameObject ancestor)
    {
        for (var t = go.transform; t != null; t = t.parent) if (t.gameObject == ancestor) return true;
        return false;
    }

    static string OneLine(string text)
    {
        // Carriage returns are dropped and each newline or blank line becomes " / ". A
        // 350-character result keeps only its last 300 characters, behind "…".
        text = (text ?? "").Replace("\r", "").Trim().Replace("\n\n", " / ").Replace("\n", " / ");
        return text.Length > 300 ? "…" + text.Substring(text.Length - 300) : text;
    }

    /// <summary>The scene's component of that type, without the error log a missing singleton gives.</summary>
    static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    /// <summary>Components of active objects of the scene, covered or not.</summary>
    static IEnumerable<T> Objects<T>() where T : Component
    {
        // Depth-first with a stack from the active roots, pushing only active children; covers are
        // not checked.
        var stack = new Stack<Transform>(Engine.SceneRoots.Where(r => r != null && r.activeSelf && r.transform.parent == null).Select(r => r.transform));
        while (stack.Count > 0) {
            var t = stack.Pop();
            var c = t.GetComponent<T>();
            if (c != null) yield return c;
            for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
        }
    }

    /// <summary>
    /// Reads a public or private instance field by name; when there is no such field the null
    /// result is returned as is, which suits the reference types read here.
    /// </summary>
    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)?.GetValue(target);
}
