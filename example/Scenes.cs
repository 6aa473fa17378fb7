// The scenes, built in code: just the objects and inspector values that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Item assets built once for the whole run, so each scene load reuses the same instances;
    /// Empty, with no ID set here, serves as the inventory's nullItem.
    /// </summary>
    public static readonly Item Laptop = NewItem("Laptop", "LaptopGame"), Letter = NewItem("Letter", "Letter"),
        Crystal4 = NewItem("Crystal4"), Watering = NewItem("Watering"), Empty = ScriptableObject.CreateInstance<Item>();

    /// <summary>
    /// Keys are the names passed to SceneManager.LoadScene, and the closet builder is stored under
    /// "Scene6"; a builder runs inside Host's load, after the old scene's unkept objects are
    /// destroyed.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Menu", Menu);
        Host.AddScene("Opening", Opening);
        Host.AddScene("Lock", Lock);
        Host.AddScene("Box", Box);
        Host.AddScene("Chat", Chat);
        Host.AddScene("Scene6", Closet);
        Host.AddScene("Graveyard", Graveyard);
        Host.AddScene("LaptopGame", LaptopGame);
        Host.AddScene("End", End);
        Host.AddScene("Credits", Credits);
    }

    static void Menu()
    {
        // Every builder starts with Kept, so the shared managers exist in whichever scene is
        // loaded first.
        Kept();
        var toggle = Add<LanguageToggle>("Language");
        toggle.chinese = Label<Text>("Chinese", toggle.transform, "中文");
        toggle.english = Label<Text>("English", toggle.transform, "English");
        toggle.easterEgg = Label<Text>("EasterEgg", toggle.transform, "");
    }

    static void Opening()
    {
        Kept();
        var opening = Add<Opening>("Opening");
        opening.cutscene1 = Obj("Cutscene1");
        // Only the first cutscene starts active; the second and the black board start hidden.
        opening.cutscene2 = Obj("Cutscene2", active: false);
        opening.blackBoard = Obj("BlackBoard", active: false);
        // The caption object gets both a Text and a LanguageText, holding one string per language.
        var caption = Obj("Caption", null, true, typeof(Text), typeof(LanguageText)).GetComponent<LanguageText>();
        caption.ChineseString = "中文字幕";
        caption.EnglishString = "English caption";
    }

    static void Lock()
    {
        Kept();
        var code = Add<CodeLockInfo>("Lock");
        code.CodeLockPanel = Obj("CodeLockPanel", active: false);
        // Fields and slider classes are looked up by name: i = 0 uses CodeTextOne and the type
        // LockNumButtonOne, so renaming either stops this scene from building.
        string[] words = { "One", "Two", "Three", "Four", "Five", "Six", "Seven" };
        for (var i = 0; i < 7; i++)
        {
            // Each digit label starts at "0" and is shared: CodeLockInfo's field and the slider's
            // NumText refer to the same object.
            var digit = Label<TextMeshProUGUI>("Digit" + (i + 1), code.CodeLockPanel.transform, "0");
            typeof(CodeLockInfo).GetField("CodeText" + words[i]).SetValue(code, digit);
            var slider = Obj("Slider" + (i + 1), code.CodeLockPanel.transform).AddComponent(typeof(CodeLockInfo).Assembly.GetType("LockNumButton" + words[i]));
            slider.GetType().GetField("NumText").SetValue(slider, digit);
        }
        code.CodeLock = Blank("CodeLock");
        code.CodeUnlock = Blank("CodeUnlock");
        code.Locker = Add<Image>("Locker");
        code.Locker.sprite = code.CodeLock;
    }

    static void Box()
    {
        Kept();
        var box = Add<NumPazzleManager>("Box");
        box.Locked = Blank("Locked");
        box.Unlocked = Blank("Unlocked");
        box.NumPanel = Obj("NumPanel", null, true, typeof(Image));
        box.NumPanel.GetComponent<Image>().sprite = box.Locked;
        box.LockedBoxNumPanel = Obj("BoxPanel");
        box.LiftingJack = Obj("Jack", active: false);
        // CodeText[0] is Num1 through CodeText[3] as Num4, each a child of BoxPanel starting at
        // "0".
        box.CodeText = Enumerable.Range(1, 4).Select(i => Label<TextMeshProUGUI>("Num" + i, box.LockedBoxNumPanel.transform, "0")).ToArray();
    }

    static void Chat()
    {
        Kept();
        var player = Obj("Player").transform;
        var camera = Add<FollowPlayer>("Camera");
        camera.player = player;
        // The camera starts at z = -10 while the objects placed with At keep z = 0.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // One object carries the four chat components; ChatManager and ChatInfo get the same panel
        // and areas below.
        var chat = Obj("Chat", null, true, typeof(ChatManager), typeof(ChatInfo), typeof(UIFadeInOutONE), typeof(UIFadeInOutTWO));
        var panel = Obj("ChatPanel", active: false);
        var areas = new[] { Obj("ChatArea1", panel.transform), Obj("ChatArea2", panel.transform) };
        areas[0].AddComponent<ChatboxPosition>().position = player;
        TextMeshProUGUI Faded(string name, int area)
        {
            var text = Label<TextMeshProUGUI>(name, areas[area].transform, "");
            text.gameObject.AddComponent<CanvasGroup>();
            return text;
        }
        var manager = chat.GetComponent<ChatManager>();
        // Index 0 belongs to ChatArea1 and index 1 to ChatArea2; UIFadeInOutONE gets the index-0
        // objects and UIFadeInOutTWO the index-1 ones.
        manager.Name = new[] { Faded("Name1", 0), Faded("Name2", 1) };
        manager.Chat = new[] { Faded("Chat1", 0), Faded("Chat2", 1) };
        // Dialogue files are read from disk when the scene is built, not when the chat starts.
        manager.TalkFile = new[] { Dialogue("talk1.txt"), Dialogue("talk2.txt") };
        manager.ChatPanel = panel;
        manager.ChatArea = areas;
        var info = chat.GetComponent<ChatInfo>();
        info.ChatPanel = panel;
        info.ChatArea = areas;
        var one = chat.GetComponent<UIFadeInOutONE>();
        one.Name = manager.Name[0].gameObject;
        one.Chat = manager.Chat[0].gameObject;
        var two = chat.GetComponent<UIFadeInOutTWO>();
        two.Name = manager.Name[1].gameObject;
        two.Chat = manager.Chat[1].gameObject;
    }

    /// <summary>Six grids, each holding the piece that belongs in the next one.</summary>
    static void Closet()
    {
        Kept();
        var closet = Add<ClothesDecodeManager>("Closet");
        string[] clothes = { "Hat", "Coat", "Shirt", "Skirt", "Scarf", "Shoes" };
        // Grid[i] is a child of the closet named after clothes[i].
        closet.Grid = clothes.Select(name => Obj(name, closet.transform)).ToArray();
        // Each grid holds the next item's piece: i = 0 puts Coat under Hat, and i = 5 wraps round
        // to put Hat under Shoes.
        for (var i = 0; i < 6; i++) Obj(clothes[(i + 1) % 6], closet.Grid[i].transform);
        Obj("Table", closet.transform);
        Add<Scene6>("Scene6");
    }

    static void Graveyard()
    {
        Kept();
        var crows = Add<CrowManager>("CrowManager");
        var crow = Obj("Crow", null, true, typeof(Animator), typeof(SpriteRenderer));
        crows.crow = crow.transform;
        crows.crowAnimator = crow.GetComponent<Animator>();
        crows.crowRenderer = crow.GetComponent<SpriteRenderer>();
        // Start, tree and tomb points sit at (-4, 0), (0, 2) and (4, 0); the crow is placed on the
        // start point.
        crows.startPosition = At(Obj("StartPoint").transform, -4f, 0f);
        crows.treePosition = At(Obj("TreePoint").transform, 0f, 2f);
        crows.tombPosition = At(Obj("TombPoint").transform, 4f, 0f);
        crow.transform.position = crows.startPosition.position;
        crows.crowMan = Obj("CrowMan", active: false);
        crows.indicators = new[] { Obj("Indicator1"), Obj("Indicator2", active: false), Obj("Indicator3", active: false) };
        crows.treeAnimator = Add<Animator>("Tree");
        crows.leaveTriggers = Obj("Exit");
        crows.Crystal4 = Crystal4;
        Talk(new[] { "crow-zh.txt" }, new[] { "crow-en.txt" }, "乌鸦", "我", "Crow", "Me");
    }

    static void LaptopGame()
    {
        Kept();
        var computer = Add<ComputerPuzzle>("Computer");
        computer.computerPuzzle = Obj("Puzzle");
        computer.computerSolved = Obj("Solved", active: false);
        computer.takeIndicator = Obj("Take", active: false);
        computer.watering = Watering;
        var lights = Add<LaDecodeInfo>("Lights");
        lights.RedLight = Blank("Red");
        lights.GreenLight = Blank("Green");
        // Three light images under Lights, all starting on the red sprite.
        lights.Light = Enumerable.Range(1, 3).Select(i => Add<Image>("Light" + i, lights.transform)).ToArray();
        foreach (var light in lights.Light) light.sprite = lights.RedLight;
        Sprite normal = Blank("Normal"), pressed = Blank("Pressed");
        // patterns[n] becomes the rightPassword of Lattice(n+1).
        string[] patterns = { "14569", "3578", "1235" };
        for (var n = 0; n < 3; n++)
        {
            // Each lattice is a child of Puzzle, so hiding computerPuzzle hides all three.
            var lattice = Obj("Lattice" + (n + 1), computer.computerPuzzle.transform, true, typeof(LineRenderer), typeof(LatticePuzzleFirst)).GetComponent<LatticePuzzleFirst>();
            lattice.n = n;
            lattice.rightPassword = patterns[n];
            lattice.line = lattice.GetComponent<LineRenderer>();
            lattice.NormalSprite = normal;
            lattice.UnnormalSprite = pressed;
            lattice.btns = new Button[9];
            for (var i = 0; i < 9; i++)
            {
                var button = Obj((i + 1).ToString(), lattice.transform, true, typeof(Image), typeof(Button), typeof(UIEventListener));
                // Buttons are named "1" to "9" row by row, and lattice n is shifted 4n in x:
                // button 5 (i = 4) of Lattice2 sits at (5, -1) and is found as "Lattice2/5".
                At(button.transform, n * 4 + i % 3, -(i / 3));
                button.GetComponent<Image>().sprite = normal;
                // Each button's listener points back to its own lattice, and btns[i] is the button
                // named i + 1.
                button.GetComponent<UIEventListener>().puzzleFirst = lattice;
                lattice.btns[i] = button.GetComponent<Button>();
            }
        }
    }

    static void End()
    {
        Kept();
        var end = Add<End>("End");
        end.group1 = Obj("Group1");
        end.group2 = Obj("Group2", active: false);
        end.DialogueManager = Talk(new[] { "end1-zh.txt", "end2-zh.txt" }, new[] { "end1-en.txt", "end2-en.txt" }, "我", "朋友", "Me", "Friend");
        // The listener is added only after Talk has created the event.
        end.DialogueManager.dialogueCompleteTrigger.AddListener(end.DialogueComplete);
    }

    static void Credits()
    {
        Kept();
        var credits = Obj("Credits", null, true, typeof(Animator), typeof(Credits)).GetComponent<Credits>();
        credits.animator = credits.GetComponent<Animator>();
        // The clip starts at build time; SetClipLength gives the state 5 seconds of host time,
        // that is 300 frames.
        credits.animator.Play("Credits");
        Host.SetClipLength(credits.animator, "Credits", 5f);
    }

    /// <summary>The kept objects that every scene carries; after the first load their copies
    /// destroy themselves.</summary>
    static void Kept()
    {
        var fade = Obj("FadeManager", null, true, typeof(Image), typeof(FadeManager)).GetComponent<FadeManager>();
        fade.pureBlack = fade.GetComponent<Image>();
        // The fade image starts fully opaque black.
        fade.pureBlack.color = new Color(0f, 0f, 0f, 1f);
        var audio = Add<AudioManager>("AudioManager");
        audio.musicPLayer = Add<AudioSource>("Music", audio.transform);
        audio.soundPLayer = Add<AudioSource>("Sound", audio.transform);
        var inventory = Add<InventoryManager>("InventoryManager");
        var root = inventory.transform;
        // The bar and its content sit at y = -4 and the closed position at y = -6; the content
        // transform doubles as inventoryItem.
        inventory.inventoryBar = At(Obj("Bar", root).transform, 0f, -4f);
        inventory.contentTransform = inventory.inventoryItem = At(Obj("Content", inventory.inventoryBar).transform, 0f, -4f);
        inventory.inventoryClosePos = At(Obj("BarClosed", root).transform, 0f, -6f);
        inventory.centerPosition = Obj("Centre", root).transform;
        // The preview starts inactive and gets a RectTransform, unlike the other objects here.
        inventory.preview = Obj("Preview", root, false, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        inventory.itemPreview = Add<Image>("ItemPreview", root);
        inventory.hint = Obj("Hint", root, false);
        // The cell is made outside Obj and kept as a prefab, so Find and messages skip it and
        // scene loads leave it; its display points to its own Image, which Instantiate remaps to
        // each clone's Image.
        var cell = new GameObject("Cell", typeof(RectTransform), typeof(Image), typeof(InventoryItem));
        cell.GetComponent<InventoryItem>().display = cell.GetComponent<Image>();
        Host.KeepAsPrefab(cell);
        inventory.InventoryItem = cell;
        inventory.debugUseItem = new List<Item> { Laptop, Letter };
        inventory.nullItem = Empty;
    }

    /// <summary>A DialogueManager on "Dialogue" with a box per speaker; each speaker is keyed by
    /// its Chinese and its English name.</summary>
    static DialogueManager Talk(string[] chinese, string[] english, params string[] speakers)
    {
        var manager = Add<DialogueManager>("Dialogue");
        // Each file name becomes a TextAsset read at build time, in the order of the array passed
        // in.
        manager.chineseDialogues = chinese.Select(Dialogue).ToList();
        manager.englishDialogues = english.Select(Dialogue).ToList();
        manager.dialogueBoxesKey = speakers.ToList();
        // Boxes are made only for the speakers after the first two; with ("乌鸦", "我", "Crow", "Me")
        // that gives CrowBox and MeBox.
        foreach (var speaker in speakers.Skip(2))
        {
            var box = Obj(speaker + "Box", null, true, typeof(Image), typeof(DialogueBox)).GetComponent<DialogueBox>();
            box.text = Label<Text>(speaker + "Text", box.transform);
            manager.dialogueBoxes.Add(box);
        }
        // Doubling the list lines boxes up with keys: [CrowBox, MeBox, CrowBox, MeBox], so key i
        // and key i + 2 share a box.
        manager.dialogueBoxes.AddRange(manager.dialogueBoxes.ToList());
        // A fresh event, so a caller such as End can add listeners right away.
        manager.dialogueCompleteTrigger = new UnityEvent();
        return manager;
    }

    static Item NewItem(string id, string function = null)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.ID = id;
        item.icon = Blank(id);
        // selectFunction is true only when a function ID is given; Laptop gets "LaptopGame", a
        // registered scene name, while Crystal4 gets none.
        item.selectFunction = function != null;
        item.functionID = function;
        return item;
    }

    /// <summary>
    /// Reads from the Dialogues folder beside the program; the whole file becomes the asset's text.
    /// </summary>
    static TextAsset Dialogue(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogues", file)));

    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// The parent is set before the active state; while a scene is being built WakeTree does
    /// nothing, so Awake comes only after the builder returns.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    static T Label<T>(string name, Transform parent, string text = "") where T : Text
    {
        var label = Add<T>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets the world position with z = 0 and returns the same transform so calls can be chained.
    /// </summary>
    static Transform At(Transform transform, float x, float y)
    {
        transform.position = new Vector3(x, y, 0f);
        return transform;
    }
}
