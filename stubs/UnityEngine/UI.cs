// A stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events), not Unity: the controls
// keep their state and call their listeners; the example host presses them as the event system would.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
  public class UnityEvent
  {
    Action itsCalls;
    public void AddListener(Action theCall) => itsCalls += theCall;
    public void Invoke() => itsCalls?.Invoke();
  }

  public class UnityEvent<T0>
  {
    Action<T0> itsCalls;
    public void AddListener(Action<T0> theCall) => itsCalls += theCall;
    public void Invoke(T0 theValue) => itsCalls?.Invoke(theValue);
  }
}

namespace UnityEngine.UI
{
  public class Selectable : Behaviour
  {
    public bool interactable = true;
  }

  public struct SpriteState
  {
    public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
  }

  public class Button : Selectable
  {
    public SpriteState spriteState;
    public readonly UnityEvent onClick = new UnityEvent();
  }

  public class Toggle : Selectable
  {
    bool itsIsOn;
    public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

    public bool isOn
    {
      get => itsIsOn;
      set { if (value != itsIsOn) { itsIsOn = value; onValueChanged.Invoke(value); } }
    }

    public void SetIsOnWithoutNotify(bool theValue) => itsIsOn = theValue;
  }

  public class Slider : Selectable
  {
    float itsValue;
    public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

    public float value
    {
      get => itsValue;
      // Any value is kept as given in this stub, unlike Unity's Slider, which clamps it between
      // minValue and maxValue and rounds it when wholeNumbers is set.
      set { if (value != itsValue) { itsValue = value; onValueChanged.Invoke(value); } }
    }

    public void SetValueWithoutNotify(float theValue) => itsValue = theValue;
  }

  public class Image : Behaviour
  {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class Text : Behaviour
  {
    public string text = "";
  }
}
