// A stand-in for the Unity engine, not Unity: the player loop that Unity runs and the example host drives.
// Each Frame() advances Time by a fixed step, starts and updates the active behaviours, resumes their
// coroutines and ends with the frame's destroys, so a run is the same on any machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Host
  {
    internal sealed class Routine
    {
      internal MonoBehaviour itsOwner;
      internal string itsName;
      internal IEnumerator itsBody;
      internal int itsFrame;
      internal float itsTime;
    }

    internal static readonly List<GameObject> itsObjects = new List<GameObject>();
    internal static readonly List<Component> itsComponents = new List<Component>();
    internal static readonly List<Routine> itsRoutines = new List<Routine>();
    internal static readonly List<Object> itsDoomed = new List<Object>();
    static readonly Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();
    static int itsFrame;

    // Set by Application.Quit: the host ends its loop.
    public static bool quit { get; internal set; }

    // The mouse as the user moves it; a button held now and not in the last frame is down in this one.
    public static void Mouse(Vector3 thePosition, bool theHeld)
    {
      Input.mousePosition = thePosition;
      Input.itsDown = theHeld && !Input.itsHeld;
      Input.itsHeld = theHeld;
    }

    public static void Frame()
    {
      // Time.time is the frame count times a fixed deltaTime, so frame 120 at a step of 0.5 gives
      // 60. In Unity the step follows the real frame time.
      Time.time = (float)(itsFrame * (double)Time.deltaTime);
      foreach (MonoBehaviour theBehaviour in Live().Where(theItem => !theItem.itsStarted))
      {
        if (!theBehaviour.isActiveAndEnabled) continue;
        theBehaviour.itsStarted = true;
        if (Send(theBehaviour, "Start") is IEnumerator theBody) StartRoutine(theBehaviour, "Start", theBody);
      }
      foreach (MonoBehaviour theBehaviour in Live().Where(theItem => theItem.itsStarted))
      {
        if (theBehaviour.isActiveAndEnabled) Send(theBehaviour, "Update");
      }
      foreach (Routine theRoutine in itsRoutines.ToList())
      {
        if (itsRoutines.Contains(theRoutine) && theRoutine.itsFrame < itsFrame && Ready(theRoutine.itsBody.Current, theRoutine.itsTime)) Resume(theRoutine);
      }
      foreach (Object theObject in itsDoomed.ToList()) Kill(theObject);
      itsDoomed.Clear();
      Input.itsDown = false;
      itsFrame++;
    }

    static List<MonoBehaviour> Live() => itsComponents.OfType<MonoBehaviour>().Where(theItem => theItem && theItem.isActiveAndEnabled).ToList();

    /// <summary>
    /// Any other yielded value, a nested coroutine included, resumes on the next frame. Unity waits
    /// for a nested coroutine to finish.
    /// </summary>
    static bool Ready(object theWait, float theSince) => theWait switch
    {
      WaitForSeconds theSeconds => theSince + theSeconds.itsSeconds <= Time.time,
      WaitWhile theWhile => !theWhile.itsPredicate(),
      _ => true,
    };

    // Runs the body at once up to its first yield, as StartCoroutine does.
    internal static void StartRoutine(MonoBehaviour theOwner, string theName, IEnumerator theBody)
    {
      var theRoutine = new Routine { itsOwner = theOwner, itsName = theName, itsBody = theBody };
      itsRoutines.Add(theRoutine);
      Resume(theRoutine);
    }

    static void Resume(Routine theRoutine)
    {
      theRoutine.itsFrame = itsFrame;
      theRoutine.itsTime = Time.time;
      if (!theRoutine.itsBody.MoveNext()) itsRoutines.Remove(theRoutine);
    }

    // A message found by name on the behaviour's type, private ones too; null where it has none.
    internal static object Send(MonoBehaviour theBehaviour, string theMethod, params object[] theArguments)
    {
      Type theType = theBehaviour.GetType();
      if (!itsMethods.TryGetValue((theType, theMethod), out MethodInfo theInfo))
      {
        itsMethods[(theType, theMethod)] = theInfo = theType.GetMethod(theMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      }
      if (theInfo == null) return null;
      return theInfo.Invoke(theBehaviour, BindingFlags.DoNotWrapExceptions, null, theInfo.GetParameters().Length == 0 ? null : theArguments, null);
    }

    internal static void Wake(Component theComponent)
    {
      if (theComponent is not MonoBehaviour theBehaviour) return;
      if (!theBehaviour.itsAwoken)
      {
        theBehaviour.itsAwoken = true;
        Send(theBehaviour, "Awake");
      }
      if (theBehaviour.enabled) Send(theBehaviour, "OnEnable");
    }

    // The object and its active children: Awake/OnEnable on, OnDisable off (which stops their coroutines).
    internal static void Activate(GameObject theObject, bool theOn)
    {
      foreach (Component theComponent in theObject.itsComponents.ToList())
      {
        if (theOn) Wake(theComponent);
        else if (theComponent is MonoBehaviour theBehaviour)
        {
          if (theBehaviour.enabled) Send(theBehaviour, "OnDisable");
          itsRoutines.RemoveAll(theRoutine => theRoutine.itsOwner == theBehaviour);
        }
      }
      foreach (Transform theChild in theObject.transform.itsChildren.ToList())
      {
        if (theChild.gameObject.itsActive) Activate(theChild.gameObject, theOn);
      }
    }

    static void Kill(Object theObject)
    {
      if (!theObject) return;
      if (theObject is GameObject theGameObject)
      {
        if (theGameObject.activeInHierarchy) Activate(theGameObject, false);
        theGameObject.transform.SetParent(null, false);
        Bury(theGameObject);
      }
      else if (theObject is Component theComponent)
      {
        if (theComponent is MonoBehaviour theBehaviour && theBehaviour.isActiveAndEnabled) Send(theBehaviour, "OnDisable");
        if (theComponent is MonoBehaviour { itsAwoken: true } theAwoken) Send(theAwoken, "OnDestroy");
        itsRoutines.RemoveAll(theRoutine => theRoutine.itsOwner == theComponent);
        theComponent.gameObject.itsComponents.Remove(theComponent);
        itsComponents.Remove(theComponent);
        theComponent.itsDestroyed = true;
      }
    }

    static void Bury(GameObject theObject)
    {
      foreach (Transform theChild in theObject.transform.itsChildren) Bury(theChild.gameObject);
      foreach (Component theComponent in theObject.itsComponents)
      {
        if (theComponent is MonoBehaviour { itsAwoken: true } theBehaviour) Send(theBehaviour, "OnDestroy");
        itsComponents.Remove(theComponent);
        theComponent.itsDestroyed = true;
      }
      itsObjects.Remove(theObject);
      theObject.itsDestroyed = true;
    }
  }
}
