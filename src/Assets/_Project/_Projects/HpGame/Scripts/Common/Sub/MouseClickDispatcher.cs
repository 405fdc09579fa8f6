/*
 * Each frame while active, finds the MouseClickReceiver under the cursor with a zero-length 2D
 * raycast from the main camera and sends it enter, leave, stay, click and hold messages. A click
 * reports button 0 or 1, plus 10 when it comes within half a second of a click on the same
 * receiver and less than 3 pixels away. The receiver's target type goes to the cursor manager and
 * to a caller-supplied delegate only when it changes. Nothing is dispatched until SetActive(true);
 * turning it off sends MouseOut to the current receiver.
 */
using UnityEngine;
using System;

public class MouseClickDispatcher : MonoBehaviour
{
    public bool isStayMessageEnable;
    public bool isHoldMessageEnable;
    public MouseCursorManager itsMouseCursorManager;

    Camera itsCamera;
    MouseClickReceiver itsCurrentReceiver;
    /// <summary>
    /// Time and screen position of the last click, used for double-click detection; the starting
    /// position of (-1, -1) lies off screen.
    /// </summary>
    float itsMouseTime;
    Vector3 itsMousePosition = new Vector3(-1, -1, 0);
    /// <summary>
    /// Code of the last click, including any +10, while its button is held, or -1. Hold messages go
    /// to the receiver that was clicked, even after the cursor leaves it.
    /// </summary>
    int itsHoldButton = -1;
    MouseClickReceiver itsHoldReceiver;
    /// <summary>
    /// Set by a click and cleared on entering or leaving a receiver, so both clicks of a double
    /// click must land on the same receiver.
    /// </summary>
    bool itsStayFlag;
    bool isActive;

    Action<int> itsTypeChangeSignal;

    readonly Rect itsUnitRect = new Rect(0, 0, 1, 1);
    readonly Vector2 itsZeroVector = Vector2.zero;
    /// <summary>
    /// Starts at -1 so that the first type reported, unless it is -1, is forwarded.
    /// </summary>
    int itsTargetType = -1;

    void Awake()
    {
        // A no-op default lets itsTypeChangeSignal be called without a null check until
        // SetTypeChangeDelegate replaces it.
        itsTypeChangeSignal = DummyDelegate;
    }

    void Start()
    {
        itsCamera = Camera.main;
    }

    void Update()
    {
        if (isActive)
        {
            RaycastHit2D hit;
            MouseClickReceiver receiver;
            int command;

            Vector3 mousePosition = Input.mousePosition;

            // Raycasts only when the cursor is inside the camera viewport (0 to 1 on both axes);
            // outside it, no receiver is counted.
            if (itsUnitRect.Contains(itsCamera.ScreenToViewportPoint(mousePosition)))
            {
                // A zero direction makes the raycast return the collider at the point itself.
                hit = Physics2D.Raycast(itsCamera.ScreenToWorldPoint(Input.mousePosition), itsZeroVector);

                if (hit.collider)
                {
                    receiver = hit.collider.GetComponent<MouseClickReceiver>();
                }
                else
                {
                    receiver = null;
                }
            }
            else
            {
                receiver = null;
            }

            if (receiver)
            {
                if (itsCurrentReceiver)
                {
                    if (receiver != itsCurrentReceiver)
                    {
                        // The old receiver gets MouseOut before the new one gets MouseIn, and
                        // MouseIn's return value becomes the target type.
                        itsCurrentReceiver.MouseOut();

                        itsCurrentReceiver = receiver;
                        SetTargetType(itsCurrentReceiver.MouseIn());

                        itsStayFlag = false;
                    }
                    else if (isStayMessageEnable)
                    {
                        itsCurrentReceiver.MouseOver();
                    }
                }
                else
                {
                    itsCurrentReceiver = receiver;
                    SetTargetType(itsCurrentReceiver.MouseIn());

                    itsStayFlag = false;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    command = 0;
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    command = 1;
                }
                else
                {
                    command = -1;
                }

                if (0 <= command)
                {
                    float time = Time.time;

                    // For a double click, the second press must come within 0.5 s, while
                    // itsStayFlag shows the earlier click hit this receiver, and less than 3
                    // pixels away. A right double click becomes 11.
                    if (time < itsMouseTime + 0.5f)
                    {
                        if (itsStayFlag)
                        {
                            if ((mousePosition - itsMousePosition).magnitude < 3)
                            {
                                command += 10;
                            }
                        }
                    }

                    receiver.MouseButton(command);

                    itsMousePosition = mousePosition;
                    itsMouseTime = time;
                    itsStayFlag = true;
                    itsHoldButton = command;
                    itsHoldReceiver = receiver;
                }
                else if (0 <= itsHoldButton)
                {
                    // % 10 removes the double-click offset to get the physical button.
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                    }
                    else
                    {
                        itsHoldButton = -1;
                        itsHoldReceiver = null;
                    }
                }

                // Read again every frame, so type changes made by the receiver itself reach the
                // cursor.
                SetTargetType(itsCurrentReceiver.RefTargetType());
            }
            else
            {
                if (itsCurrentReceiver)
                {
                    itsCurrentReceiver.MouseOut();
                    SetTargetType(0);

                    itsCurrentReceiver = null;
                    itsStayFlag = false;
                }

                // Hold tracking goes on while the cursor is over no receiver, until the button is
                // released.
                if (0 <= itsHoldButton)
                {
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                    }
                    else
                    {
                        itsHoldButton = -1;
                        itsHoldReceiver = null;
                    }
                }
            }
        }
        else if (itsCurrentReceiver)
        {
            // On deactivation the current receiver is left once; any hold state is kept until the
            // dispatcher is active again.
            itsCurrentReceiver.MouseOut();
            SetTargetType(0);
            itsCurrentReceiver = null;
        }
    }

    void SetTargetType(int theType)
    {
        if (theType != itsTargetType)
        {
            itsTargetType = theType;

            // The cursor manager is optional; the delegate is still signalled without it.
            itsMouseCursorManager?.SetCursor(itsTargetType);

            itsTypeChangeSignal(itsTargetType);
        }
    }

    void DummyDelegate(int theType) { }

    public void SetTypeChangeDelegate(Action<int> theDelegate)
    {
        itsTypeChangeSignal = theDelegate;
    }

    public void SetActive(bool theValue)
    {
        isActive = theValue;
    }
}
