/*
 * Each test drives the game by feeding text commands (scene, wait, send, key, click, drag, point,
 * pick, move) through Program.Run, then reads the resulting objects back through Host.Find and
 * their components. The checks look at shown text, sprite names, colour alpha, whether an object
 * is found, the active scene's name and GameManager progress flags. xUnit makes a new instance for
 * each test, so the constructor clears Host and GameManager before each one; because that state is
 * shared and static, a test only sees what its own commands built. Time moves only through the
 * wait commands, so the waits set which stage of a fade or animation each assertion sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The jobs, played through the example's scenes and commands. The engine's state is
/// static, so these tests run one after another in this one class.</summary>
public class JobTests
{
    /// <summary>
    /// The fixed defaults matter to later asserts: Chat expects the zh-cn lines, and Laptop expects
    /// Back to return to Scene4 because previousScene starts there.
    /// </summary>
    public JobTests()
    {
        Host.Reset();
        GameManager.Language = "zh-cn";
        GameManager.previousScene = "Scene4";
        GameManager.ProgressInfo.Clear();
    }

    static void Play(string commands)
    {
        // Pieces are passed on with their leading spaces, in order. A trailing ';', as Clicks
        // leaves, yields one more empty piece that also goes to Program.Run.
        foreach (var line in commands.Split(';')) Program.Run(line);
    }

    static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    /// <summary>
    /// An object counts as active exactly when Host.Find returns it; tests use false here to check
    /// that a panel has closed.
    /// </summary>
    static bool Active(string path) => Host.Find(path) != null;

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Clicks(3, 2) gives "click; wait 2;click; wait 2;click; wait 2;", so each click is given its
    /// own wait before the next.
    /// </summary>
    static string Clicks(int count, float wait) => string.Concat(Enumerable.Repeat($"click; wait {wait};", count));

    [Fact]
    public void Language()
    {
        Play("scene Menu; wait 1; send Language English");
        Assert.Equal("en-us", GameManager.Language);
        // The chosen language's label is shown at full alpha and the other at half, and this swaps
        // when Chinese is sent.
        Assert.Equal(1f, Get<Text>("English").color.a);
        Assert.Equal(0.5f, Get<Text>("Chinese").color.a);
        Play("send Language Chinese");
        Assert.Equal("zh-cn", GameManager.Language);
        Assert.Equal(1f, Get<Text>("Chinese").color.a);
        // Language is switched before Opening loads, so its caption is read in English.
        Play("send Language English; scene Opening; wait 0.1");
        Assert.Equal("English caption", Get<Text>("Caption").text);
    }

    [Fact]
    public void Opening()
    {
        Play("scene Opening; wait 9");
        Assert.False(Active("Cutscene1"));
        Assert.True(Active("Cutscene2"));
        Assert.True(Active("BlackBoard"));
        // soundPLayer keeps the last clip it was given, so the clip name shows which sound played
        // last: one at 9 seconds, another by 13.
        var sound = Object.FindObjectOfType<AudioManager>().soundPLayer;
        Assert.Equal("Audio/音效/开车", sound.clip.name);
        Play("wait 4");
        Assert.Equal("Audio/音效/车", sound.clip.name);
        Assert.Equal("Scene1", Scene);
    }

    [Fact]
    public void CodeLock()
    {
        Play("scene Lock; wait 1; send Lock OpenCodeLock; wait 1");
        // Digit i of "1898157" goes to slider i+1 as 0.d, giving "send Slider1 ChangeNum 0.1;send
        // Slider2 ChangeNum 0.8;…". Slider3 gets 0.9, which is why Digit3 reads "9".
        Play(string.Concat("1898157".Select((digit, i) => $"send Slider{i + 1} ChangeNum 0.{digit};")));
        Assert.Equal("9", Get<Text>("Digit3").text);
        Assert.Equal("CodeLock", Get<Image>("Locker").sprite.name);
        // With all seven set the lock stays closed; only after slider 7 moves from 0.7 to 0.6 does
        // the Locker sprite become CodeUnlock.
        Play("send Slider7 ChangeNum 0.6");
        Assert.Equal("CodeUnlock", Get<Image>("Locker").sprite.name);
        Play("key Escape; wait 1.5");
        Assert.False(Active("CodeLockPanel"));
        // Opening the lock again once it is solved leaves for Scene2 instead of showing the panel.
        Play("send Lock OpenCodeLock; wait 1");
        Assert.Equal("Scene2", Scene);
    }

    [Fact]
    public void NumberBox()
    {
        // A value of 0.97 displays as "9". The box stays Locked until the first number is changed
        // to 0.4, after which the panel closes and Jack appears.
        Play("scene Box; wait 1; send Box ChangeNumOne 0.97; send Box ChangeNumTwo 0; send Box ChangeNumThree 0.1; send Box ChangeNumFour 0.2; wait 1");
        Assert.Equal("9", Get<Text>("Num1").text);
        Assert.Equal("Locked", Get<Image>("NumPanel").sprite.name);
        Play("send Box ChangeNumOne 0.4; wait 1");
        Assert.Equal("Unlocked", Get<Image>("NumPanel").sprite.name);
        Assert.False(Active("BoxPanel"));
        Assert.True(Active("Jack"));
    }

    [Fact]
    public void Chat()
    {
        // key A opens the chat and each click shows the next line, alternating between the
        // Name1/Chat1 and Name2/Chat2 slots.
        Play("scene Chat; wait 1; key A; click; wait 2");
        Assert.Equal("我", Get<Text>("Name1").text);
        Assert.Equal("第1句", Get<Text>("Chat1").text);
        Play("click; wait 2");
        Assert.Equal("她", Get<Text>("Name2").text);
        Assert.Equal("第2句", Get<Text>("Chat2").text);
        Play(Clicks(3, 2));
        Assert.False(Active("ChatPanel"));
        // Reopening continues from the fifth line rather than starting the conversation over.
        Play("key A; click; wait 2");
        Assert.Equal("第5句", Get<Text>("Chat1").text);
    }

    [Fact]
    public void Following()
    {
        // Moving the player to (3, 1) moves the camera only in x; it stays at y 0 and z -10.
        Play("scene Chat; wait 1; move Player 3 1");
        Assert.Equal("(3.00, 0.00, -10.00)", Host.Find("Camera").transform.position.ToString());
        Play("key A; wait 0.1");
        Assert.Equal("(3.00, 1.00, 0.00)", Host.Find("ChatArea1").transform.position.ToString());
    }

    [Fact]
    public void Closet()
    {
        // CheckTag is false for the starting layout. The drags park Hat on the Table, shift each
        // item one slot along the closet, then move Coat from the Table into Closet/Coat.
        Play("scene Scene6; wait 1");
        var closet = Object.FindObjectOfType<ClothesDecodeManager>();
        Assert.False(closet.CheckTag());
        Play("drag Hat/Coat Table; drag Shoes/Hat Closet/Hat; drag Scarf/Shoes Closet/Shoes; drag Skirt/Scarf Closet/Scarf;"
            + "drag Shirt/Skirt Closet/Skirt; drag Coat/Shirt Closet/Shirt; drag Table/Coat Closet/Coat");
        Assert.True(closet.CheckTag());
        Assert.True(closet.IsDecode);
        Assert.True(GameManager.getProgress("Closet"));
    }

    [Fact]
    public void Graveyard()
    {
        Play("scene Graveyard; wait 1");
        Assert.Equal("Audio/乌鸦", Object.FindObjectOfType<AudioManager>().musicPLayer.clip.name);
        Assert.False(Active("Exit"));
        // The three crow clicks are given waits of 5, 4 and 3 seconds; after the third the Crow is
        // gone and CrowMan speaks.
        Play("send CrowManager CrowClick; wait 5");
        Assert.True(Active("Indicator2"));
        Play("send CrowManager CrowClick; wait 4");
        Assert.True(Active("Indicator3"));
        Play("send CrowManager CrowClick; wait 3");
        Assert.True(Active("CrowMan"));
        Assert.False(Active("Crow"));
        Assert.Equal("第1", Get<Text>("CrowText").text);
        // Thirteen clicks in all: ten spaced 1.5 s, an eleventh followed by only 0.1 s, then two
        // more spaced 1.5 s.
        Play(Clicks(10, 1.5f) + "click; wait 0.1;" + Clicks(2, 1.5f));
        // Through the Animator stub, IsName("Grow") holds only until any length recorded for Grow
        // has passed since it was played.
        Assert.True(Object.FindObjectOfType<CrowManager>().treeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Grow"));
        Assert.True(Active("Exit"));
        var inventory = Object.FindObjectOfType<InventoryManager>();
        Assert.True(inventory.hasItem("Crystal4"));
        Assert.Equal(3, inventory.contentTransform.childCount); // Laptop, Letter and one Crystal4, for a second click at 12
        Play("send CrowManager TimeToLeave; wait 1");
        Assert.True(GameManager.getProgress("Graveyard"));
        Assert.Equal("Scene3", Scene);
    }

    [Fact]
    public void DialogueInEnglish()
    {
        // Set before the scene loads, since the constructor left zh-cn.
        GameManager.Language = "en-us";
        Play("scene End; wait 2");
        var me = Get<Text>("MeText");
        Assert.Equal("Line 1", me.text);
        Assert.Equal(1f, me.color.a);
        Play("click; wait 1.5");
        Assert.Equal("Line 2", Get<Text>("FriendText").text);
        Play("click; wait 1.5");
        Assert.Equal("Line 3", me.text);
        Assert.Equal(1f, Get<Image>("MeBox").color.a);
        Assert.Equal(0f, Get<Image>("FriendBox").color.a);
    }

    [Fact]
    public void Laptop()
    {
        // A method group, not a value, so each call looks the InventoryManager up again after the
        // scene changes.
        var inventory = Object.FindObjectOfType<InventoryManager>;
        Play("scene LaptopGame; wait 1; send Computer Back; wait 1.5");
        Assert.Equal("Scene4", Scene);
        Assert.False(inventory().hasItem("Watering"));
        // A drag over just two cells is rejected: both cells return to Normal and Light1 stays
        // Red.
        Play("scene LaptopGame; wait 1; point Lattice1/1 down; point Lattice1/2 enter; click");
        Assert.Equal("Normal", Get<Image>("Lattice1/1").sprite.name);
        Assert.Equal("Normal", Get<Image>("Lattice1/2").sprite.name);
        Assert.Equal("Red", Get<Image>("Light1").sprite.name);
        // The path 1-4-5-6-9 in grid 1 turns Light1 Green.
        Play("point Lattice1/1 down; point Lattice1/4 enter; point Lattice1/5 enter; point Lattice1/6 enter; point Lattice1/9 enter");
        Assert.Equal("Green", Get<Image>("Light1").sprite.name);
        // Solving grids 2 and 3 as well hides the Puzzle and shows Take and Solved.
        Play("point Lattice2/3 down; point Lattice2/5 enter; point Lattice2/7 enter; point Lattice2/8 enter;"
            + "point Lattice3/1 down; point Lattice3/2 enter; point Lattice3/3 enter; point Lattice3/5 enter; wait 1.5");
        Assert.False(Active("Puzzle"));
        Assert.True(Active("Take"));
        Assert.True(Active("Solved"));
        Play("send Computer TakePrize; wait 1.5");
        Assert.True(GameManager.getProgress("LaptopGame"));
        Assert.True(inventory().hasItem("Watering"));
        Assert.Equal("Scene4", Scene);
    }

    [Fact]
    public void Inventory()
    {
        Play("scene Box; wait 1");
        var inventory = Object.FindObjectOfType<InventoryManager>();
        // Assert.Equal on sequences checks order too, so the cells must list Laptop before Letter.
        Assert.Equal(new[] { "Laptop", "Letter" }, Object.FindObjectsOfType<InventoryItem>().Select(cell => cell.item.ID));
        // key E toggles the bar: the first press moves it to y -6, the second back to -4.
        Play("key E; wait 0.5");
        Assert.Equal(-6f, inventory.inventoryBar.position.y);
        Play("key E; wait 0.5");
        Assert.Equal(-4f, inventory.inventoryBar.position.y);
        Play("pick Letter; wait 1.5");
        Assert.True(Active("Hint"));
        Play("send InventoryManager CloseHint; wait 1.5");
        Assert.False(Active("Hint"));
        inventory.AddItem(Scenes.Crystal4, false);
        Play("wait 0.1; pick Crystal4");
        Assert.Same(Scenes.Crystal4, inventory.currentItem);
        Assert.Equal("Crystal4", inventory.itemPreview.sprite.name);
        // Removing Letter drops it both from the item list and from the shown cells.
        Play("send InventoryManager RemoveObject Letter");
        Assert.False(inventory.hasItem("Letter"));
        Assert.DoesNotContain(Object.FindObjectsOfType<InventoryItem>(), cell => cell.item.ID == "Letter");
        // Picking Laptop records the current scene as previousScene before opening LaptopGame.
        Play("pick Laptop; wait 1.5");
        Assert.Equal("Box", GameManager.previousScene);
        Assert.Equal("LaptopGame", Scene);
    }

    [Fact]
    public void LaptopItemDoesNothingOnceItsGameIsDone()
    {
        // With LaptopGame already marked done, picking the Laptop leaves the scene unchanged.
        GameManager.setProgress("LaptopGame", true);
        Play("scene Box; wait 1; pick Laptop; wait 1.5");
        Assert.Equal("Box", Scene);
    }

    [Fact]
    public void End()
    {
        // Three lines in the first group, then the second group starts; three more clicks end in
        // Credits.
        Play("scene End; wait 2;" + Clicks(3, 1.5f) + "wait 1");
        Assert.False(Active("Group1"));
        Assert.True(Active("Group2"));
        Assert.Equal("又1", Get<Text>("MeText").text);
        Play(Clicks(3, 1.5f));
        Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void Credits()
    {
        // Credits is still showing at 4 seconds and has switched to Menu by 5.5.
        Play("scene Credits; wait 4");
        Assert.Equal("Credits", Scene);
        Play("wait 1.5");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void FadesMusicAndProgress()
    {
        // Console output is captured so the "[audio] Music" lines printed by AudioSource.Play can
        // be counted. The finally block puts the console back even if Play throws.
        var screen = new StringWriter();
        var console = Console.Out;
        Console.SetOut(screen);
        try
        {
            Play("scene Graveyard; wait 1; scene Graveyard; wait 1");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Exactly one match means the music started once across both loads of Graveyard. The
        // following checks show that the managers were not duplicated either.
        Assert.Single(Regex.Matches(screen.ToString(), @"\[audio\] Music"));
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
        Assert.Single(Object.FindObjectsOfType<InventoryManager>());
        var fade = Assert.Single(Object.FindObjectsOfType<FadeManager>());
        Assert.Equal(0f, fade.pureBlack.color.a);
        Assert.False(Object.FindObjectOfType<InventoryManager>().isOpen);
        // Closing the hint in the same batch, with no wait after picking, still leaves Hint found
        // after 1.5 seconds.
        Play("pick Letter; send InventoryManager CloseHint; wait 1.5");
        Assert.True(Active("Hint"));
        // A key that was never set reads as false.
        Assert.False(GameManager.getProgress("Nowhere"));
    }
}
