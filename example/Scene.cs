// The host's part of the game, as Unity's scene and event system would do it, and no more: it builds the
// scene's objects in code (blank textures, cursors and clips stand in for the art and sounds), wires the UI
// events, plays frames for typed commands and shows the screen as text, read from the scene's objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
  static readonly string[] itsButtonNames = { "Start", "Quit", "Help", "Record", "Audio", "WinSize" };

  readonly GameObject itsScene = new GameObject("Scene");

  public Scene()
  {
    itsScene.SetActive(false);
    // The Documents folder that a desktop has, where UserDataManager keeps the records.
    Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));

    // The sprite providers get blank textures of the sizes given, so any sprite cut from them is
    // blank.
    Make("GameSprites", itsScene).AddComponent<GameSpriteProvider>().itsBaseTexture = new Texture2D(1024, 512);
    Make("DialogSprites", itsScene).AddComponent<DialogSpriteProvider>().itsBaseTexture = new Texture2D(512, 256);

    // With orthographicSize 1.8, the view is 3.6 units high; in the 1280x720 window that is 720 /
    // 3.6 = 200 pixels per unit, centred on x 0 and y 0.
    GameObject theCamera = Make("Main Camera", itsScene, 0, 0, -10);
    // Camera.main is found by this tag; Move and Show convert and read positions through it, and
    // both fail if it is missing or inactive.
    theCamera.tag = "MainCamera";
    theCamera.AddComponent<Camera>().orthographicSize = 1.8f;
    theCamera.AddComponent<ScreenManagerCamera>();
    GameObject theScreenCamera = Make("Screen Camera", itsScene);
    theScreenCamera.AddComponent<Camera>();
    theScreenCamera.AddComponent<ScreenManager>().itsStandardSize = new Vector2Int(1280, 720);

    GameObject theTitle = Make("Title", itsScene, 0, 0.3f, -2);
    theTitle.AddComponent<SpriteRenderer>();
    TitleAction theTitleAction = theTitle.AddComponent<TitleAction>();
    theTitleAction.itsVersionDisplay = Make("Version", theTitle, 0, -0.6f).AddComponent<Text>();
    // Version.txt must sit beside the executable: File.ReadAllText throws if it is missing, and
    // the scene is then never built.
    theTitleAction.itsVersionText = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Version.txt")));

    GameObject theMaster = Make("GameMaster", itsScene);
    GameMasterController theController = theMaster.AddComponent<GameMasterController>();
    MouseCursorManager theCursors = theMaster.AddComponent<MouseCursorManager>();
    // One array of three textures, named Cursor0 to Cursor2, serves both cursor sets, so the
    // cursor line of Show names the index that was set. The indices 1 and 2 in MainButton refer to
    // these entries.
    theCursors.itsCursorM = theCursors.itsCursorW = Enumerable.Range(0, 3).Select(i => new Texture2D(32, 32) { name = "Cursor" + i }).ToArray();
    // Hotspots by the same index as the cursors: index 1 at (10, 2), index 2 at the centre of a
    // 32x32 texture.
    theCursors.itsHotspot = new[] { new Vector2(0, 0), new Vector2(10, 2), new Vector2(16, 16) };
    theMaster.AddComponent<MouseClickDispatcher>().itsMouseCursorManager = theCursors;
    // Show reads the one-shot clips of this AudioSource, the first one on GameMaster, as the
    // sounds played.
    theMaster.AddComponent<AudioSource>();
    AudioClipPlayer thePlayer = theMaster.AddComponent<AudioClipPlayer>();
    (thePlayer.itsHitClip, thePlayer.itsFailClip, thePlayer.itsClearClip, thePlayer.itsTimeOutClip) = (Clip("hit"), Clip("fail"), Clip("clear"), Clip("time-out"));
    (thePlayer.itsHitVolume, thePlayer.itsFailVolume, thePlayer.itsClearVolume, thePlayer.itsTimeOutVolume) = (1f, 1f, 1f, 1f);

    GameObject theField = Make("GameField", itsScene);
    GameFieldController theFieldController = theField.AddComponent<GameFieldController>();
    GameTimer theTimer = theField.AddComponent<GameTimer>();
    // The stub raycast picks the front collider, the one with the smallest z, so at z -1 this
    // 2.4x2.4 box covers the field from x -1.2 to 1.2 ahead of colliders at z 0. The main buttons
    // at x 2.6 lie outside it.
    Make("FieldGuard", theField, 0, 0, -1).AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 2.4f);

    GameObject thePrefabs = Make("Prefabs", itsScene);
    // The templates sit under an inactive object, so they never wake, and GameObject.Find, which
    // skips inactive objects, never returns them.
    thePrefabs.SetActive(false);
    GameObject theBowl = Make("Bowl", thePrefabs);
    theBowl.AddComponent<SpriteRenderer>();
    theBowl.AddComponent<BoxCollider2D>();
    theBowl.AddComponent<MouseClickReceiver>().itsTargetType = 1;
    theBowl.AddComponent<GameBowlController>();
    // Show reports " fail" for a bowl whose FailDisplay is active in the hierarchy.
    GameObject theFail = Make("FailDisplay", theBowl, 0, 0, -0.2f);
    theFail.AddComponent<SpriteRenderer>();
    theFail.SetActive(false);
    GameObject theBean = Make("Bean", thePrefabs);
    theBean.AddComponent<SpriteRenderer>();
    theBean.AddComponent<GameBeanAction>();

    GameObject theScore = Make("Score", itsScene);
    ScoreManager theScoreManager = theScore.AddComponent<ScoreManager>();
    UserDataManager theUserData = theScore.AddComponent<UserDataManager>();
    (theUserData.itsFolderName, theUserData.itsFileName) = ("Beans", "HighScore");

    GameObject theDialogs = Make("Dialogs", itsScene, -2.4f, 0);
    theDialogs.AddComponent<SettingSpriteSetup>();
    SettingManager theSettings = theDialogs.AddComponent<SettingManager>();
    AudioSource theLoop = theDialogs.AddComponent<AudioSource>();
    (theLoop.clip, theLoop.volume) = (Clip("loop"), 0.5f);
    theDialogs.AddComponent<LoopAudio>();
    AudioVolumeManager theVolume = theDialogs.AddComponent<AudioVolumeManager>();
    (theVolume.itsPrefsKey, theVolume.itsDefaultPosition) = ("AudioVolume", 800);
    AudioVolumeSettingSd theVolumeSetting = theDialogs.AddComponent<AudioVolumeSettingSd>();
    theVolumeSetting.isSelfAvail = true;
    ScreenSizeSelectorTg theSizes = theDialogs.AddComponent<ScreenSizeSelectorTg>();
    theSizes.isSelfAvail = true;

    // Panels start inactive, so Show lists a panel only once something activates it.
    GameObject theRecordPanel = Panel(theDialogs, "RecordPanel");
    // Eight rows, with RecordDisplay1 at y 0 down to RecordDisplay8 at y -210, 30 apart. Show
    // matches RecordPrev's y against these values to place its " <" mark.
    theScoreManager.itsHighScoreDisplay = Enumerable.Range(1, 8).Select(i => Digits(theRecordPanel, "RecordDisplay" + i, 0, 30 * (1 - i))).ToArray();
    GameObject theRecordPrev = Image(theRecordPanel, "RecordPrev").gameObject;
    theRecordPrev.SetActive(false);
    theScoreManager.itsRecordPrevTransform = theRecordPrev.transform;
    Image(theRecordPanel, "RecordFrame");
    Image(theRecordPanel, "RecordLabel");
    Button(theRecordPanel, "CloseButton", theSettings.CloseRecord);

    GameObject theSettingPanel = Panel(theDialogs, "SettingPanel");
    GameObject theAudioWindow = Panel(theSettingPanel, "AudioWindow");
    Image(theAudioWindow, "AudioLabel");
    // The children follow the names of Unity's default Slider: Background, Fill Area/Fill and
    // Handle Slide Area/Handle.
    GameObject theSlider = Make("AudioSlider", theAudioWindow);
    theVolumeSetting.itsAudioVolumeSlider = theSlider.AddComponent<Slider>();
    // A value that Drag sets reaches ChangeAudioVolume through this listener.
    theVolumeSetting.itsAudioVolumeSlider.onValueChanged.AddListener(theVolumeSetting.ChangeAudioVolume);
    Image(theSlider, "Background");
    Image(Make("Fill Area", theSlider), "Fill");
    Image(Make("Handle Slide Area", theSlider), "Handle");
    theVolumeSetting.itsAudioVolumeDisplay = Make("AudioValue", theAudioWindow).AddComponent<Text>();
    Button(theAudioWindow, "CloseButton", theSettings.CloseAudio);

    GameObject theWinSizeWindow = Panel(theSettingPanel, "WinSizeWindow");
    Image(theWinSizeWindow, "WinSizeLabel");
    Button(theWinSizeWindow, "CloseButton", theSettings.CloseWinSize);
    // Labels and toggle names are paired by index, so index 4, SizeUnknown, has an empty label; in
    // Show its entry starts with " on" or " off".
    string[] theLabels = { "960×540", "1280×720", "1600×900", "Full Screen", "" };
    string[] theToggles = { "Size1", "Size2", "Size3", "FullScreen", "SizeUnknown" };
    // Each toggle calls ResizeWindow with its own index, 0 to 4, whether it turns on or off,
    // because the listener in Toggle drops the new value.
    theSizes.itsWindowSizeToggle = theToggles.Select((theName, i) => Toggle(theWinSizeWindow, theName, theLabels[i], () => theSizes.ResizeWindow(i))).ToArray();
    theSizes.itsFitWindowButton = Button(theWinSizeWindow, "FitButton", theSizes.FitWindow);
    theSizes.itsFitWindowButton.gameObject.AddComponent<UiButtonSwitcher>();
    Button(theWinSizeWindow, "ResetButton", theSizes.ResetWindow);
    (theSettings.itsSettingPanel, theSettings.itsRecordPanel) = (theSettingPanel, theRecordPanel);

    GameObject theHelp = Make("Help", itsScene, -2.4f, 0);
    theHelp.AddComponent<HelpSpriteSetup>();
    HelpManager theHelpManager = theHelp.AddComponent<HelpManager>();
    UiTabButton theTabs = theHelp.AddComponent<UiTabButton>();
    GameObject theHelpPanel = Panel(theHelp, "HelpPanel");
    Image(theHelpPanel, "PageLine");
    // The tabs are named PageButton1 to PageButton4, but they call TabClick with 0 to 3.
    theTabs.itsTabButton = Enumerable.Range(0, 4).Select(i => Button(theHelpPanel, "PageButton" + (i + 1), () => theTabs.TabClick(i)).gameObject.AddComponent<UiButtonSwitcher>()).ToArray();
    foreach (int i in Enumerable.Range(1, 4)) Image(theHelpPanel, "PageLabel" + i);
    Button(theHelpPanel, "CloseButton", theHelpManager.CloseHelp);
    (theHelpManager.itsPanel, theHelpManager.itsContent, theHelpManager.itsAlphaTexture) = (theHelpPanel, Image(theHelpPanel, "Content"), new Texture2D(1024, 1024));

    GameObject theUi = Make("UI", itsScene);
    theUi.AddComponent<UiSpriteSetup>();
    // TimerDisplay's Dot is the one that Digits creates, hidden; the timer gets it so that it can
    // show it.
    theTimer.itsTimerDisplay = Digits(theUi, "TimerDisplay", -2.6f, 1.4f);
    theTimer.itsTimerDot = theTimer.itsTimerDisplay.transform.Find("Dot").gameObject;
    UiImageBar2 theTryCount = Make("TryCountDisplay", theUi, -2.6f, 1.0f).AddComponent<UiImageBar2>();
    // Fifteen unit images; the try line of Show counts those whose sprite is GetTryCount()[1].
    theTryCount.itsUnitImages = Enumerable.Range(0, 15).Select(i => Image(theTryCount.gameObject, "Unit" + i)).ToArray();
    // This order must match itsButtonNames: entry i is wired to the button named itsButtonNames[i]
    // + "Button", and theSwitchers[0..5] go to the controller in the same order.
    Action[] theClicks = { theController.CommandStart, theController.CommandQuit, theHelpManager.OpenHelp, theSettings.OpenRecord, theSettings.OpenAudio, theSettings.OpenWinSize };
    // At x 2.6, y = 1.25 - 0.5i places Start at 1.25 down to WinSize at -1.25. At 200 pixels per
    // unit, Start sits at screen (1160, 610) in the 1280x720 window.
    UiButtonSwitcher[] theSwitchers = itsButtonNames.Select((theName, i) => MainButton(theUi, theName + "Button", theClicks[i], 1.25f - 0.5f * i)).ToArray();
    (theController.itsStartButton, theController.itsQuitButton, theController.itsHelpButton) = (theSwitchers[0], theSwitchers[1], theSwitchers[2]);
    (theController.itsRecordButton, theController.itsAudioButton, theController.itsWinSizeButton) = (theSwitchers[3], theSwitchers[4], theSwitchers[5]);
    GameObject theTimeOut = Image(theUi, "TimeOutDisp").gameObject;
    theTimeOut.SetActive(false);
    theScoreManager.itsRecordUpMark = Image(theUi, "RecordUpMark").gameObject;
    theScoreManager.itsRecordUpMark.SetActive(false);

    (theFieldController.itsScoreManager, theFieldController.itsTryCountDisplay, theFieldController.itsTimeOutDisp) = (theScoreManager, theTryCount, theTimeOut);
    (theFieldController.itsBowlPrefab, theFieldController.itsBeanPrefab) = (theBowl, theBean);
    theController.itsGameField = theFieldController;

    // Activating the root wakes the whole tree at once, after every field and listener above has
    // been set.
    itsScene.SetActive(true);
  }

  /// <summary>
  /// SetParent with false keeps the given coordinates local to the parent, so a child's world
  /// position is its parent's plus these.
  /// </summary>
  static GameObject Make(string theName, GameObject theParent, float theX = 0, float theY = 0, float theZ = 0)
  {
    var theObject = new GameObject(theName);
    theObject.transform.SetParent(theParent.transform, false);
    theObject.transform.localPosition = new Vector3(theX, theY, theZ);
    return theObject;
  }

  static AudioClip Clip(string theName) => new AudioClip { name = theName };

  /// <summary>
  /// A named child holding only an Image; several helpers below build on it.
  /// </summary>
  static Image Image(GameObject theParent, string theName) => Make(theName, theParent).AddComponent<Image>();

  /// <summary>
  /// An Image object that starts inactive.
  /// </summary>
  static GameObject Panel(GameObject theParent, string theName)
  {
    GameObject thePanel = Image(theParent, theName).gameObject;
    thePanel.SetActive(false);
    return thePanel;
  }

  /// <summary>
  /// Four digit images, Digit0 the rightmost, and a hidden Dot. Number reads them back in that
  /// layout.
  /// </summary>
  static NumberDisplay Digits(GameObject theParent, string theName, float theX, float theY)
  {
    GameObject theObject = Make(theName, theParent, theX, theY);
    NumberDisplay theDisplay = theObject.AddComponent<NumberDisplay>();
    theDisplay.itsDigitImages = Enumerable.Range(0, 4).Select(i => Image(theObject, "Digit" + i)).ToArray();
    Image(theObject, "Dot").gameObject.SetActive(false);
    return theDisplay;
  }

  /// <summary>
  /// The listener is what Click invokes for an interactable button; the Image gives the button
  /// something to show.
  /// </summary>
  static Button Button(GameObject theParent, string theName, Action theClick, float theX = 0, float theY = 0)
  {
    GameObject theObject = Make(theName, theParent, theX, theY);
    theObject.AddComponent<Image>();
    Button theButton = theObject.AddComponent<Button>();
    theButton.onClick.AddListener(theClick);
    return theButton;
  }

  // One of the six buttons: off at first, with the cursors of its switcher and a collider for the mouse.
  static UiButtonSwitcher MainButton(GameObject theParent, string theName, Action theClick, float theY)
  {
    Button theButton = Button(theParent, theName, theClick, 2.6f, theY);
    // The controller must make it interactable before Click does anything with it.
    theButton.interactable = false;
    UiButtonSwitcher theSwitcher = theButton.gameObject.AddComponent<UiButtonSwitcher>();
    (theSwitcher.itsOnCursor, theSwitcher.itsOffCursor) = (1, 2);
    theButton.gameObject.AddComponent<MouseClickReceiver>();
    // At 200 pixels per unit, the 0.3x0.3 collider is a 60x60 pixel square for the mouse.
    theButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
    return theSwitcher;
  }

  static Toggle Toggle(GameObject theParent, string theName, string theLabel, Action theChange)
  {
    GameObject theObject = Make(theName, theParent);
    Toggle theToggle = theObject.AddComponent<Toggle>();
    theObject.AddComponent<UiToggleSwitcher>();
    Image(Image(theObject, "Background").gameObject, "Checkmark");
    Make("Label", theObject).AddComponent<Text>().text = theLabel;
    // The new isOn value is dropped: the action runs on every change, on or off.
    theToggle.onValueChanged.AddListener(theIsOn => theChange());
    return theToggle;
  }

  // A command typed by the user; returns what the screen shows after it.
  public string Run(string theCommand)
  {
    // Runs of spaces give no empty words, so "wait   1" still has two words. An empty line gives a
    // null first word and falls to "unknown command".
    string[] theWords = theCommand.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Seconds become frames at 60 per second, parsed with the invariant culture set at start. For
    // example, "wait 0.5" gives 30 frames, "wait 0.01" rounds 0.6 up to 1, and "wait 0.008" rounds
    // 0.48 to 0, which runs no frame.
    string theNote = (theWords.FirstOrDefault(), theWords.Length) switch
    {
      ("wait", 2) when float.TryParse(theWords[1], out float theSeconds) => Frames(Mathf.RoundToInt(theSeconds * 60)),
      ("click", 2) => Click(theWords[1]),
      ("point", 2) => Move(theWords[1], false) ? Frames(1) : "no active " + theWords[1],
      ("drag", 3) when float.TryParse(theWords[2], out float theValue) => Drag(theWords[1], theValue),
      ("resize", 3) when int.TryParse(theWords[1], out int theWidth) && int.TryParse(theWords[2], out int theHeight) => Resize(theWidth, theHeight),
      _ => "unknown command",
    };
    // A null note, which every successful command returns, adds no line between the header and the
    // screen.
    return $"== {theCommand} (t={Time.time:0.00})\n" + (theNote == null ? "" : theNote + "\n") + Show();
  }

  static string Frames(int theCount)
  {
    // Stops early once the game has quit, so later frames never run.
    for (int i = 0; i < theCount && !Host.quit; i++) Host.Frame();
    // Null tells Run that there is no note.
    return null;
  }

  // The mouse onto the active object of that name, as the main camera shows it.
  static GameObject Move(string theName, bool theHeld)
  {
    // Several objects share a name, such as the CloseButton of each panel, so a command reaches
    // the first active one.
    GameObject theObject = GameObject.Find(theName);
    // The mouse goes to the point where the main camera shows the object's position, held or not
    // as asked.
    if (theObject) Host.Mouse(Camera.main.WorldToScreenPoint(theObject.transform.position), theHeld);
    // Callers test the result through the implicit bool, which is false when nothing was found.
    return theObject;
  }

  // Pressed for a frame and released; an interactable button or toggle there is clicked on release.
  static string Click(string theName)
  {
    GameObject theObject = Move(theName, true);
    if (!theObject) return "no active " + theName;
    // The button is held down for one frame before its release, so scripts polling the mouse see a
    // press.
    Frames(1);
    // Released at the same position, so it stays over the same object.
    Host.Mouse(Input.mousePosition, false);
    Selectable theControl = theObject.GetComponent<Selectable>();
    // A disabled, inactive or non-interactable control is pressed but not clicked.
    if (theControl && theControl.interactable && theControl.isActiveAndEnabled)
    {
      if (theControl is Button theButton) theButton.onClick.Invoke();
      // Flipping isOn is the click on a toggle.
      if (theControl is Toggle theToggle) theToggle.isOn = !theToggle.isOn;
    }
    return Frames(1);
  }

  // The slider's handle held and moved to the value for half a second, then released.
  static string Drag(string theName, float theValue)
  {
    GameObject theObject = Move(theName, true);
    // Without an object the slider lookup is skipped, so both cases give the same message.
    Slider theSlider = theObject ? theObject.GetComponent<Slider>() : null;
    if (!theSlider) return "no active slider " + theName;
    // A locked slider keeps its value, but it is still held for the full half second.
    if (theSlider.interactable && theSlider.isActiveAndEnabled) theSlider.value = theValue;
    // 30 frames at 60 per second make the half second.
    Frames(30);
    Host.Mouse(Input.mousePosition, false);
    return Frames(1);
  }

  // The user resizes the window.
  static string Resize(int theWidth, int theHeight)
  {
    // Always windowed, as a user resizing by hand would be.
    Screen.SetResolution(theWidth, theHeight, false);
    return Frames(1);
  }

  /// <summary>
  /// Each part is a direct child of the one before, starting from the Scene root. A missing or
  /// destroyed step makes every later step null, so a bad path gives null rather than throwing.
  /// </summary>
  Transform At(string thePath) => thePath.Split('/').Aggregate(itsScene.transform, (theAt, theName) => theAt ? theAt.Find(theName) : null);

  /// <summary>
  /// False for a null or destroyed object and for one hidden by itself or by any parent.
  /// </summary>
  static bool Shown(Transform theObject) => theObject && theObject.gameObject.activeInHierarchy;

  // The number a NumberDisplay shows, its digits read from right (Digit0) to left, the dot before the last.
  static string Number(Transform theDisplay, Sprite[] theDigits)
  {
    string theText = "";
    for (int i = 0; i < 4; i++)
    {
      // Each digit's sprite must be one of the first 12 of theDigits, giving an index of 0 to 11
      // into the character string.
      int theIndex = Array.IndexOf(theDigits, theDisplay.Find("Digit" + i).GetComponent<Image>().sprite);
      // Building from the right puts the dot between Digit1 and Digit0. For example, digits 5, 2,
      // 1 and blank for Digit0 to Digit3, with the Dot shown, give " 12.5", which trims to "12.5".
      theText = "0123456789- "[theIndex] + (i == 1 && Shown(theDisplay.Find("Dot")) ? "." : "") + theText;
    }
    // All four blank shows as "-".
    return theText.Trim() == "" ? "-" : theText.Trim();
  }

  // The screen, read from the scene's objects.
  string Show()
  {
    var theLines = new List<string>();
    Transform theTitle = At("Title");
    // The title counts as shown only while its renderer holds the very sprite that the provider
    // returns for it.
    if (theTitle && theTitle.GetComponent<SpriteRenderer>().sprite == GameSpriteProvider.GetTitle()) theLines.Add("title: shown");
    if (theTitle && theTitle.Find("Version")) theLines.Add("version: " + theTitle.Find("Version").GetComponent<Text>().text);
    // Each of the six buttons must exist under UI, since At returning null would throw here.
    theLines.Add("buttons: " + string.Join(", ", itsButtonNames.Select(theName => theName + (At("UI/" + theName + "Button").GetComponent<Button>().interactable ? " on" : " off"))));
    // Only bowls named Bowl_0 to Bowl_3 under GameField are listed; missing ones are skipped.
    IEnumerable<Transform> theBowls = Enumerable.Range(0, 4).Select(i => At("GameField/Bowl_" + i)).Where(theBowl => theBowl);
    // Beans in inactive children count too, but only those whose renderer is enabled.
    theLines.Add("bowls: " + string.Join(", ", theBowls.Select(theBowl => theBowl.name + " "
      + theBowl.GetComponentsInChildren<GameBeanAction>(true).Count(theBean => theBean.GetComponent<SpriteRenderer>().enabled)
      + (Shown(theBowl.Find("FailDisplay")) ? " fail" : ""))));
    theLines.Add("try: " + At("UI/TryCountDisplay").GetComponentsInChildren<Image>(true).Count(theUnit => theUnit.sprite == GameSpriteProvider.GetTryCount()[1]));
    theLines.Add("timer: " + Number(At("UI/TimerDisplay"), GameSpriteProvider.GetUiDigitsN()));
    if (Shown(At("UI/TimeOutDisp"))) theLines.Add("time-out: shown");
    if (Shown(At("UI/RecordUpMark"))) theLines.Add("record-up: shown");
    theLines.Add("cursor: " + (Cursor.texture ? Cursor.texture.name : "none"));
    List<AudioClip> theSounds = At("GameMaster").GetComponent<AudioSource>().oneShots;
    theLines.Add("sounds: " + (theSounds.Count == 0 ? "-" : string.Join(", ", theSounds.Select(theClip => theClip.name))));
    // Cleared after reading, so each screen lists only the sounds played since the one before.
    theSounds.Clear();
    AudioSource theLoop = At("Dialogs").GetComponent<AudioSource>();
    theLines.Add("loop: " + (theLoop.isPlaying ? $"playing {theLoop.volume:0.00}" : "off"));
    if (Shown(At("Dialogs/RecordPanel")))
    {
      theLines.Add("record panel:");
      Transform thePrev = At("Dialogs/RecordPanel/RecordPrev");
      // Rows are numbered 1 to 8 as shown. The " <" mark follows RecordPrev only while it is shown
      // and exactly level with the row.
      theLines.AddRange(Enumerable.Range(1, 8).Select(i => At("Dialogs/RecordPanel/RecordDisplay" + i)).Select((theRow, i) => $"  {i + 1} {Number(theRow, GameSpriteProvider.GetUiDigitsD())}"
        + (Shown(thePrev) && thePrev.localPosition.y == theRow.localPosition.y ? " <" : "")));
    }
    if (Shown(At("Help/HelpPanel")))
    {
      Sprite thePage = At("Help/HelpPanel/Content").GetComponent<Image>().sprite;
      // The page comes from the sprite's place in the texture. For example, x 16 and y 578 give
      // page 1, x 528 gives page 2, and y 66 adds 2, so x 528 and y 66 give page 4.
      theLines.Add("help panel: " + (thePage ? "page " + (1 + ((int)thePage.rect.x - 16) / 512 + 2 * ((578 - (int)thePage.rect.y) / 512)) : "blank")
        + ", tabs" + string.Concat(Enumerable.Range(1, 4).Select(i => At("Help/HelpPanel/PageButton" + i).GetComponent<Button>().interactable ? " on" : " off")));
    }
    if (Shown(At("Dialogs/SettingPanel/AudioWindow")))
    {
      theLines.Add($"audio window: slider {At("Dialogs/SettingPanel/AudioWindow/AudioSlider").GetComponent<Slider>().value:0}, "
        + $"text {At("Dialogs/SettingPanel/AudioWindow/AudioValue").GetComponent<Text>().text}, master volume {AudioListener.volume:0.000}");
    }
    Transform theWindow = At("Dialogs/SettingPanel/WinSizeWindow");
    if (Shown(theWindow))
    {
      // Only toggles active in the hierarchy are listed; " locked" marks one that is not
      // interactable.
      theLines.Add("window size window: " + string.Join(", ", theWindow.GetComponentsInChildren<Toggle>(false).Select(theToggle => theToggle.transform.Find("Label").GetComponent<Text>().text
        + (theToggle.isOn ? " on" : " off") + (theToggle.interactable ? "" : " locked")))
        + ", fit " + (theWindow.Find("FitButton").GetComponent<Button>().interactable ? "on" : "off"));
    }
    theLines.Add($"screen: {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}, camera {Camera.main.rect}");
    // The quit line appears once the game has asked to quit; Program then reads no more commands.
    if (Host.quit) theLines.Add("quit");
    return string.Join("\n", theLines) + "\n";
  }
}
