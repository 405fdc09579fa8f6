// A stand-in for the Unity engine, not Unity: objects, components, cloning and the messages sent to
// scripts by name. Only what the game's scripts and the example host use. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class Object
  {
    [NonSerialized] internal bool itsDestroyed;

    public virtual string name { get; set; }

    // A destroyed object is null to the scripts, as in Unity.
    public static implicit operator bool(Object theObject) => !ReferenceEquals(theObject, null) && !theObject.itsDestroyed;
    public static bool operator ==(Object theLeft, Object theRight) => (theLeft || theRight) ? ReferenceEquals(theLeft, theRight) : true;
    public static bool operator !=(Object theLeft, Object theRight) => !(theLeft == theRight);
    public override bool Equals(object theOther) => theOther is Object theObject ? this == theObject : theOther == null && !this;
    public override int GetHashCode() => base.GetHashCode();

    // Takes effect at the end of the frame.
    public static void Destroy(Object theObject) => Host.itsDoomed.Add(theObject);

    public static GameObject Instantiate(GameObject theOriginal, Transform theParent)
      => Clone(theOriginal, theParent, theOriginal.transform.localPosition);

    /// <summary>
    /// The rotation is ignored here, unlike Unity, which applies it. The parent must not be null
    /// here, since its position is read, whereas Unity accepts a null parent and places the clone
    /// at the root.
    /// </summary>
    public static GameObject Instantiate(GameObject theOriginal, Vector3 thePosition, Quaternion theRotation, Transform theParent)
      => Clone(theOriginal, theParent, thePosition - theParent.position);

    // Each component is a new instance of its type; its public fields (and the engine's own) are copied,
    // references into the cloned tree pointing at the clones. The clone wakes at once under an active parent.
    static GameObject Clone(GameObject theOriginal, Transform theParent, Vector3 theLocalPosition)
    {
      var theMap = new Dictionary<Object, Object>();
      GameObject theClone = Copy(theOriginal, theParent, theMap);
      foreach (var (theSource, theTarget) in theMap.Where(thePair => thePair.Key is Component))
      {
        for (Type theType = theSource.GetType(); theType != typeof(Component); theType = theType.BaseType)
        {
          foreach (FieldInfo theField in theType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          {
            // A non-public field is copied here only when its type belongs to this stub's
            // assembly, whatever its SerializeField mark, unlike Unity, which copies a private
            // field only when it is marked SerializeField. A List field is shared by reference
            // between original and clone here, where Unity gives the clone its own list.
            if ((theField.IsPublic || theType.Assembly == typeof(Object).Assembly) && !theField.IsDefined(typeof(NonSerializedAttribute)) && !theField.IsInitOnly)
            {
              theField.SetValue(theTarget, Remap(theField.GetValue(theSource), theMap));
            }
          }
        }
      }
      theClone.name = theOriginal.name + "(Clone)";
      theClone.transform.localPosition = theLocalPosition;
      theClone.SetActive(theOriginal.activeSelf);
      return theClone;
    }

    static GameObject Copy(GameObject theOriginal, Transform theParent, Dictionary<Object, Object> theMap)
    {
      var theCopy = new GameObject(theOriginal.name) { tag = theOriginal.tag };
      // The root stays inactive until its fields are copied, so that nothing wakes before.
      theCopy.itsActive = theMap.Count > 0 && theOriginal.activeSelf;
      theCopy.transform.SetParent(theParent, false);
      theMap[theOriginal.transform] = theCopy.transform;
      foreach (Component theComponent in theOriginal.itsComponents.Where(theItem => theItem is not Transform))
      {
        theMap[theComponent] = theCopy.AddComponent(theComponent.GetType());
      }
      foreach (Transform theChild in theOriginal.transform.itsChildren.ToList())
      {
        Copy(theChild.gameObject, theCopy.transform, theMap);
      }
      return theCopy;
    }

    static object Remap(object theValue, Dictionary<Object, Object> theMap)
    {
      if (theValue is Object theObject && theMap.TryGetValue(theObject, out Object theClone)) return theClone;
      if (theValue is not Array theArray) return theValue;
      var theCopy = (Array)theArray.Clone();
      for (int i = 0; i < theCopy.Length; i++) theCopy.SetValue(Remap(theCopy.GetValue(i), theMap), i);
      return theCopy;
    }
  }

  public sealed class GameObject : Object
  {
    public string tag = "Untagged";
    [NonSerialized] internal bool itsActive = true;
    internal readonly List<Component> itsComponents = new List<Component>();

    public Transform transform { get; }

    public GameObject(string theName)
    {
      name = theName;
      transform = new Transform();
      Attach(transform);
      Host.itsObjects.Add(this);
    }

    public bool activeSelf => itsActive;
    public bool activeInHierarchy => itsActive && !itsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    // Awake and OnEnable when it becomes active in the hierarchy, OnDisable when it stops being so.
    public void SetActive(bool theValue)
    {
      bool theWasActive = activeInHierarchy;
      itsActive = theValue;
      if (theWasActive != activeInHierarchy) Host.Activate(this, !theWasActive);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type theType)
    {
      var theComponent = (Component)Activator.CreateInstance(theType);
      Attach(theComponent);
      if (activeInHierarchy) Host.Wake(theComponent);
      return theComponent;
    }

    void Attach(Component theComponent)
    {
      theComponent.gameObject = this;
      itsComponents.Add(theComponent);
      Host.itsComponents.Add(theComponent);
    }

    public T GetComponent<T>() => itsComponents.OfType<T>().FirstOrDefault();

    // The first active object of that name.
    public static GameObject Find(string theName) => Host.itsObjects.FirstOrDefault(theObject => theObject.name == theName && theObject.activeInHierarchy);
  }

  public class Component : Object
  {
    [NonSerialized] public GameObject gameObject;

    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // The object itself and everything below it.
    public T[] GetComponentsInChildren<T>(bool theIncludeInactive)
    {
      IEnumerable<T> Collect(GameObject theObject) => !theIncludeInactive && !theObject.activeInHierarchy ? Enumerable.Empty<T>()
        : theObject.itsComponents.OfType<T>().Concat(theObject.transform.itsChildren.SelectMany(theChild => Collect(theChild.gameObject)));
      return Collect(gameObject).ToArray();
    }

    /// <summary>
    /// The options are ignored here, so a missing receiver is never reported, unlike Unity, which
    /// logs an error for RequireReceiver.
    /// </summary>
    public void SendMessage(string theMethod, object theValue, SendMessageOptions theOptions) => Send(theMethod, theValue);
    public void SendMessage(string theMethod, SendMessageOptions theOptions) => Send(theMethod);

    void Send(string theMethod, params object[] theArguments)
    {
      foreach (MonoBehaviour theBehaviour in gameObject.itsComponents.OfType<MonoBehaviour>().ToList()) Host.Send(theBehaviour, theMethod, theArguments);
    }
  }

  public class Behaviour : Component
  {
    bool itsEnabled = true;

    public bool enabled
    {
      get => itsEnabled;
      set
      {
        if (value == itsEnabled) return;
        itsEnabled = value;
        if (this is MonoBehaviour theBehaviour && theBehaviour.itsAwoken && gameObject.activeInHierarchy)
        {
          Host.Send(theBehaviour, value ? "OnEnable" : "OnDisable");
        }
      }
    }

    public bool isActiveAndEnabled => itsEnabled && gameObject.activeInHierarchy;
  }

  public class MonoBehaviour : Behaviour
  {
    [NonSerialized] internal bool itsAwoken;
    [NonSerialized] internal bool itsStarted;

    /// <summary>
    /// Returns nothing here, unlike Unity, which returns a Coroutine.
    /// </summary>
    public void StartCoroutine(string theMethod) => Host.StartRoutine(this, theMethod, (System.Collections.IEnumerator)Host.Send(this, theMethod));

    public void StopCoroutine(string theMethod) => Host.itsRoutines.RemoveAll(theRoutine => theRoutine.itsOwner == this && theRoutine.itsName == theMethod);

    public static void print(object theMessage) => Debug.Log(theMessage);
  }

  // No rotation or scale: a child's position is its parent's plus its own.
  public sealed class Transform : Component
  {
    public Vector3 localPosition;
    [NonSerialized] internal Transform itsParent;
    internal readonly List<Transform> itsChildren = new List<Transform>();

    public Transform parent => itsParent;

    public Vector3 position
    {
      get => itsParent ? itsParent.position + localPosition : localPosition;
      set => localPosition = itsParent ? value - itsParent.position : value;
    }

    public void SetParent(Transform theParent, bool theWorldPositionStays)
    {
      Vector3 thePosition = position;
      itsParent?.itsChildren.Remove(this);
      itsParent = theParent;
      itsParent?.itsChildren.Add(this);
      if (theWorldPositionStays) position = thePosition;
    }

    // Direct children only, inactive ones too.
    public Transform Find(string theName) => itsChildren.FirstOrDefault(theChild => theChild.name == theName);
  }
}
