using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// The example started as a player starts, in a home folder of the test's own; each command returns the screen.
public sealed class Game : IDisposable
{
  readonly Process itsProcess;

  public Game(string theHome, string theArguments = "")
  {
    var theInfo = new ProcessStartInfo("dotnet", "Example.dll " + theArguments)
    {
      WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true,
    };
    // The example's user data goes under this home, so each test gets its own records and
    // settings.
    theInfo.Environment["HOME"] = theHome;
    itsProcess = Process.Start(theInfo);
  }

  public static string NewHome() => Directory.CreateTempSubdirectory("beans").FullName;

  /// <summary>
  /// Waits at most ten seconds for the example to end.
  /// </summary>
  public bool HasQuit => itsProcess.WaitForExit(10000);

  public string Do(string theCommand)
  {
    itsProcess.StandardInput.WriteLine(theCommand);
    var theScreen = new StringBuilder();
    // A screen ends at its first empty line, or when the output ends.
    for (string theLine; !string.IsNullOrEmpty(theLine = itsProcess.StandardOutput.ReadLine());) theScreen.AppendLine(theLine);
    return theScreen.ToString();
  }

  // Started, the opening over and a round begun, its first bowls shown.
  public string StartRound()
  {
    Do("wait 1.1");
    Do("click StartButton");
    return Do("wait 0.3");
  }

  public static string Line(string theScreen, string theKey) => Regex.Match(theScreen, "^" + theKey + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;

  public static int[] Beans(string theScreen) => Regex.Matches(Line(theScreen, "bowls"), @"Bowl_\d (\d+)").Select(theMatch => int.Parse(theMatch.Groups[1].Value)).ToArray();

  // The bowl whose removal leaves the other three adding up to a multiple of 10.
  public static int RightBowl(string theScreen)
  {
    int[] theBeans = Beans(theScreen);
    // For bowls 4, 13, 9, 17 the sum is 43, and only removing 13 leaves a multiple of 10 (30), so
    // this gives 1. If no bowl fits, it gives -1.
    return Array.FindIndex(theBeans, theCount => (theBeans.Sum() - theCount) % 10 == 0);
  }

  // Ten right bowls, each after a pause of that many seconds; the screen once the round has ended.
  public string Clear(string theScreen, float thePause)
  {
    for (int i = 0; i < 10; i++)
    {
      Do("wait " + thePause);
      Do("click Bowl_" + RightBowl(theScreen));
      theScreen = Do("wait 1.3");
    }
    return theScreen;
  }

  public void Dispose()
  {
    // After input closes, the wait has no limit.
    if (!itsProcess.HasExited) itsProcess.StandardInput.Close();
    itsProcess.WaitForExit();
  }
}
