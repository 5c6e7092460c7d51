/*
 * Drives a one-axis scroll position for a menu list from touch input, active only while the main
 * menu's current menu equals menuOption. A touch that begins inside validScrollTouchArea claims
 * its finger and starts SelectingCoroutine, which adds each frame's drag to scrollPos; on release
 * the last delta becomes momentum. While no finger is held, DoNotTouchingUpdateStuff coasts on
 * momentum, then eases scrollPos to a whole multiple of the page width or steps it back inside the
 * bounds. Unity does not call AwakeBase or UpdateBase by itself, so derived classes must call them
 * and set the axis, bounds, increment and spacer fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MainMenu;

public class ScrollableListBase : MonoBehaviour 
{
    protected IMainMenuController mainMenuController;
    protected MenuOption menuOption;
    protected ScrollAxis scrollAxis;

    protected float scrollPos;

    /// <summary>
    /// Defaults to the whole screen; a touch must begin inside it to start scrolling.
    /// </summary>
    protected Rect validScrollTouchArea = new Rect(0, 0, Constants.ScreenWidth, Constants.ScreenHeight);
    private int fingerIdForSelector;
    /// <summary>
    /// One finger scrolls at a time; other touches are ignored until it lifts.
    /// </summary>
    protected bool isCurrentlySelecting;

    protected float MinForScrollPosition;
    protected float MaxForScrollPosition;

    protected float scrollIncrement;
    protected float objectSpacer;

    protected float momentum;

    protected void AwakeBase()
    {
        mainMenuController = FindObjectOfType(typeof(MainMenuController)) as IMainMenuController;
    }

    protected void UpdateBase()
    {
        if (mainMenuController.CurrentMenu == menuOption)
        {
            foreach (var touch in Input.touches)
            {
                if (!isCurrentlySelecting)
                {
                    if (touch.phase == TouchPhase.Began && validScrollTouchArea.Contains(touch.position))
                    {
                        isCurrentlySelecting = true;
                        fingerIdForSelector = touch.fingerId;
                        // Started by name so that the StopCoroutine call with the same name below
                        // can stop it.
                        StartCoroutine("SelectingCoroutine");                       
                    }
                }
                else if (touch.fingerId == fingerIdForSelector)
                {
                    if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                    {
                        StopCoroutine("SelectingCoroutine");
                        isCurrentlySelecting = false;
                        // Release momentum is the finger's last frame delta, in the same units the
                        // drag applied; vertical momentum is later subtracted, matching the drag.
                        if (scrollAxis == ScrollAxis.Horizontal)
                            momentum = touch.deltaPosition.x;
                        else if (scrollAxis == ScrollAxis.Vertical)
                            momentum = touch.deltaPosition.y;
                    }
                }
            }       

            if (!isCurrentlySelecting)
            {
                DoNotTouchingUpdateStuff();            
            }
        }

    }

    private void DoNotTouchingUpdateStuff()
    {
        // Momentum decays by 0.86 a frame until within plus or minus 1: a momentum of 10 falls
        // below 1 after 16 frames.
        if (momentum > 1f || momentum < -1f)
        {
            if (scrollAxis == ScrollAxis.Horizontal)
                scrollPos += momentum;
            else if (scrollAxis == ScrollAxis.Vertical)
                scrollPos -= momentum;

            momentum *= 0.86f;

            // Reaching the 20-unit overshoot limit ends the coast at once.
            if (CheckScrollPosWithinBounds())
                momentum = 0f;

        }
        else if (scrollPos <= MaxForScrollPosition && scrollPos >= MinForScrollPosition)
        {
            momentum = 0f;
            float pageWidth = Constants.selectorButtonWidth + objectSpacer;
            
            // C#'s % keeps the sign of scrollPos, so negative positions give a negative remainder,
            // handled by the mirrored branch below.
            float leftOverScroll = scrollPos % pageWidth;
            
            if (leftOverScroll == 0f)
            {
            }
            else if (leftOverScroll > 0f)
            {
                // Past half a page the position moves forward to the next multiple, otherwise
                // back; each step is scrollIncrement times 5 times the remaining distance over
                // half a page, so it slows near the target. Example: page 100, increment 2,
                // scrollPos 130 leaves 30 and moves back 6, to 124.
                if (leftOverScroll > pageWidth * 0.5f)
                {
                    // Within one increment of the next multiple it jumps there exactly.
                    if (leftOverScroll > pageWidth - scrollIncrement)
                        scrollPos += pageWidth - leftOverScroll;
                    else
                        scrollPos += scrollIncrement * 5f * ((pageWidth - leftOverScroll) / (pageWidth * 0.5f));
                }
                else
                {
                    // Within one increment of the lower multiple it closes the gap by at most 0.4
                    // a frame.
                    if (leftOverScroll < scrollIncrement)
                        scrollPos -= leftOverScroll > 0.4f ? 0.4f : leftOverScroll;
                    else
                        scrollPos -= scrollIncrement * 5f * ((leftOverScroll) / (pageWidth * 0.5f));
                }
            }
            else
            {
                leftOverScroll = -leftOverScroll;
                
                if (leftOverScroll > pageWidth * 0.5f)
                {
                    if (leftOverScroll > pageWidth - scrollIncrement)
                        scrollPos -= pageWidth - leftOverScroll;
                    else
                        scrollPos -= scrollIncrement * 5f * ((pageWidth - leftOverScroll) / (pageWidth * 0.5f));
                }
                else
                {
                    if (leftOverScroll < scrollIncrement)
                        scrollPos += leftOverScroll > 0.4f ? 0.4f : leftOverScroll;
                    else
                        scrollPos += scrollIncrement * 5f * ((leftOverScroll) / (pageWidth * 0.5f));
                }
            }
        }
        else if (scrollPos > MaxForScrollPosition)
        {
            // Outside the bounds with no momentum it steps back by scrollIncrement a frame;
            // snapping takes over once back in range.
            scrollPos -= scrollIncrement;
        }
        else if (scrollPos < MinForScrollPosition)
        {
            scrollPos += scrollIncrement;
        }
    }

    /// <summary>
    /// Clamps scrollPos to 20 units beyond either bound and reports whether it clamped.
    /// </summary>
    private bool CheckScrollPosWithinBounds()
    {
        bool isOutOfRange = false ;

        if (scrollPos > MaxForScrollPosition + 20f)
        {
            scrollPos = MaxForScrollPosition + 20f;
            isOutOfRange = true;
        }
        else if (scrollPos < MinForScrollPosition - 20f)
        {
            scrollPos = MinForScrollPosition - 20f;
            isOutOfRange = true;
        }

        return isOutOfRange;
    }

    private IEnumerator SelectingCoroutine()
    {
        Touch touch = new Touch();
        foreach (var startTouch in Input.touches)
        {
            if (startTouch.fingerId == fingerIdForSelector)
            {
                touch = startTouch;
                break;
            }
        }
        while (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
        {
            if (scrollAxis == ScrollAxis.Horizontal)
                scrollPos += touch.deltaPosition.x;
            else if (scrollAxis == ScrollAxis.Vertical)
                scrollPos -= touch.deltaPosition.y;
            else
                Debug.LogError("Scroll Axis not set in ScrollableListBase!");

            CheckScrollPosWithinBounds();
            // Touch is a struct copied out of Input.touches, so after the frame ends the finger is
            // looked up again to get fresh data.
            yield return new WaitForEndOfFrame();
            
            //try and get the touch again.
            bool ended = true;
            foreach (var newTouch in Input.touches)
            {
                if (newTouch.fingerId == fingerIdForSelector)
                {
                    touch = newTouch;
                    ended = false;
                    break;
                }
            }

            // The finger is gone from Input.touches: the last delta seen becomes momentum and the
            // drag ends.
            if (ended)
            {
                if (scrollAxis == ScrollAxis.Horizontal)
                    momentum = touch.deltaPosition.x;
                else if (scrollAxis == ScrollAxis.Vertical)
                    momentum = touch.deltaPosition.y;

                break;
            }
        }
        
        // Also cleared in UpdateBase, so selecting mode ends whichever of the two sees the
        // release.
        isCurrentlySelecting = false;
    }
}
