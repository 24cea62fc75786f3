/*
 * Builds, in code, the object tree each named scene would load from its scene file, so the scripts
 * find their parts by name and field. Build checks the name, creates the Managers object and the
 * fade overlay, and then hands the Canvas to Title, Novel or Adventure. Adventure reads the tables
 * at the top: Locals drives BuildPlaces, and Views names the zoom views. Parts turns every public
 * Component field of a local or view into a child object, using Hidden, Special, Refs and Clips.
 * The small helpers (Obj, Label, Panel, Btn, Set) do the actual construction, and the Cover
 * component records how the host draws each object and where its input goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as its Unity scene file would: objects named as the scripts look them up, every
/// serialized field set, buttons and long presses wired to the hooks the scripts offer. No game logic.
/// </summary>
public static class Scenes
{
    /// <summary>The game was started at a scene (not the title): that first scene holds a MockTitle with LOAD on.</summary>
    public static bool DirectStart;
    /// <summary>With DirectStart: a ContinueFlase too (the word `new` after the scene name).</summary>
    public static bool DirectNew;

    /// <summary>
    /// Build rejects any other name. "title" goes to Title, names starting with "Novel" go to
    /// Novel, and the rest go to Adventure, which also needs the name as a key in Locals and Views.
    /// </summary>
    public static readonly string[] Names = { "title", "NovelTest", "Novel2", "Novel_end1", "Novel_end2", "FirstGame", "SecondGame" };

    // ---------------------------------------------------------------- layout tables

    /// <summary>Locals of each episode by class; the namespace <Episode>_<Place>_<Scene> gives place and scene,
    /// LocalMain's object is "Main". A place's and a scene's first entry is its target.</summary>
    static readonly Dictionary<string, Type[]> Locals = new Dictionary<string, Type[]> {
        ["FirstGame"] = new[] {
            typeof(FirstGame_Park_Scene1.LocalMain), typeof(FirstGame_Park_Scene1.Local1),
            typeof(FirstGame_Park_Scene1.Local2), typeof(FirstGame_Park_Scene1.Local2_1),
            typeof(FirstGame_Park_Scene2.LocalMain), typeof(FirstGame_Park_Scene3.LocalMain) },
        ["SecondGame"] = new[] {
            typeof(SecondGame_Tunnel_Scene1.LocalMain), typeof(SecondGame_Tunnel_Scene1.Local1),
            typeof(SecondGame_Internal_Scene1.LocalMain),
            typeof(SecondGame_Crash_Scene1.LocalMain), typeof(SecondGame_Crash_Scene1.Local1) },
    };

    /// <summary>Zoom views, named by resource: class <Episode>.<name> where there is one, else DammyItem.</summary>
    static readonly Dictionary<string, string> Views = new Dictionary<string, string> {
        ["FirstGame"] = "Bin2 Bin3 Nipper1 Tabaco1 Test1 Neko1 Kakuzai1 Tabaco2 Bin1",
        ["SecondGame"] = "Test1 Neko1 Kinoko1 Girl1",
    };

    /// <summary>Parts inactive in the scene file (what the code later shows with VisibleOn / SyncVisible).
    /// Dialogs and the two-choice panel always start inactive.</summary>
    static readonly Dictionary<Type, string> Hidden = new Dictionary<Type, string> {
        [typeof(FirstGame_Park_Scene1.LocalMain)] = "girlMob girlMob2 particleMob",
        [typeof(FirstGame_Park_Scene1.Local1)] = "click3 girlMob girlMob2",
        [typeof(FirstGame_Park_Scene1.Local2)] = "click3 tabacoMob2 kinokoParticleMob smokeMob",
        [typeof(FirstGame_Park_Scene1.Local2_1)] = "click2 click3 click4 tabacoMob fireMob smokeMob",
        [typeof(FirstGame_Park_Scene2.LocalMain)] = "click2 smokeMob",
        [typeof(FirstGame_Park_Scene3.LocalMain)] = "click3 click4 area1 kinokoParticleMob",
        [typeof(FirstGame.Test1)] = "click1 tachiKinokoMob",
        [typeof(FirstGame.Nipper1)] = "textMob2",
        [typeof(SecondGame.Test1)] = "tachiMob",
        [typeof(SecondGame_Tunnel_Scene1.LocalMain)] = "click4 girlMob",
        [typeof(SecondGame_Internal_Scene1.LocalMain)] = "click1 click2 click3 click4 click5 area1",
        [typeof(SecondGame_Crash_Scene1.LocalMain)] = "click2 girlMob",
    };

    /// <summary>Parts whose component is a subclass of the field's type ("Owner.field").</summary>
    static readonly Dictionary<string, Type> Special = new Dictionary<string, Type> {
        ["FirstGame_Park_Scene2.LocalMain.cageMob"] = typeof(CageMob),
        ["FirstGame_Park_Scene3.LocalMain.kinokoMob"] = typeof(KinokoMob),
    };

    /// <summary>Fields pointing at a part of another local of the same place: "Scene/Local/part".</summary>
    static readonly Dictionary<string, string> Refs = new Dictionary<string, string> {
        ["FirstGame_Park_Scene1.Local2_1.smokeMob_S2LM"] = "Scene2/Main/smokeMob",
    };

    /// <summary>Animation events of the clips, per component and trigger (the mushroom's "useKakuzai" fires none).</summary>
    static readonly Dictionary<Type, (string trigger, string[] events)> Clips = new Dictionary<Type, (string, string[])> {
        // Parts uses an entry only when the component is a MobObjectAnime and its type is a key
        // here, passing the trigger and the event names to AddClipEvents on the new Animator.
        [typeof(CageMob)] = ("break", new[] { "AnimeStartEvent", "NipperSound", "CageBroken", "AnimeEndEvent" }),
        [typeof(KinokoMob)] = ("small", new[] { "AnimeStartEvent", "StupidSound", "AnimeEndEvent" }),
    };

    // ---------------------------------------------------------------- entry

    public static void Build(string name)
    {
        // The check runs before any object exists, so an unknown name leaves the scene untouched.
        if (!Names.Contains(name)) throw new ArgumentException("no scene " + name);
        // The managers object, in every scene; duplicates remove their components in Awake.
        var managers = Obj("Managers");
        // Set is used because it reaches non-public fields, searching base classes too; it throws
        // if the field is absent.
        Set(managers.AddComponent<Util.DontDestory>(), "dontDestoryOnLoad", true);
        managers.AddComponent<GameManager>();
        managers.AddComponent<SaveLoadManager>();
        managers.AddComponent<FlagManager>();
        managers.AddComponent<SoundManager>();
        // DirectStart is cleared at once, so only the first scene built afterwards gets the
        // MockTitle; DirectNew is read only inside this branch and is not cleared.
        if (DirectStart) {
            DirectStart = false;
            Set(Obj("MockTitle").AddComponent<MockTitle>(), "LOAD", true);
            if (DirectNew) Obj("ContinueFlase").AddComponent<ContinueFlase>();
        }

        // The Canvas has no parent and is the root of every UI object below, while the manager
        // objects stay at the top level.
        var canvas = Obj("Canvas").transform;
        var fade = Obj("FadeOverlay", canvas, false);   // TransitionManager brings it to the front
        Cover.Add(fade, CoverKind.Opaque);
        // The same overlay object carries the Image given to TransitionManager and the Fade handed
        // on below.
        Obj("TransitionManager").AddComponent<TransitionManager>().fadeImage = fade.AddComponent<Image>();
        var fader = fade.AddComponent<Fade>();
        // Only the title and novel scripts receive the Fade; Adventure gets just the canvas.
        if (name == "title") Title(canvas).fade = fader;
        else if (name.StartsWith("Novel")) Novel(name, canvas).fade = fader;
        else Adventure(name, canvas);
    }

    // ---------------------------------------------------------------- title

    static Title Title(Transform canvas)
    {
        Label(Obj("Logo", canvas).transform, "Chat Adventure");
        var title = Obj("Title").AddComponent<Title>();
        var buttons = Obj("Buttons", canvas).transform;
        Btn("NewGameButton", buttons, "New Game", title.OnClickNew);
        // The Continue button is built inactive, so it starts hidden.
        Btn("ContinueButton", buttons, "Continue", title.OnClickLoad).gameObject.SetActive(false);
        Btn("CreditButton", buttons, "Credit", title.OnClickCredit);
        Btn("SelectButton", buttons, "Episodes", title.OnClickSelect);
        title.buttons = buttons;

        // Panel makes it inactive with an Image and an Opaque cover; the title script gets only
        // its transform.
        var credit = Panel("CreditPanel", canvas);
        Label(credit.transform, "Credits: the game's authors");
        Btn("CreditCloseButton", credit.transform, "Close", title.CloseCredit);
        Set(title, "creditPanel", credit.transform);

        var select = Panel("SelectPanel", canvas);
        var sp = select.AddComponent<SelectPanel>();
        // Btn returns the Button, and only its transform is stored in the select panel.
        Set(sp, "firstButton", Btn("FirstButton", select.transform, "Episode 1", sp.OnClickFirst).transform);
        Set(sp, "secondButton", Btn("SecondButton", select.transform, "Episode 2", sp.OnClickSecond).transform);
        Btn("SelectReturnButton", select.transform, "Return", sp.OnClickReturn);
        Set(title, "selectPanel", select.transform);

        var err = Panel("LoadErrDialog", canvas);
        Label(err.transform, "The save data could not be read.");
        Btn("LoadErrOkButton", err.transform, "OK", title.OnClickLoadErrDialogBtn);
        // The dialog is public on Title, so it is assigned directly, unlike the panels set through
        // Set.
        title.loadErrDialog = err;
        return title;
    }

    // ---------------------------------------------------------------- novel scenes

    static ScenarioManager Novel(string name, Transform canvas)
    {
        var backlog = Obj("BacklogWindow", canvas);
        Cover.Add(backlog, CoverKind.Opaque);
        // An empty Text child named "BacklogText" that BackLogManager receives as backlogText.
        var backlogText = Label(backlog.transform, "", "BacklogText");
        var bar = Obj("Scrollbar", backlog.transform).AddComponent<Scrollbar>();

        // The main window covers the backlog while it is in front (BackLogManager orders them).
        var main = Obj("MainWindow", canvas);
        // The main window is created after the backlog, so its cover sits later among the Canvas
        // children, and quiet keeps it from being reported as on top.
        Cover.Add(main, CoverKind.Opaque, true);
        // Two display layers, each a RawImage with a Layer script, in the order Layer1 then
        // Layer2.
        foreach (var layer in new[] { "Layer1", "Layer2" }) {
            var go = Obj(layer, main.transform);
            go.AddComponent<RawImage>();
            go.AddComponent<Layer>();
        }
        // The Text gets the default name "Text" under a "TextBox" child of the main window.
        var text = Label(Obj("TextBox", main.transform).transform, "", "Text");
        main.AddComponent<TapGesture>();
        main.AddComponent<FlickGesture>();
        // The Tap and Flick gestures sit on the same object as NovelInputGesture, which
        // BackLogManager receives as ges.
        var ges = main.AddComponent<NovelInputGesture>();

        // Menu returns the menu button's transform, which BackLogManager keeps as menuButton.
        var menuButton = Menu(canvas);

        var scenario = Obj("ScenarioManager");
        var sm = scenario.AddComponent<ScenarioManager>();
        // The scenario file name is the scene name itself, for example "NovelTest".
        sm.LoadFileName = name;
        scenario.AddComponent<CommandController>();
        Set(Obj("TextControllManager").AddComponent<TextControllManager>(), "_uiText", text);
        Obj("TextureresourceManager").AddComponent<TextureresourceManager>();
        var bl = Obj("BackLogManager").AddComponent<BackLogManager>();
        Set(bl, "menuButton", menuButton);
        Set(bl, "backlogText", backlogText);
        Set(bl, "backlogWindow", backlog.transform);
        Set(bl, "mainWindow", main.transform);
        // The backlog's Return button calls BackLogManager.Hide, which is why the manager must
        // exist before this button is made.
        Set(bl, "returnButton", Btn("BacklogReturnButton", backlog.transform, "Return", bl.Hide).transform);
        Set(bl, "ges", ges);
        Set(bl, "bar", bar);
        return sm;
    }

    /// <summary>Menu button and panel (inactive), as in the novel and adventure scenes.</summary>
    static Transform Menu(Transform canvas)
    {
        // The button is added to the MenuButton's own object, and Btn gives it the Image and the
        // "Menu" label.
        var mb = Obj("MenuButton", canvas).AddComponent<MenuButton>();
        Btn(mb.gameObject, "Menu", mb.ShowMenu);
        var panel = Panel("MenuPanel", canvas);
        var mp = panel.AddComponent<MenuPanel>();
        // A Toggle with its own Image and a "Debug" label; its bool value is ignored by the
        // listener.
        var toggle = Obj("DebugToggle", panel.transform).AddComponent<Toggle>();
        toggle.gameObject.AddComponent<Image>();
        Label(toggle.transform, "Debug");
        toggle.onValueChanged.AddListener(_ => mp.OnClickToggleDebug());
        Set(mp, "toggleDebug", toggle);
        Btn("MenuTitleButton", panel.transform, "Title", mp.OnClickTitle);
        Btn("MenuSaveButton", panel.transform, "Save", mp.OnClickSaveButton);
        Btn("MenuCloseButton", panel.transform, "Close", mp.OnClickReturn);
        // The menu panel is built inactive by Panel, and the MenuButton holds its transform.
        Set(mb, "menuPanel", panel.transform);
        return mb.transform;
    }

    // ---------------------------------------------------------------- adventure scenes

    static void Adventure(string episode, Transform canvas)
    {
        // Game window: places, arrows, the place message and the zoom viewer.
        var game = Obj("GameWindow", canvas);
        // PlaceView holds the scrolling place content and the three arrows; ViewerManager receives
        // it as placeView.
        var placeView = Obj("PlaceView", game.transform);
        var placeScroll = Obj("PlaceScroll", placeView.transform).AddComponent<ScrollRect>();
        var content = Obj("PlaceContent", placeScroll.transform).AddComponent<PlaceContent>();
        // The PlaceContent object's RectTransform becomes what the ScrollRect scrolls.
        placeScroll.content = Rt(content.gameObject);
        // Collects the particle objects from places and zoom views alike; ParticleManager gets
        // them as an array at the end.
        var particles = new List<GameObject>();
        // Places are built before the arrows, so the arrows come after PlaceScroll among
        // PlaceView's children.
        BuildPlaces(episode, content.transform, particles);
        // The order Left, Right, Return matters: PlaceManager takes arrows[0], [1] and [2] in that
        // order.
        var arrows = new[] { "LeftArrow", "RightArrow", "ReturnArrow" }.Select(n => {
            var arrow = Obj(n, placeView.transform).AddComponent<MoveArrow>();
            // With a null label Btn adds neither Image nor Text, only a Button calling the arrow's
            // click handler.
            Btn(arrow.gameObject, null, arrow.OnPointerClick);
            // The visible arrow is a separate inactive child named "Arrow", kept in the
            // MoveArrow's arrow field.
            arrow.arrow = Obj("Arrow", arrow.transform, false);
            arrow.arrow.AddComponent<Image>();
            return arrow;
        }).ToArray();
        var placeText = Label(game.transform, "", "PlaceMessage");

        // The zoom backdrop starts inactive, and its Opaque cover hides what was drawn before it.
        var backGround = Obj("KakudaiBackGround", game.transform, false);
        backGround.AddComponent<Image>();
        Cover.Add(backGround, CoverKind.Opaque);
        var nameText = Label(backGround.transform, "", "NameText");
        var kakudaiView = Obj("KakudaiView", game.transform);
        var kakudai = Obj("KakudaiContent", kakudaiView.transform);
        // KakudaiGesture, its Carousel and that Carousel's Animator all sit on KakudaiContent,
        // next to the Pan, Flick and Release gestures.
        var gesture = kakudai.AddComponent<KakudaiGesture>();
        gesture.content = Rt(kakudai);
        gesture.carousel = kakudai.AddComponent<Carousel>();
        gesture.carousel.animetor = kakudai.AddComponent<Animator>();
        kakudai.AddComponent<PanGesture>();
        kakudai.AddComponent<FlickGesture>();
        kakudai.AddComponent<ReleaseGesture>();
        // Zoom views are built active here, but the Undrawn cover on their parent keeps them from
        // being drawn.
        var disabled = Obj("DisableKakudaiCanvas", game.transform);
        Cover.Add(disabled, CoverKind.Undrawn);
        foreach (var view in Views[episode].Split(' ')) {
            // The lookup uses an assembly-qualified name, for example "FirstGame.Bin2,
            // Assembly-CSharp"; when no such class exists, the view becomes a DammyItem.
            var type = Type.GetType(episode + "." + view + ", Assembly-CSharp") ?? typeof(DammyItem);
            // Parts then gives the view its click points and mobs, adding any particle objects to
            // the same list.
            Parts((MonoBehaviour)Obj(view, disabled.transform).AddComponent(type), particles);
        }

        // Chat window with its log; the remark panel.
        var chatWindow = Obj("ChatWindow", canvas);
        chatWindow.AddComponent<Image>();
        var cw = chatWindow.AddComponent<ChatWindow>();
        var longPress = chatWindow.AddComponent<UGuiLongPressScroll>();
        // A long press on the chat window calls the ChatWindow's handler.
        longPress.onLongPress.AddListener(cw.OnLongPressChatWindow);
        var chatScroll = Obj("ChatScroll", chatWindow.transform);
        var scroll = chatScroll.AddComponent<ScrollRect>();
        var scrollController = chatScroll.AddComponent<ScrollController>();
        // Both listeners run on every scroll change: the ScrollController's handler and the
        // long-press component's scroll notice.
        scroll.onValueChanged.AddListener(scrollController.OnChangedScrollPosition);
        scroll.onValueChanged.AddListener(_ => longPress.OnValueChangedScroll());
        var chatContent = Obj("ChatContent", chatScroll.transform);
        scroll.content = Rt(chatContent);

        // CoverKind.None: the remark panel starts inactive with an Image but gets no Cover.
        var hatugen = Panel("HatugenPanel", canvas, CoverKind.None);
        var hp = hatugen.AddComponent<HatugenPanel>();
        Obj("InputField", hatugen.transform).AddComponent<InputField>();
        Btn("SendButton", hatugen.transform, "Send", hp.OnPressHatugenButton);
        cw.hatugenPanel = hatugen;

        // Item and member panels: the one drawn last is the one seen.
        var inventory = Obj("Inventory", canvas).transform;
        // Members are built after items, and each Slots panel carries a quiet Opaque cover.
        var items = Slots("ItemPanel", "ItemSlot", inventory, typeof(ItemSlot));
        var members = Slots("MemberPanel", "MemberSlot", inventory, typeof(MemberSlot));
        var toggle = Obj("ToggleButton", canvas).AddComponent<ToggleButton>();
        Btn(toggle.gameObject, "Items/Members", toggle.OnClickToggleItemMemberButton);

        // The chat button starts inactive, with an Image and a "▼ chat" label.
        var chatButton = Obj("ChatButton", canvas, false);
        chatButton.AddComponent<Image>();
        chatButton.AddComponent<ChatButton>();
        Label(chatButton.transform, "▼ chat");

        // Tutorial: a dimming lock panel and finger cursors, raised above it by TutorialManager.
        var lockPanel = Obj("LockPanel", canvas, false);
        lockPanel.AddComponent<Image>();
        Cover.Add(lockPanel, CoverKind.Dim);
        // Each cursor is an inactive Canvas child with an Image and a label built from "☞ " and
        // its hint.
        GameObject Cursor(string name, string hint) {
            var c = Obj(name, canvas, false);
            c.AddComponent<Image>();
            Label(c.transform, "☞ " + hint);
            return c;
        }
        var tm = Obj("TutorialManager").AddComponent<TutorialManager>();
        Set(tm, "lockPanel", lockPanel.transform);
        Set(tm, "chatButton", chatButton.transform);
        Set(tm, "yubiCursol", Cursor("YubiCursol", "tap the chat button").transform);
        Set(tm, "yubiCursolLongPress", Cursor("YubiCursolLongPress", "long-press the member icon").transform);
        Set(tm, "yubiCursolKirikae", Cursor("YubiCursolKirikae", "switch items and members").transform);
        Set(tm, "yubiCursolLongPress2", Cursor("YubiCursolLongPress2", "long-press the chat window").transform);
        // "UI" is the canvas itself.
        Set(tm, "UI", canvas);
        Set(tm, "memberPanel", members.transform);
        Set(tm, "kirikaeButton", toggle.transform);
        Set(tm, "chatWindow", chatWindow.transform);

        // This menu's returned transform is not needed in this scene.
        Menu(canvas);

        // Managers of the scene.
        var chat = Obj("ChatManager").AddComponent<ChatManager>();
        // Node prefabs are kept only as RectTransforms; the two speech nodes both use a "Speak"
        // text child.
        chat.nodeWriteActionPrefab = Node("NodeWriteAction", "Message");
        chat.nodeSayHuman1_Prefab = Node("NodeSayHuman1", "Speak");
        chat.nodeSayOnryo_Prefab = Node("NodeSayOnryo", "Speak");
        chat.content = chatContent;
        chat.scrollRect = scroll;
        chat.chatButton = chatButton;
        // The data paths are built from the episode, for example "/FirstGame/chat".
        Set(chat, "dataPath", "/" + episode + "/chat");

        var im = Obj("ItemManager").AddComponent<ItemManager>();
        Set(im, "dataPath", "/" + episode + "/item");
        // "OnLongPress" is bound by name on the icon script, so that method must exist on ItemIcon
        // and FaceIcon.
        im.itemIconPrefab = Icon("ItemIcon", typeof(ItemIcon), "OnLongPress");
        var mm = Obj("MemberManager").AddComponent<MemberManager>();
        Set(mm, "dataPath", "/" + episode + "/member");
        mm.faceIconPrefab = Icon("FaceIcon", typeof(FaceIcon), "OnLongPress");
        var msg = Obj("MessageManager").AddComponent<MessageManager>();
        Set(msg, "dataPath", "/" + episode + "/message");
        msg.textForPlace = placeText;

        var vm = Obj("ViewerManager").AddComponent<ViewerManager>();
        vm.placeView = placeView;
        vm.kakudaiView = kakudaiView;
        vm.nameText = nameText;
        vm.kakudaiContent = kakudai;
        vm.backGround = backGround.transform;
        // The close button sits on the zoom backdrop and calls ViewerManager.CloseView.
        Btn("ViewCloseButton", backGround.transform, "Close", vm.CloseView);
        Set(vm, "disableKakudaiCanvas", disabled.transform);
        Set(vm, "toggleItemAndMemberButton", toggle.transform);
        Set(vm, "members", members.transform);
        Set(vm, "items", items.transform);

        var em = Obj("EffectManager").AddComponent<EffectManager>();
        em.chatWindow = Rt(chatWindow);
        em.gameWindow = Rt(game);
        // The list is copied to an array here, after every place and zoom view has added to it.
        Obj("ParticleManager").AddComponent<ParticleManager>().m_particles = particles.ToArray();

        var pm = Obj("PlaceManager").AddComponent<PlaceManager>();
        pm.scrollRect = placeScroll;
        pm.placeContent = content;
        // These indexes match the name order at the arrows' creation: Left, Right, Return.
        pm.leftArrow = arrows[0];
        pm.rightArrow = arrows[1];
        pm.returnArrow = arrows[2];
    }

    /// <summary>Places, scenes and locals under the place content, from the Locals table.</summary>
    static void BuildPlaces(string episode, Transform content, List<GameObject> particles)
    {
        // Cross-local fields are only resolved after the loop, because the target local may come
        // later in Locals; for example, Scene1's Local2_1 points into Scene2.
        var refs = new List<(MonoBehaviour owner, FieldInfo field, Transform place, string path)>();
        // The table's order decides which local creates each place and scene, so the first entry
        // for a place sets its target.
        foreach (var type in Locals[episode]) {
            // For example, "FirstGame_Park_Scene1" splits into FirstGame, Park and Scene1.
            var ns = type.Namespace.Split('_');   // Episode, Place, Scene
            // FindChild returns null until an earlier entry has created this place, so only the
            // first local of a place creates it.
            var place = content.FindChild(ns[1]);
            if (place == null) {
                place = Obj(ns[1], content).transform;
                var pb = place.gameObject.AddComponent<PlaceBase>();
                pb.placeName = ns[1];
                // The place's target is the scene of the local that created it, for example
                // "Scene1" for Park.
                pb.target = ns[2];
            }
            var scene = place.FindChild(ns[2]);
            if (scene == null) {
                scene = Obj(ns[2], place).transform;
                // Every scene's target is "Main", whichever local created it.
                scene.gameObject.AddComponent<SceneBase>().target = "Main";
            }
            // LocalMain is named "Main"; the others keep their class name, such as "Local2_1".
            var local = Obj(type.Name == "LocalMain" ? "Main" : type.Name, scene);
            local.AddComponent<Image>();
            var owner = (MonoBehaviour)local.AddComponent(type);
            // Fields listed in Refs are recorded here, and Parts skips them so no child is made
            // for them.
            foreach (var field in PartFields(type).Where(f => Refs.ContainsKey(type.FullName + "." + f.Name)))
                refs.Add((owner, field, place, Refs[type.FullName + "." + field.Name]));
            Parts(owner, particles);
        }
        foreach (var (owner, field, place, path) in refs) {
            // The path is walked from the place; "Scene2/Main/smokeMob" goes Park → Scene2 → Main
            // → smokeMob.
            var target = path.Split('/').Aggregate(place, (t, name) => t.FindChild(name));
            // The field gets the component of its declared type from the object found.
            field.SetValue(owner, target.GetComponent(field.FieldType));
        }
    }

    /// <summary>
    /// These are public instance fields of Component type, inherited public ones included, and they
    /// are what Parts builds.
    /// </summary>
    static IEnumerable<FieldInfo> PartFields(Type type) =>
        type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => typeof(Component).IsAssignableFrom(f.FieldType));

    /// <summary>A local's or zoom view's click points and mobs, made from its public fields: a child named after
    /// the field, carrying the field's component (or the Special one) and what that component needs.</summary>
    static void Parts(MonoBehaviour owner, List<GameObject> particles)
    {
        var type = owner.GetType();
        // A type absent from Hidden gets an empty list, so all its non-dialog parts start active.
        var hidden = Hidden.TryGetValue(type, out var h) ? h.Split(' ') : new string[0];
        foreach (var field in PartFields(type)) {
            var key = type.FullName + "." + field.Name;
            if (Refs.ContainsKey(key)) continue;
            // For example, FirstGame_Park_Scene2.LocalMain.cageMob becomes a CageMob instead of
            // the field's declared type.
            var kind = Special.TryGetValue(key, out var special) ? special : field.FieldType;
            bool panel = typeof(Dialog).IsAssignableFrom(kind);
            // The child's name is the field name; Dialog kinds and names listed in Hidden start
            // inactive.
            var go = Obj(field.Name, owner.transform, !panel && !hidden.Contains(field.Name));
            go.AddComponent<Image>();
            // Animated mobs get their Animator, and any clip events, before the mob script is
            // added.
            if (typeof(MobObjectAnime).IsAssignableFrom(kind)) {
                var animator = go.AddComponent<Animator>();
                if (Clips.TryGetValue(kind, out var clip)) animator.AddClipEvents(clip.trigger, clip.events);
            }
            // ToLower makes the match case-blind: "kinokoParticleMob" contains "particle", so it
            // gets a Renderer and a SortingLayer and joins the list.
            if (typeof(MobObjectSimple).IsAssignableFrom(kind) && field.Name.ToLower().Contains("particle")) {
                go.AddComponent<Renderer>();
                go.AddComponent<SortingLayer>();
                particles.Add(go);
            }
            // The part's component is added last, after the Image and any Animator or Renderer it
            // needs.
            var part = go.AddComponent(kind);
            if (part is SelectPanel2taku select) {
                // The two choice buttons have empty labels; GetComponentInChildren with true also
                // searches inactive children, and the Text it finds is stored.
                Set(select, "button1Text", Btn("Button1", go.transform, "", select.OnClickButton1).GetComponentInChildren<Text>(true));
                Set(select, "button2Text", Btn("Button2", go.transform, "", select.OnClickButton2).GetComponentInChildren<Text>(true));
            } else if (part is Dialog dialog) {
                // A dialog gets a Text named "Title" plus Yes and No buttons wired to its
                // handlers.
                Set(dialog, "titleText", Label(go.transform, "", "Title"));
                Btn("YesButton", go.transform, "はい", dialog.OnClickYes);
                Btn("NoButton", go.transform, "いいえ", dialog.OnClickNo);
            }
            // The new component is stored in the owner's field, as a scene file's reference would
            // be.
            field.SetValue(owner, part);
        }
    }

    /// <summary>ItemPanel / MemberPanel with five slots, each laid out at a nonzero x, with an inactive "Waku".</summary>
    static GameObject Slots(string panelName, string slotName, Transform parent, Type slotType)
    {
        var panel = Obj(panelName, parent);
        panel.AddComponent<Image>();
        // quiet keeps the panel from being reported as on top, even though it hides what was drawn
        // before it.
        Cover.Add(panel, CoverKind.Opaque, true);
        for (int i = 1; i <= 5; i++) {
            var slot = Obj(slotName + i, panel.transform);
            slot.AddComponent(slotType);
            // x = 120·i − 420 gives -300, -180, -60, 60 and 180 for i from 1 to 5.
            Rt(slot).anchoredPosition = new Vector2(120 * i - 420, 0);   // never 0: the managers wait for a laid-out slot
            // Each slot's "Waku" frame starts inactive, with an Image.
            Obj("Waku", slot.transform, false).AddComponent<Image>();
        }
        return panel;
    }

    /// <summary>A chat node prefab with its text child ("Message" or "Speak").</summary>
    static RectTransform Node(string name, string textChild)
    {
        var node = Obj(name);
        Label(node.transform, "", textChild);
        // The node is created without a parent and then passed to Engine.MakePrefab before its
        // RectTransform is returned.
        Engine.MakePrefab(node);
        return Rt(node);
    }

    /// <summary>An icon prefab: Image, the icon script and a UGuiLongPress calling its long-press hook.</summary>
    static Transform Icon(string name, Type script, string hook)
    {
        var icon = Obj(name);
        icon.AddComponent<Image>();
        var target = icon.AddComponent(script);
        var longPress = icon.AddComponent<UGuiLongPress>();
        // CreateDelegate binds the method named by hook on the added script instance, and it
        // throws if there is no parameterless void method with that name.
        longPress.onLongPress.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, hook));
        Engine.MakePrefab(icon);
        return Rt(icon);
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A UI object (RectTransform), under parent, active or not as in the scene file.</summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the new object's local values instead of preserving its world
        // position.
        if (parent != null) go.transform.SetParent(parent, false);
        // Deactivation comes after parenting, so an inactive object is still placed under its
        // parent.
        if (!active) go.SetActive(false);
        return go;
    }

    static RectTransform Rt(GameObject go) => (RectTransform)go.transform;

    /// <summary>
    /// The label object is named "Text" unless a name is given, and the scripts look some labels up
    /// by that name.
    /// </summary>
    static Text Label(Transform parent, string text, string name = "Text")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Panels start inactive with an Image, and they get an Opaque cover unless another kind, or
    /// None, is passed.
    /// </summary>
    static GameObject Panel(string name, Transform parent, CoverKind kind = CoverKind.Opaque)
    {
        var panel = Obj(name, parent, false);
        panel.AddComponent<Image>();
        if (kind != CoverKind.None) Cover.Add(panel, kind);
        return panel;
    }

    static Button Btn(string name, Transform parent, string label, UnityAction onClick) => Btn(Obj(name, parent), label, onClick);

    static Button Btn(GameObject go, string label, UnityAction onClick)
    {
        // A null label means the object already has its visuals, so no Image or Text is added.
        var button = go.AddComponent<Button>();
        if (label != null) {
            go.AddComponent<Image>();
            Label(go.transform, label);
        }
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets a field by name, private [SerializeField] ones and those of base classes too.</summary>
    public static void Set(object target, string name, object value)
    {
        // The search runs from the runtime type up through its base types, and the first
        // declaration of the name wins.
        for (var type = target.GetType(); type != null; type = type.BaseType) {
            // DeclaredOnly, together with the walk, is what finds private fields declared in base
            // classes.
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field != null) { field.SetValue(target, value); return; }
        }
        // The exception names the runtime type and the field.
        throw new MissingFieldException(target.GetType().Name, name);
    }
}

/// <summary>
/// None appears only as an argument to Panel, which then adds no Cover; the other kinds are stored
/// on a Cover component.
/// </summary>
public enum CoverKind { None, Opaque, Dim, Undrawn }

/// <summary>
/// The host's part of drawing, as a Canvas and its raycast settings are in a scene file: an Opaque cover hides
/// (and takes the input of) the siblings drawn before it, a Dim one only takes their input (the tutorial's lock
/// panel), an Undrawn object is not drawn at all (the disabled canvas holding the zoom views).
/// </summary>
public class Cover : MonoBehaviour
{
    /// <summary>
    /// How this object affects drawing and input for the siblings drawn before it.
    /// </summary>
    public CoverKind kind;
    /// <summary>Part of the furniture (main window, item and member panels): not reported as on top.</summary>
    public bool quiet;

    /// <summary>
    /// Adds a new Cover each time it is called.
    /// </summary>
    public static void Add(GameObject go, CoverKind kind, bool quiet = false)
    {
        var cover = go.AddComponent<Cover>();
        cover.kind = kind;
        cover.quiet = quiet;
    }
}
