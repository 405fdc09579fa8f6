/*
 * Plays the example end to end: each test starts it as a process through Game in a fresh home from
 * NewHome, types commands such as wait, click, point, drag and resize, and checks single lines of
 * the returned screen. The record and volume tests start a second Game on the same home to show
 * that saved values are read again at the next start.
 */
using System.IO;
using Xunit;
using static Game;

// One test a job, played through the example's scene as a user would.
public class JobTests
{
  const string AllOn = "Start on, Quit on, Help on, Record on, Audio on, WinSize on";
  const string AllOff = "Start off, Quit off, Help off, Record off, Audio off, WinSize off";

  [Fact]
  public void OpeningShowsTheTitleForASecondThenTurnsTheButtonsOn()
  {
    using var theGame = new Game(NewHome());
    // At one second the opening still shows; 0.1 s more ends it, dropping the title and version
    // lines and turning every button on.
    string theScreen = theGame.Do("wait 1");
    Assert.Equal("shown", Line(theScreen, "title"));
    Assert.Equal("Ver 1.0", Line(theScreen, "version"));
    Assert.Equal(AllOff, Line(theScreen, "buttons"));
    theScreen = theGame.Do("wait 0.1");
    Assert.DoesNotContain("title", theScreen);
    Assert.DoesNotContain("version", theScreen);
    Assert.Equal(AllOn, Line(theScreen, "buttons"));
    Assert.Equal("Cursor1", Line(theGame.Do("point QuitButton"), "cursor"));
  }

  [Fact]
  public void ARightBowlCountsDownOnceAndAWrongOneShowsItsFailMark()
  {
    using var theGame = new Game(NewHome());
    string theScreen = theGame.StartRound();
    Assert.Equal(4, new System.Collections.Generic.HashSet<int>(Beans(theScreen)).Count);
    Assert.Equal("10", Line(theScreen, "try"));
    Assert.Equal("Start off", Line(theScreen, "buttons").Split(',')[0]);
    // RightBowl takes the first bowl whose removal leaves a multiple of 10: with 3, 7, 5 and 8
    // beans the total is 23, and only 23 − 3 = 20 qualifies, giving 0.
    int theRight = RightBowl(theScreen);
    theGame.Do("click Bowl_" + theRight);
    // Two clicks on the right bowl without a wait between them count once: try drops from 10 to 9
    // and a single hit sounds.
    theGame.Do("click Bowl_" + theRight);
    theScreen = theGame.Do("wait 1.3");
    Assert.Equal("hit", Line(theScreen, "sounds"));
    Assert.Equal("9", Line(theScreen, "try"));
    Assert.Matches(@"^\d+\.\d$", Line(theScreen, "timer"));
    int theWrong = (RightBowl(theScreen) + 1) % 4;
    theGame.Do("click Bowl_" + theWrong);
    theScreen = theGame.Do("wait 0.2");
    Assert.Contains($"Bowl_{theWrong} 0 fail", theScreen);
    Assert.Equal("fail", Line(theScreen, "sounds"));
    // A second later the fail mark is gone and try is back at 10, so a miss undoes the count made
    // so far.
    theScreen = theGame.Do("wait 1");
    Assert.DoesNotContain("fail", theScreen);
    Assert.Equal("10", Line(theScreen, "try"));
  }

  [Fact]
  public void ClearedRoundsEnterTheRecordsInOrderAndAreReadAtTheNextStart()
  {
    string theHome = NewHome();
    using (var theGame = new Game(theHome))
    {
      Assert.EndsWith("clear", Line(theGame.Clear(theGame.StartRound(), 0), "sounds"));
      theGame.Do("click StartButton");
      // The second round adds a 0.5 s pause before each of its ten clicks, 5 s of extra waiting,
      // so it ranks below the first.
      string theScreen = theGame.Clear(theGame.Do("wait 0.3"), 0.5f);
      Assert.Equal("shown", Line(theScreen, "record-up"));
      Assert.Contains("Start on", theScreen);
      theScreen = theGame.Do("click RecordButton");
      // Rank 2, the second round's time, may reach 2x.x through those pauses and carries <, the
      // entry just made; rank 3 is still empty.
      Assert.Matches(@"  1 1\d\.\d\n  2 (1|2)\d\.\d <\n  3 -\n", theScreen);
      Assert.DoesNotContain("record panel", theGame.Do("click CloseButton"));
    }
    // Two entered times leave a 14-byte record file; the test of a 13-byte file rests on this
    // length.
    Assert.Equal(14, new FileInfo(Path.Combine(theHome, "Documents", "fenrilix", "Beans", "HighScore")).Length);
    using (var theGame = new Game(theHome))
    {
      theGame.Do("wait 1.1");
      Assert.Matches(@"  1 1\d\.\d\n  2 (1|2)\d\.\d\n  3 -\n", theGame.Do("click RecordButton"));
    }
  }

  [Fact]
  public void HelpPagesChangeByTheirTabsAndStayWhenOpenedAgain()
  {
    using var theGame = new Game(NewHome());
    theGame.Do("wait 1.1");
    // The current page's tab is off and the rest are on; choosing page 3 again changes nothing,
    // and closing and reopening keeps page 3.
    Assert.Equal("page 1, tabs off on on on", Line(theGame.Do("click HelpButton"), "help panel"));
    Assert.Equal("page 3, tabs on on off on", Line(theGame.Do("click PageButton3"), "help panel"));
    Assert.Equal("page 3, tabs on on off on", Line(theGame.Do("click PageButton3"), "help panel"));
    Assert.DoesNotContain("help panel", theGame.Do("click CloseButton"));
    Assert.Equal("page 3, tabs on on off on", Line(theGame.Do("click HelpButton"), "help panel"));
  }

  [Fact]
  public void TheAudioSliderSetsTheMasterVolumeAndIsSavedForTheNextStart()
  {
    string theHome = NewHome();
    using (var theGame = new Game(theHome))
    {
      theGame.Do("wait 1.1");
      // The slider starts at 800, shown as 80, with master volume 0.391; dragging it to 300 gives
      // 30 and 0.030 and plays the loop, which stops within a second.
      Assert.Equal("slider 800, text 80, master volume 0.391", Line(theGame.Do("click AudioButton"), "audio window"));
      string theScreen = theGame.Do("drag AudioSlider 300");
      Assert.Equal("slider 300, text 30, master volume 0.030", Line(theScreen, "audio window"));
      Assert.StartsWith("playing", Line(theScreen, "loop"));
      Assert.Equal("off", Line(theGame.Do("wait 1"), "loop"));
      Assert.DoesNotContain("audio window", theGame.Do("click CloseButton"));
    }
    using (var theGame = new Game(theHome))
    {
      theGame.Do("wait 1.1");
      Assert.Equal("slider 300, text 30, master volume 0.030", Line(theGame.Do("click AudioButton"), "audio window"));
    }
  }

  [Fact]
  public void WindowSizesAreChosenFittedAndResetAndTheBowlsStayWhereTheyAreDrawn()
  {
    using var theGame = new Game(NewHome());
    string theRound = theGame.StartRound();
    string theScreen = theGame.Do("click WinSizeButton");
    Assert.Equal("960×540 off, 1280×720 on locked, 1600×900 off, Full Screen off, fit off", Line(theScreen, "window size window"));
    Assert.Equal("960x540, camera (x:0.00, y:0.00, width:1.00, height:1.00)", Line(theGame.Do("click Size1"), "screen"));
    Assert.StartsWith("960×540 on locked, 1280×720 off", Line(theGame.Do("wait 1"), "window size window"));
    theGame.Do("click FullScreen");
    Assert.Equal("1920x1080 full screen, camera (x:0.00, y:0.00, width:1.00, height:1.00)", Line(theGame.Do("wait 1"), "screen"));
    theGame.Do("resize 1000 720");
    theScreen = theGame.Do("wait 1");
    Assert.Equal("960×540 off, 1280×720 off, 1600×900 off, Full Screen off, 1000×720* off locked, fit on", Line(theScreen, "window size window"));
    // At 1000×720 the camera keeps 16:9: 1000 × 9 / 16 = 562.5 of the 720 rows is a height of
    // 0.78, leaving (720 − 562.5) / 2 / 720 ≈ 0.11 below; the bowl click that follows still hits.
    Assert.Equal("1000x720, camera (x:0.00, y:0.11, width:1.00, height:0.78)", Line(theScreen, "screen"));
    theGame.Do("click Bowl_" + RightBowl(theRound));
    Assert.Equal("hit", Line(theGame.Do("wait 0.2"), "sounds"));
    theGame.Do("click FitButton");
    // 992x558 is 62 × 16 by 62 × 9; the next step, 63 × 16 = 1008, would be wider than the
    // 1000-wide window.
    Assert.Equal("992x558, camera (x:0.00, y:0.00, width:1.00, height:1.00)", Line(theGame.Do("wait 1"), "screen"));
    theGame.Do("click ResetButton");
    Assert.StartsWith("960×540 off, 1280×720 on locked", Line(theGame.Do("wait 1"), "window size window"));
  }

  [Fact]
  public void TheCursorShowsWhatIsUnderTheMouse()
  {
    using var theGame = new Game(NewHome());
    string theRound = theGame.StartRound();
    Assert.Equal("Cursor1", Line(theGame.Do("point Bowl_0"), "cursor"));
    // Cursor2 shows over the Start button, which is off during a round; after the right bowl is
    // clicked, Bowl_0 gives Cursor0 rather than Cursor1.
    Assert.Equal("Cursor2", Line(theGame.Do("point StartButton"), "cursor"));
    Assert.Equal("Cursor1", Line(theGame.Do("point QuitButton"), "cursor"));
    Assert.Equal("Cursor0", Line(theGame.Do("point Dialogs"), "cursor"));
    theGame.Do("click Bowl_" + RightBowl(theRound));
    Assert.Equal("Cursor0", Line(theGame.Do("point Bowl_0"), "cursor"));
  }

  [Fact]
  public void QuitAbortsTheRoundTurnsTheButtonsOffAndEndsTheGame()
  {
    using var theGame = new Game(NewHome());
    Assert.Equal(AllOff, Line(theGame.Do("click QuitButton"), "buttons"));
    theGame.StartRound();
    // During a round Quit shows the time-out mark and empties the bowls; the buttons go off within
    // 0.1 s and the screen ends with quit a second later.
    string theScreen = theGame.Do("click QuitButton");
    Assert.Equal("shown", Line(theScreen, "time-out"));
    Assert.Equal("Bowl_0 0, Bowl_1 0, Bowl_2 0, Bowl_3 0", Line(theScreen, "bowls"));
    Assert.Equal(AllOff, Line(theGame.Do("wait 0.1"), "buttons"));
    Assert.EndsWith("quit\n", theGame.Do("wait 1"));
    Assert.True(theGame.HasQuit);
  }

  // The branches the jobs rest on, through the same scene.
  [Fact]
  public void MissesPastFifteenEndTheRoundWithTheTimeOutMark()
  {
    using var theGame = new Game(NewHome());
    string theScreen = theGame.StartRound();
    for (int i = 0; i < 6; i++)
    {
      theGame.Do("click Bowl_" + (RightBowl(theScreen) + 1) % 4);
      // Each pass clicks the bowl after the right one and waits 1.8 s, longer than a fail mark
      // lasts; six passes end the round by time-out, with the timer at -.
      theScreen = theGame.Do("wait 1.8");
    }
    Assert.Equal("shown", Line(theScreen, "time-out"));
    Assert.Equal("-", Line(theScreen, "timer"));
    Assert.EndsWith("fail, time-out", Line(theScreen, "sounds"));
    Assert.StartsWith("Start on", Line(theScreen, "buttons"));
  }

  [Fact]
  public void ARecordFileOfTheWrongLengthIsIgnored()
  {
    string theHome = NewHome(), theFolder = Path.Combine(theHome, "Documents", "fenrilix", "Beans");
    Directory.CreateDirectory(theFolder);
    // One byte short of the 14 the record test sees, the file is not read, so rank 1 stays empty.
    File.WriteAllBytes(Path.Combine(theFolder, "HighScore"), new byte[13] { 127, 127, 127, 127, 127, 127, 127, 127, 127, 127, 127, 127, 127 });
    using var theGame = new Game(theHome);
    theGame.Do("wait 1.1");
    Assert.Contains("  1 -\n", theGame.Do("click RecordButton"));
  }

  [Fact]
  public void AWindowStartedBelowHalfTheStandardSizeIsReset()
  {
    using var theGame = new Game(NewHome(), "-screen-width 600 -screen-height 400");
    // 600 is under half of 1280, so the window is set back to 1280x720.
    Assert.StartsWith("1280x720,", Line(theGame.Do("wait 0.1"), "screen"));
  }
}
