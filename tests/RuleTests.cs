/*
 * Tests the game's rules one behaviour at a time. The behaviours covered are high-score ranking
 * and byte storage, digit rendering, shuffles, window and camera sizing, the timer, mouse clicks,
 * volume, audio fades, user files, tabs and image bars. Each test attaches components under one
 * inactive root, fills in their fields, then activates the root with Wake so the components start
 * only once configured. Time passes only through Host.Frame, which Play calls at sixty frames per
 * second. Parallel runs are turned off because the tests change process-wide state such as Screen,
 * AudioListener.volume and the HOME variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Stands in as a receiver for messages sent by name, recording each MouseClick it gets as "click
/// n".
/// </summary>
public class Probe : MonoBehaviour
{
  public readonly List<string> itsHeard = new List<string>();
  /// <summary>
  /// Private and never called here; it can only be reached by a message sent by name, as in the
  /// test at the end of the mouse-click tests.
  /// </summary>
  void MouseClick(int theButton) => itsHeard.Add("click " + theButton);
}

// The rules the jobs rest on, each script built as the scene builds it and woken by the engine's stand-in.
public sealed class RuleTests : IDisposable
{
  /// <summary>
  /// Twelve distinct sprites, each one column of a 12-pixel texture, so Array.IndexOf can tell them
  /// apart; Shown reads indices 0 to 9 as digits, 10 as '-' and 11 as a blank.
  /// </summary>
  static readonly Sprite[] itsDigits = Enumerable.Range(0, 12).Select(i => Sprite.Create(new Texture2D(12, 1), new Rect(i, 0, 1, 1), new Vector2(), 1, 0, SpriteMeshType.FullRect)).ToArray();

  readonly GameObject itsRoot = new GameObject("Test");

  /// <summary>
  /// Keeps the root inactive, so no component added under it wakes until its fields have been set
  /// and Wake runs.
  /// </summary>
  public RuleTests() => itsRoot.SetActive(false);

  public void Dispose()
  {
    // Object.Destroy takes effect only at the end of a frame, so the following frame lets it
    // happen before the next test builds its own root.
    UnityEngine.Object.Destroy(itsRoot);
    Host.Frame();
  }

  GameObject Make(string theName)
  {
    var theObject = new GameObject(theName);
    // Passing false keeps the new object's local position as set, relative to the root.
    theObject.transform.SetParent(itsRoot.transform, false);
    return theObject;
  }

  void Wake() => itsRoot.SetActive(true);

  static void Play(float theSeconds)
  {
    // The frame count is the seconds times 60, rounded: 0.35 s is 21 frames and 0.1 s is 6.
    for (int i = 0; i < Mathf.RoundToInt(theSeconds * 60); i++) Host.Frame();
  }

  Image[] Images(int theCount) => Enumerable.Range(0, theCount).Select(i => Make("Image" + i).AddComponent<Image>()).ToArray();

  Camera MainCamera()
  {
    GameObject theObject = Make("Main Camera");
    (theObject.tag, theObject.transform.localPosition) = ("MainCamera", new Vector3(0, 0, -10));
    Camera theCamera = theObject.AddComponent<Camera>();
    theCamera.orthographicSize = 1.8f;
    return theCamera;
  }

  NumberDisplay Display(bool theLeftMode = false, int theDisplayZero = 1)
  {
    NumberDisplay theDisplay = Make("Display").AddComponent<NumberDisplay>();
    (theDisplay.itsDigitImages, theDisplay.itsLeftMode, theDisplay.itsDisplayZero) = (Images(4), theLeftMode, theDisplayZero);
    theDisplay.SetDigitSprites(itsDigits);
    return theDisplay;
  }

  /// <summary>
  /// Reverses the images because element 0 holds the rightmost digit: for " -42", image 0 shows 2,
  /// image 1 shows 4, image 2 shows '-' and image 3 is blank.
  /// </summary>
  static string Shown(NumberDisplay theDisplay) => string.Concat(theDisplay.itsDigitImages.Reverse().Select(theImage => "0123456789- "[Array.IndexOf(itsDigits, theImage.sprite)]));

  [Fact]
  public void HighScoresGoInOrderOnceEachWhileTheyBeatTheLastRow()
  {
    var theTable = new HighScoreTable(3);
    foreach (int theScore in new[] { 5, 9, 7 }) Assert.True(theTable.TestScore(theScore));
    // The table now holds 9, 7, 5, and the new 7 sits at index 1.
    Assert.Equal((1, false), theTable.GetUpdate());
    Assert.True(theTable.TestScore(7));
    // A second 7 is accepted and reported at index 1 with the flag set, but it is not stored
    // twice, so the table stays 9, 7, 5.
    Assert.Equal((1, true), theTable.GetUpdate());
    // 4 is refused because it does not beat 5 in the last row; 6 does and lands at index 2.
    Assert.False(theTable.TestScore(4));
    Assert.True(theTable.TestScore(6));
    Assert.Equal((2, false), theTable.GetUpdate());
    Assert.Equal(new[] { 9, 7, 6 }, Enumerable.Range(0, 3).Select(i => theTable[i]));
  }

  [Fact]
  public void TheTableRoundTripsThroughBytesAndRowsOutOfOrderAreRefused()
  {
    var theTable = new HighScoreTable(8);
    foreach (int theScore in new[] { 10921, 3000, 1 }) theTable.TestScore(theScore);
    byte[] theBytes = theTable.MakeByteArrey(14);
    Assert.Equal(14, theBytes.Length);
    var theCopy = new HighScoreTable(8);
    theCopy.LoadByteArrey(theBytes, 14);
    Assert.Equal(new[] { 10921, 3000, 1, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 8).Select(i => theCopy[i]));
    // Writes 16000, which is larger than the first row's 10921, into the bytes; on reload only
    // 10921 survives and every later row reads as zero.
    BitArreyUtil.SetInt(theBytes, 14, 14, 16000);
    theCopy.LoadByteArrey(theBytes, 14);
    Assert.Equal(new[] { 10921, 0, 0, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 8).Select(i => theCopy[i]));
  }

  [Fact]
  public void NumbersAlignRightOrLeftWithTheirSignAndZeros()
  {
    NumberDisplay theRight = Display(), theLeft = Display(true), theZeros = Display(false, 3);
    Wake();
    theRight.SetValue(-42);
    theLeft.SetValue(-42);
    theZeros.SetValue(5);
    // Three padding digits turn 5 into "005"; the left-aligned display moves the sign and digits
    // to the left edge.
    Assert.Equal((" -42", "-42 ", " 005"), (Shown(theRight), Shown(theLeft), Shown(theZeros)));
    theRight.SetValue(0);
    theLeft.SetValue(42);
    // A zero still shows as one digit, because itsDisplayZero defaults to 1.
    Assert.Equal(("   0", "42  "), (Shown(theRight), Shown(theLeft)));
  }

  [Fact]
  public void NumbersBlankBarAndColour()
  {
    NumberDisplay theDisplay = Display();
    Wake();
    // Before any value is set, every digit is blank.
    Assert.Equal("    ", Shown(theDisplay));
    theDisplay.SetValue(42);
    theDisplay.CancelValue(2);
    // CancelValue(2) shows two dashes, right-aligned like a number.
    Assert.Equal("  --", Shown(theDisplay));
    theDisplay.ResetValue();
    Assert.Equal("    ", Shown(theDisplay));
    theDisplay.SetColor(new Color(1, 0, 0, 1));
    Assert.All(theDisplay.itsDigitImages, theImage => Assert.Equal(new Color(1, 0, 0, 1), theImage.color));
  }

  [Fact]
  public void ANumberSetAsleepShowsWhenWokenAndABlinkRestoresIt()
  {
    NumberDisplay theDisplay = Display();
    theDisplay.SetValue(75);
    Wake();
    Assert.Equal("  75", Shown(theDisplay));
    theDisplay.Blink(1);
    // After 21 frames the blink has the digits blank; 12 more frames, 0.55 s in all, bring 75
    // back.
    Play(0.35f);
    Assert.Equal("    ", Shown(theDisplay));
    Play(0.2f);
    Assert.Equal("  75", Shown(theDisplay));
    theDisplay.Blink(1);
    Play(0.35f);
    // Setting a value while the blink has the digits blank shows it at once.
    theDisplay.SetValue(75);
    Assert.Equal("  75", Shown(theDisplay));
  }

  [Fact]
  public void AShuffleIsAPermutationAndInvertIsItsInverse()
  {
    var theOrder = new RandomOrder(19);
    theOrder.ShuffleOrder();
    // Sorting the 19 entries must give exactly 0 to 18, so every index appears once.
    Assert.Equal(Enumerable.Range(0, 19), Enumerable.Range(0, 19).Select(i => theOrder[i]).OrderBy(theIndex => theIndex));
    Assert.All(Enumerable.Range(0, 19), i => Assert.Equal(i, theOrder.Invert(theOrder[i])));
    var theSingle = new RandomOrder(1);
    theSingle.ShuffleOrder();
    // A single-entry order can only be 0.
    Assert.Equal(0, theSingle[0]);
  }

  [Fact]
  public void WindowsFitAndGoFullScreenByTheUnitSize()
  {
    MainCamera();
    GameObject theObject = Make("Screen Camera");
    theObject.AddComponent<Camera>();
    theObject.AddComponent<ScreenManager>().itsStandardSize = new Vector2Int(1280, 720);
    Wake();
    Screen.SetResolution(1000, 720, false);
    Play(0.15f);
    // The window is 1000 by 720, which is not a 16:9 multiple, so it does not count as fitted.
    Assert.False(ScreenManager.GetFitState(1));
    ScreenManager.FitWindow(1);
    Play(0.15f);
    // The expected sizes are whole multiples of 16n by 9n pixels for unit n: unit 1 gives 62 steps
    // of 16 by 9, so 992 by 558.
    Assert.Equal((992, 558), (Screen.width, Screen.height));
    Assert.True(ScreenManager.GetFitState(1));
    // 992 by 558 is not a multiple of 64 by 36, but 15 steps of that give 960 by 540.
    Assert.False(ScreenManager.GetFitState(4));
    ScreenManager.FitWindow(4);
    Assert.Equal((960, 540), (Screen.width, Screen.height));
    ScreenManager.FullScreenWindow(-1);
    // Unit -1 expects 1920 by 1080 full screen, and 0 expects the standard 1280 by 720.
    Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
    ScreenManager.FullScreenWindow(0);
    Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
    ScreenManager.FullScreenWindow(7);
    // Unit 7 gives steps of 112 by 63; 17 of them fit in 1920, so 1904 by 1071.
    Assert.Equal((1904, 1071, true), (Screen.width, Screen.height, Screen.fullScreen));
    ScreenManager.ResetWindow();
    Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
  }

  [Fact]
  public void TheCameraIsLetterboxedToKeepTheStandardAspect()
  {
    Camera theCamera = MainCamera();
    ScreenManagerCamera theView = theCamera.gameObject.AddComponent<ScreenManagerCamera>();
    Wake();
    ScreenManagerCamera.ChangeAllAspect(1.25f);
    // An aspect of 1.25 is wider than standard, so the width shrinks to 1/1.25 = 0.8 and is
    // centred at x 0.1; 0.8 does the same with the height.
    Assert.Equal("(x:0.10, y:0.00, width:0.80, height:1.00)", theCamera.rect.ToString());
    ScreenManagerCamera.ChangeAllAspect(0.8f);
    Assert.Equal("(x:0.00, y:0.10, width:1.00, height:0.80)", theCamera.rect.ToString());
    // The camera's own rect is kept and letterboxed inside it, so the right half keeps y 0.1 and
    // height 0.8.
    theView.ChangeRect(new Rect(0.5f, 0, 0.5f, 1));
    Assert.Equal("(x:0.50, y:0.10, width:0.50, height:0.80)", theCamera.rect.ToString());
    ScreenManagerCamera.ChangeAllAspect(1f);
    Assert.Equal("(x:0.50, y:0.00, width:0.50, height:1.00)", theCamera.rect.ToString());
    // Each extra camera is destroyed and a frame passes; afterwards the change must still reach
    // the surviving camera, and its 0.5 width scales by 0.8 to 0.4.
    for (int i = 0; i < 10; i++)
    {
      GameObject theOther = Make("Camera" + i);
      theOther.AddComponent<Camera>();
      theOther.AddComponent<ScreenManagerCamera>();
      UnityEngine.Object.Destroy(theOther);
      Host.Frame();
    }
    ScreenManagerCamera.ChangeAllAspect(1.25f);
    Assert.Equal("(x:0.50, y:0.00, width:0.40, height:1.00)", theCamera.rect.ToString());
  }

  [Fact]
  public void TheTimerShowsFromOneSecondAndSignalsTheTimeOutAt900()
  {
    GameTimer theTimer = Make("Timer").AddComponent<GameTimer>();
    (theTimer.itsTimerDisplay, theTimer.itsTimerDot) = (Display(), Make("Dot"));
    bool theTimeOut = false;
    Wake();
    theTimer.SetDelegate(() => theTimeOut = true);
    theTimer.StartTimer();
    Play(0.95f);
    // 57 frames is 0.95 s, and both the display and the dot are still hidden.
    Assert.Equal(("    ", false), (Shown(theTimer.itsTimerDisplay), theTimer.itsTimerDot.activeSelf));
    Play(0.1f);
    Assert.Equal(("  10", true), (Shown(theTimer.itsTimerDisplay), theTimer.itsTimerDot.activeSelf));
    // 57 + 6 + 53928 frames is 899.85 s, just short of the time-out; 12 more frames make 900.05 s.
    Play(898.8f);
    Assert.False(theTimeOut);
    Play(0.2f);
    Assert.True(theTimeOut);
  }

  [Fact]
  public void ClicksOnOneSpotWithinHalfASecondAreADoubleClickAndAHeldButtonIsHeld()
  {
    Camera theCamera = MainCamera();
    GameObject theTarget = Make("Target");
    theTarget.AddComponent<BoxCollider2D>();
    var theHeard = new List<string>();
    MouseClickReceiver theReceiver = theTarget.AddComponent<MouseClickReceiver>();
    // The two middle handlers are null; only the click and hold handlers record anything.
    theReceiver.SetDelegate(theButton => theHeard.Add("click " + theButton), null, null, theButton => theHeard.Add("hold " + theButton));
    theReceiver.isHoldMessageEnable = true;
    MouseClickDispatcher theDispatcher = Make("Mouse").AddComponent<MouseClickDispatcher>();
    theDispatcher.isHoldMessageEnable = true;
    Wake();
    theDispatcher.SetActive(true);
    Vector3 thePoint = theCamera.WorldToScreenPoint(new Vector3());
    // Presses in one frame and releases in the next, with the mouse at the given point.
    void Click(Vector3 thePosition)
    {
      Host.Mouse(thePosition, true);
      Host.Frame();
      Host.Mouse(thePosition, false);
      Host.Frame();
    }
    Click(thePoint);
    // Two quick clicks on the same spot report button 10 in place of a second 0.
    Click(thePoint);
    Play(0.6f);
    Click(thePoint);
    // A click 5 pixels away, or one after a 0.6 s wait, counts as a single click.
    Click(thePoint + new Vector3(5, 0, 0));
    Play(0.6f);
    // Held for 3 frames, this press adds one more "click 0" and then two "hold 0" entries.
    Host.Mouse(thePoint, true);
    Play(0.05f);
    Host.Mouse(thePoint, false);
    Assert.Equal(new[] { "click 0", "click 10", "click 0", "click 0", "click 0", "hold 0", "hold 0" }, theHeard);
  }

  [Fact]
  public void AReceiverWithoutADelegateSendsByNameAndIgnoresRightClicksUnlessEnabled()
  {
    GameObject theTarget = Make("Target");
    MouseClickReceiver theReceiver = theTarget.AddComponent<MouseClickReceiver>();
    Probe theProbe = theTarget.AddComponent<Probe>();
    Wake();
    // With no delegate, the click is sent by name to the GameObject and reaches Probe; button 1 is
    // dropped until isRightClickEnable is set, while 10 always passes.
    theReceiver.MouseButton(1);
    theReceiver.MouseButton(10);
    theReceiver.isRightClickEnable = true;
    theReceiver.MouseButton(1);
    Assert.Equal(new[] { "click 10", "click 1" }, theProbe.itsHeard);
  }

  [Fact]
  public void TheVolumePositionIsClampedAndMapsToTheMasterVolumeBothWays()
  {
    AudioVolumeManager theVolume = Make("Volume").AddComponent<AudioVolumeManager>();
    (theVolume.itsPrefsKey, theVolume.itsDefaultPosition) = ("", 1500);
    Wake();
    // A default of 1500 is clamped to 1000, which is full volume.
    Assert.Equal((1000, 1f), (theVolume.RefVolumePosition(), AudioListener.volume));
    theVolume.SetVolumePosition(500);
    // Position 500 gives 0.0905 to four places, and LinearToPosition maps that back to 500.
    Assert.Equal(0.0905, AudioListener.volume, 4);
    Assert.Equal(500, theVolume.LinearToPosition(AudioListener.volume));
    theVolume.SetVolumePosition(-5);
    // -5 clamps to 0, which silences the listener.
    Assert.Equal((0, 0f), (theVolume.RefVolumePosition(), AudioListener.volume));
  }

  [Fact]
  public void TheTestLoopFadesInAndOutToAStop()
  {
    GameObject theObject = Make("Loop");
    AudioSource theSource = theObject.AddComponent<AudioSource>();
    theSource.volume = 0.5f;
    LoopAudio theLoop = theObject.AddComponent<LoopAudio>();
    Wake();
    // One frame after Wake lets the loop's first frame run before PlayAudio is called.
    Host.Frame();
    theLoop.PlayAudio(0.25f);
    Assert.True(theSource.isPlaying);
    // The source's 0.5 volume is the target: the fade starts near 0 and reaches 0.5 after 0.3 s.
    Assert.InRange(theSource.volume, 0f, 0.05f);
    Play(0.1f);
    Assert.InRange(theSource.volume, 0.1f, 0.4f);
    Play(0.2f);
    Assert.Equal(0.5f, theSource.volume);
    theLoop.StopAudio(0.5f);
    Play(0.3f);
    Assert.True(theSource.isPlaying);
    Assert.InRange(theSource.volume, 0.1f, 0.4f);
    Play(0.3f);
    // StopAudio(0.5) is still playing at 0.3 s and has stopped at 0 volume by 0.6 s.
    Assert.Equal((false, 0f), (theSource.isPlaying, theSource.volume));
  }

  [Fact]
  public void UserDataRoundTripsAndIsNothingWhereNoFileIs()
  {
    string theHome = Game.NewHome();
    Directory.CreateDirectory(Path.Combine(theHome, "Documents"));
    Environment.SetEnvironmentVariable("HOME", theHome);
    UserDataManager Data(string theFile)
    {
      UserDataManager theData = Make(theFile).AddComponent<UserDataManager>();
      (theData.itsFolderName, theData.itsFileName) = ("Test", theFile);
      return theData;
    }
    UserDataManager theBytes = Data("Bytes"), theText = Data("Text"), theNone = Data("None");
    Wake();
    theBytes.WriteBytes(new byte[] { 1, 2, 3 });
    theText.WriteString("beans");
    // The file lands under HOME/Documents, then the "fenrilix" folder, then the folder and file
    // names.
    Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(theHome, "Documents", "fenrilix", "Test", "Bytes")));
    Assert.Equal(new byte[] { 1, 2, 3 }, theBytes.ReadBytes());
    Assert.Equal("beans", theText.ReadString());
    // With no file present, reading gives null bytes and an empty string.
    Assert.Null(theNone.ReadBytes());
    Assert.Equal("", theNone.ReadString());
  }

  [Fact]
  public void OnlyAnotherTabChangesThePage()
  {
    UiButtonSwitcher[] theButtons = Enumerable.Range(0, 3).Select(i => Make("Tab" + i)).Select(theObject =>
    {
      theObject.AddComponent<Button>();
      return theObject.AddComponent<UiButtonSwitcher>();
    }).ToArray();
    UiTabButton theTabs = Make("Tabs").AddComponent<UiTabButton>();
    theTabs.itsTabButton = theButtons;
    Wake();
    // One frame lets the tab components run their first frame before the delegate is set.
    Host.Frame();
    var thePages = new List<int>();
    theTabs.SetDelegate(thePages.Add);
    theTabs.TabClick(0);
    theTabs.TabClick(2);
    Assert.Equal(new[] { 0, 2 }, thePages);
    // Only the current tab, 2, is made non-interactable.
    Assert.Equal(new[] { true, true, false }, theButtons.Select(theButton => theButton.GetComponent<Button>().interactable));
  }

  [Fact]
  public void TheBarFollowsTheValue()
  {
    UiImageBar2 theBar = Make("Bar").AddComponent<UiImageBar2>();
    theBar.itsUnitImages = Images(4);
    Wake();
    theBar.SetSprite(itsDigits);
    theBar.SetValue(3);
    // Units up to the value take sprite 1 and the rest take sprite 0, so 3 of 4 gives 1, 1, 1, 0.
    Assert.Equal(new[] { 1, 1, 1, 0 }, theBar.itsUnitImages.Select(theImage => Array.IndexOf(itsDigits, theImage.sprite)));
    theBar.SetValue(1);
    Assert.Equal(new[] { 1, 0, 0, 0 }, theBar.itsUnitImages.Select(theImage => Array.IndexOf(itsDigits, theImage.sprite)));
  }
}
