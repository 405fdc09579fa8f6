// Starts the game as Unity's player would (the window size may be given as -screen-width W -screen-height H),
// then plays it from the commands typed on standard input, one a line, showing the screen after each.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
int Argument(string theName, int theDefault) => Array.IndexOf(args, theName) is int i && 0 <= i && i + 1 < args.Length ? int.Parse(args[i + 1]) : theDefault;
Screen.SetResolution(Argument("-screen-width", Screen.width), Argument("-screen-height", Screen.height), false);
var theScene = new Scene();
for (string theLine; !Host.quit && (theLine = Console.ReadLine()) != null;) Console.WriteLine(theScene.Run(theLine));
