/*
 * Adds a row of three score lights to the base sprite UI. Each light shows whether the current
 * player's numbered attempt succeeded (green), failed (red) or has no entry yet (blank). Awake
 * fetches the score manager, Start creates the three sprites, and RefreshScoreLights reads the
 * attempt dictionary for attempts 1 to 3. SlideLightsIn and SlideLightsOut restart one SlideLights
 * coroutine, which moves all three sprites vertically to one of two fixed heights. When the GUI is
 * set up, pausing slides the lights out, and LightsShouldBeIn records whether they should come
 * back on unpause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.InGameInterfaces;
using Common.InGame;

public class GuiSpriteUiManagerBaseMulti : GuiSpriteUiManagerBase
{
    protected IScoreManager scoreManager;
    /// <summary>
    /// Holds the three light sprites from left to right; index 0 stands for attempt 1. SlideLights
    /// indexes 0 to 2 directly, so Start must have filled this list first.
    /// </summary>
    List<GUISprite> scoreLightsList = new List<GUISprite>();
    /// <summary>
    /// Texture regions for the three light looks, built in Start against the shared sprite texture
    /// size.
    /// </summary>
    UVRect redLightUvRect, greenLightUvRect, noLightUvRect;

    protected override void Awake ()
    {
        base.Awake();
        scoreManager = CommonSingletonManager.GetScoreManager();

    }

    protected override void Start()
    {
        base.Start();

        // This has to be copied because the compiler complains when using the textureSize on the right hand side
        Vector2 textureSize = GUISpriteUI.instance.textureSize;

        redLightUvRect = new UVRect(442, 222, 32, 32, textureSize);
        greenLightUvRect = new UVRect(331, 223, 32, 32, textureSize);
        noLightUvRect = new UVRect(333, 183, 32, 32, textureSize);
        // Every light starts blank, at x 60, 100 and 140, which puts them 40 apart. SlideLights
        // moves them only on y, so this spacing holds.
        scoreLightsList.Add(GUISpriteUI.instance.addSprite(new Rect(60, -32, 32, 32),
                                                  noLightUvRect, 
                                                  2));
        scoreLightsList.Add(GUISpriteUI.instance.addSprite(new Rect(100, -32, 32, 32),
                                                  noLightUvRect,
                                                  2));
        scoreLightsList.Add(GUISpriteUI.instance.addSprite(new Rect(140, -32, 32, 32),
                                                  noLightUvRect,
                                                  2));
    }

    /// <summary>
    /// Pausing always slides the lights out; unpausing brings them back only in the InGame,
    /// Selection and PostGame states, following LightsShouldBeIn.
    /// </summary>
    protected override void OnPausedStateChanged(bool paused)
    {
        base.OnPausedStateChanged(paused);
        
        if (GuiIsSetUp)
        {
            if (paused) SlideLightsOut();
            else if (gameManager.CurrentGameState == GameState.InGame ||
                     gameManager.CurrentGameState == GameState.Selection ||
                     gameManager.CurrentGameState == GameState.PostGame)
            {
                // On unpause the lights return only if LightsShouldBeIn was true when the pause
                // began, because slides started while paused don't write it.
                if (LightsShouldBeIn) SlideLightsIn();
                else SlideLightsOut();
            }
        }
        

    }

    protected void RefreshScoreLights()
    {
        // Attempt numbers start at 1, so i runs 1, 2, 3 against sprites 0, 1, 2. For example,
        // attempts {1: success, 3: fail} make the lights green, blank and red.
        int i = 1;
        foreach (GUISprite s in scoreLightsList)
        {
            // Needs an entry for gameManager.CurrentPlayer; otherwise the dictionary indexer
            // throws KeyNotFoundException.
            if (scoreManager.AttemptsDictionaryMulti[gameManager.CurrentPlayer].ContainsKey(i))
            {
                ValueSuccessAttempt currentAttempt = scoreManager.AttemptsDictionaryMulti[gameManager.CurrentPlayer][i];
                if (currentAttempt.Success)
                {
                    s.uvFrame = greenLightUvRect;
                    s.transform();
                }
                else
                {
                    s.uvFrame = redLightUvRect;
                    s.transform();
                }

            }
            else
            {
                s.uvFrame = noLightUvRect;
                s.transform();
            }


            i++;
        }
    }

    /// <summary>
    /// Whether the lights belong on screen, kept so an unpause can restore the pre-pause position.
    /// </summary>
    protected bool LightsShouldBeIn
    {
        get;
        set;
    }

    protected void SlideLightsIn()
    {
        // Stopping by name ends any running slide, so only one SlideLights moves the sprites at a
        // time. Unity can stop by name only coroutines that were started by name, hence the string
        // form.
        StopCoroutine("SlideLights");
        // LightsShouldBeIn is written only while not paused, so slides triggered by pausing don't
        // change what an unpause restores.
        if (!Paused) LightsShouldBeIn = true;
        // The new coroutine reads SlidingInLights once when it starts, so the flag must be set
        // before StartCoroutine.
        SlidingInLights = true;
        StartCoroutine("SlideLights");
    }

    protected void SlideLightsOut()
    {
        StopCoroutine("SlideLights");
        // This sets LightsShouldBeIn, so the unpause check in
        // OnPausedStateChanged reads the value written here.
        if (!Paused) LightsShouldBeIn = false;
        SlidingInLights = false;
        StartCoroutine("SlideLights");
    }

    /// <summary>
    /// Direction handed to SlideLights: true slides down to the in position, false slides up to the
    /// out position.
    /// </summary>
    bool SlidingInLights = false;
    IEnumerator SlideLights()
    {
        // Copied at the start so a later change to the field can't reverse a slide that is already
        // running.
        bool slidingIn = SlidingInLights;

        // Sliding in moves down to y -3 and sliding out moves up to y 32, at 60 units per second.
        // The full 35-unit trip takes about 0.58 seconds.
        int slideValueMax = 32;
        int slideValueMin = -3;

        List<Vector3> pos = new List<Vector3>();

        // Only light 0's y is tested against the target. All three start at the same height and
        // always move by the same step, so they share y.
        pos.Add(scoreLightsList[0].clientTransform.position);
        pos.Add(scoreLightsList[1].clientTransform.position);
        pos.Add(scoreLightsList[2].clientTransform.position);
        float slideSpeed = 60.0f;
        while (true)
        {
            if (slidingIn)
            {
                // If this frame's step would reach or pass the target, all three snap to it
                // exactly and the coroutine ends. For example, at y 0 with deltaTime 0.1, 0 - 6 =
                // -6 <= -3, so y becomes -3.
                if (pos[0].y - slideSpeed * Time.deltaTime <= slideValueMin)
                {
                    //check for overshoot
                    pos[0] = new Vector3(pos[0].x, slideValueMin, pos[0].z);
                    pos[1] = new Vector3(pos[1].x, slideValueMin, pos[1].z);
                    pos[2] = new Vector3(pos[2].x, slideValueMin, pos[2].z);
                    scoreLightsList[0].clientTransform.position = pos[0];
                    scoreLightsList[0].transform();
                    scoreLightsList[1].clientTransform.position = pos[1];
                    scoreLightsList[1].transform();
                    scoreLightsList[2].clientTransform.position = pos[2];
                    scoreLightsList[2].transform();
                    break;
                }
                
                // Otherwise every light moves down by this frame's step; positions are read again
                // after the yield, so the next test sees the moved value.
                scoreLightsList[0].clientTransform.Translate(0, -slideSpeed * Time.deltaTime, 0);
                scoreLightsList[0].transform();
                scoreLightsList[1].clientTransform.Translate(0, -slideSpeed * Time.deltaTime, 0);
                scoreLightsList[1].transform();
                scoreLightsList[2].clientTransform.Translate(0, -slideSpeed * Time.deltaTime, 0);
                scoreLightsList[2].transform();
            }
            else
            {
                // Mirror of the slide-in case, tested against the upper target of 32.
                if (pos[0].y + slideSpeed * Time.deltaTime >= slideValueMax)
                {
                    //check for overshoot
                    pos[0] = new Vector3(pos[0].x, slideValueMax, pos[0].z);
                    pos[1] = new Vector3(pos[1].x, slideValueMax, pos[1].z);
                    pos[2] = new Vector3(pos[2].x, slideValueMax, pos[2].z);
                    scoreLightsList[0].clientTransform.position = pos[0];
                    scoreLightsList[0].transform();
                    scoreLightsList[1].clientTransform.position = pos[1];
                    scoreLightsList[1].transform();
                    scoreLightsList[2].clientTransform.position = pos[2];
                    scoreLightsList[2].transform();
                    break;
                }

                scoreLightsList[0].clientTransform.Translate(0, slideSpeed * Time.deltaTime, 0);
                scoreLightsList[0].transform();
                scoreLightsList[1].clientTransform.Translate(0, slideSpeed * Time.deltaTime, 0);
                scoreLightsList[1].transform();
                scoreLightsList[2].clientTransform.Translate(0, slideSpeed * Time.deltaTime, 0);
                scoreLightsList[2].transform();
            }
            // The loop ends only through one of the two breaks at a target height, or when
            // StopCoroutine cancels it.
            yield return new WaitForEndOfFrame();

            pos[0] = scoreLightsList[0].clientTransform.position;
            pos[1] = scoreLightsList[1].clientTransform.position;
            pos[2] = scoreLightsList[2].clientTransform.position;
        }
        
    }

}
