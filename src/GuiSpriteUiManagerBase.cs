/*
 * Builds and animates the sprite-based in-game HUD: a top status bar, a sliding pause button, a
 * personal-best panel and a pause menu of play, sound, music and tutorial buttons. Awake fetches
 * the shared game and sound managers and subscribes to pause and game-state changes. Start then
 * creates every sprite and raises GuiSpriteLoaded. Pausing slides the bar and pause button away
 * and reveals the menu, and unpausing reverses this, while game-state changes decide whether the
 * personal-best panel shows. Each slide runs as a coroutine started by name that reads a direction
 * flag, so every slide stops the running one, sets the flag, then restarts.
 */
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;
using System.Collections;

/// <summary>
/// It has no abstract members, so it can be used as is; subclasses can extend Awake, Start and
/// OnPausedStateChanged, which are virtual.
/// </summary>
public class GuiSpriteUiManagerBase : ManagerBase, IGuiSpriteUiManager
    {
        /// <summary>
        /// Both managers are fetched in Awake before the event handlers are subscribed, so the
        /// handlers can use them.
        /// </summary>
        protected IGameManager gameManager;
        protected ISoundManager soundManager;

        /// <summary>
        /// Created in Start; SlideTopBar later moves its transform y between 0 and
        /// SizeAndPositionTopStatusBar.
        /// </summary>
        protected GUISprite topStatusBar;

        protected UVRect topStatusBarUvRect;

        private GUISpriteButton pauseButton;
        private GUISpriteButton playButton;

        /// <summary>
        /// These toggles store the inverse of their option: selected means the sound, music or
        /// tutorials are off.
        /// </summary>
        private GUISpriteToggleButton soundEffectsButton;
        private GUISpriteToggleButton musicButton;
        private GUISpriteToggleButton tutorialButton;

        // btw, screensize is always 1024, x 768 y, for sprite clients
        int SizeAndPositionTopStatusBar = 62;

        /// <summary>
        /// Stays false until Start has created every sprite; OnPausedStateChanged does nothing
        /// before then, so an early pause cannot touch sprites that do not exist yet.
        /// </summary>
        private bool guiIsSetUp;
        /// <summary>
        /// Direction for SlideInOutPauseButton: true moves y down to 1, false moves it up to 42. It
        /// must be set before the coroutine starts, because the coroutine copies it once.
        /// </summary>
        private bool slidingInPause;

        protected GUISprite pbDisplay;

        /// <summary>
        /// Remembers whether the current event has a personal best to show, so unpausing can
        /// restore pbDisplay, which pausing always hides.
        /// </summary>
        protected bool pbDisplayShouldBeShown = false;

        /// <summary>
        /// Direction for SlideTopBar, copied when that coroutine starts, as slidingInPause is for
        /// the pause button.
        /// </summary>
        private bool SlidingInTopBar;

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [GuiSprites are set up].
        /// </summary>
        /// <value><c>true</c> if [GuiSprites are set up]; otherwise, <c>false</c>.</value>
        public bool GuiIsSetUp
        {
            get { return guiIsSetUp; }
            set { guiIsSetUp = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised once, at the end of Start, after every sprite exists and GuiIsSetUp is true.
        /// </summary>
        public event GuiSpriteLoadedEventHandler GuiSpriteLoaded;

        #endregion


        /// <summary>
        /// Only looks up managers and subscribes to events; the sprites are built later in Start,
        /// since they depend on the scene.
        /// </summary>
        protected virtual void Awake()
        {
            gameManager = CommonSingletonManager.GetGameManager();
            soundManager = CommonSingletonManager.GetCommonSoundManager();

            PausedStateChanged += OnPausedStateChanged;
            gameManager.GameStateChanged += gameManager_GameStateChanged;

        }

        /// <summary>
        /// Shows the personal-best panel only in Selection and Countdown, only when a nonzero best
        /// is saved for the current event, and never for Javelin; every other state hides it. The
        /// flag changes with the sprite so a later unpause restores the same choice.
        /// </summary>
        void gameManager_GameStateChanged(GameState gameState)
        {
            if(gameState == GameState.Selection ||
            gameState == GameState.Countdown)
            {
                // A saved best of 0 counts as no best, so the panel stays hidden for that event.
                if (SaveLoadManager.LoadPBForEvent(GameModeSingleton.Instance.CurrentEvent) != 0 &&
                    GameModeSingleton.Instance.CurrentEvent != EventEnum.Javelin)
                {
                    pbDisplay.hidden = false;
                    pbDisplayShouldBeShown = true;
                }

                else
                {
                    pbDisplay.hidden = true;
                    pbDisplayShouldBeShown = false;
                }
                   
                }

                else
                {
                    pbDisplay.hidden = true;
                    pbDisplayShouldBeShown = false;
                }
            }
        

        /// <summary>
        /// Runs after Awake, once the scene's GUISpriteUI instance exists; every UVRect below is
        /// built with that instance's texture size.
        /// </summary>
        protected virtual void Start()
        {
            // Now set up things that depend on scene
            Vector2 textureSize = ((GUISpriteManager)GUISpriteUI.instance).textureSize;

            // Debug output of the texture size and screen width.
            print("texture size is " + textureSize);
            print("Screen width is " + Screen.width);

            // Set up top status bar background
            topStatusBarUvRect =
                new UVRect(0, 446, 1024, SizeAndPositionTopStatusBar, textureSize);

            // Add status bar sprite
            topStatusBar = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(0,
                                                                  -SizeAndPositionTopStatusBar,
                                                                  1026,
                                                                  SizeAndPositionTopStatusBar), topStatusBarUvRect, 10);


            // Add pb stats
            pbDisplay = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(250,
                                                                  58,
                                                                  340,
                                                                  72), new UVRect(836, 549, 152, 66, textureSize), 2);

            // Rotate 180 degrees
            pbDisplay.clientTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            // Starts hidden; gameManager_GameStateChanged and OnPausedStateChanged decide when it
            // shows.
            pbDisplay.hidden = true;
            // Add touchable play button
            playButton =
                GUISpriteUI.instance.addSpriteButton(new Rect(456, 626, 116, 116), 2,
                                                     new UVRect(180, 299, 130, 130, textureSize));
            playButton.highlightedUVframe = new UVRect(31, 299, 130, 130, textureSize);

            // Touching play asks the game manager to unpause; the menu itself is hidden only in
            // OnPausedStateChanged.
            playButton.action = onPlayButtonTouched;
            // Part of the pause menu, so it stays hidden until a pause.
            playButton.hidden = true;

            // Add touchable pause button
            pauseButton =
                GUISpriteUI.instance.addSpriteButton(new Rect(0, -42, 54, 42), 2, new UVRect(432, 114, 54, 42, textureSize));
            pauseButton.highlightedUVframe = new UVRect(333, 114, 54, 42, textureSize);

            // Touching pause asks the game manager to pause; the slide-out and the menu follow
            // from OnPausedStateChanged.
            pauseButton.action = onPauseButtonTouched;

            // Add Sound Effects Toggle
            soundEffectsButton = new GUISpriteToggleButton(new Rect(30, 15, 130, 130), 2,
                                                        new UVRect(547, 567, 130, 130, textureSize),
                                                        new UVRect(377, 567, 130, 130, textureSize));
            soundEffectsButton.action = onsoundEffectsButtonChanged;
            GUISpriteUI.instance.addTouchableSprite(soundEffectsButton);
            // Inverted because selected means off: with sound enabled the toggle starts
            // unselected. The music and tutorial toggles follow the same rule.
            soundEffectsButton.selected = !GameOptionsSingleton.Instance.SoundEnabled;
            soundEffectsButton.hidden = true;

            // Add Music Toggle Button
            musicButton = new GUISpriteToggleButton(new Rect(172, 15, 130, 130), 2,
                                                        new UVRect(207, 567, 130, 130, textureSize),
                                                        new UVRect(37, 567, 130, 130, textureSize));
            musicButton.action = onmusicButtonChanged;
            GUISpriteUI.instance.addTouchableSprite(musicButton);
            musicButton.selected = !GameOptionsSingleton.Instance.MusicEnabled;
            musicButton.hidden = true;

            // Add Tutorial Toggle
            tutorialButton = new GUISpriteToggleButton(new Rect(314, 15, 130, 130), 2,
                                                        new UVRect(331, 299, 130, 130, textureSize),
                                                        new UVRect(481, 299, 130, 130, textureSize));
            tutorialButton.action = ontutorialButtonChanged;
            GUISpriteUI.instance.addTouchableSprite(tutorialButton);
            tutorialButton.selected = !GameOptionsSingleton.Instance.TutorialsOn;
            tutorialButton.hidden = true;

            // All is well
            GuiIsSetUp = true;

            // Comes after GuiIsSetUp is set, so listeners see a fully built HUD.
            OnGuiSpriteloaded();
        }

        public void ToggleEnduranceBars(bool show)
        {
        }

        /// <summary>
        /// Writes the inverse of the new toggle state back to the option, matching the inversion in
        /// Start; the music and tutorial handlers do the same.
        /// </summary>
        public void onsoundEffectsButtonChanged(GUISpriteToggleButton sender, bool selected)
        {
            GameOptionsSingleton.Instance.SoundEnabled = !selected;
            soundManager.PlayClickSound();
        }

        public void onmusicButtonChanged(GUISpriteToggleButton sender, bool selected)
        {
            GameOptionsSingleton.Instance.MusicEnabled = !selected;
            soundManager.PlayClickSound();
        }

        public void ontutorialButtonChanged(GUISpriteToggleButton sender, bool selected)
        {
            GameOptionsSingleton.Instance.TutorialsOn = !selected;
            soundManager.PlayClickSound();
        }

        /// <summary>
        /// Unpauses only through the game manager; this method changes no sprites itself.
        /// </summary>
        public void onPlayButtonTouched(GUISpriteButton sender)
        {
            gameManager.ChangePauseStatus(false);

            soundManager.PlayClickSound();
        }

        public void onPauseButtonTouched(GUISpriteButton sender)
        {
            gameManager.ChangePauseStatus(true);
            soundManager.PlayClickSound();
        }

        /// <summary>
        /// Ignored until Start finishes. On pause it slides the bar and pause button out, shows the
        /// four menu buttons and hides the best panel. On unpause it hides the menu and restores
        /// the panel from pbDisplayShouldBeShown. Only in InGame, Countdown, Selection or PostGame
        /// does it return the bar to its remembered position and slide the pause button back in; in
        /// any other state neither moves.
        /// </summary>
        protected virtual void OnPausedStateChanged(bool paused)
        {
            if (GuiIsSetUp)
            {
                if (paused)
                {
                    // Slide top bar out
                    SlideTopBarOut();

                    SlidePauseOut();

                    // Show pause menu
                    soundEffectsButton.hidden = false;
                    musicButton.hidden = false;
                    tutorialButton.hidden = false;
                    playButton.hidden = false;

                   
                    pbDisplay.hidden = true;
                }
                else
                {
                    // Hide pause menu
                    soundEffectsButton.hidden = true;
                    musicButton.hidden = true;
                    tutorialButton.hidden = true;
                    playButton.hidden = true;

                    pbDisplay.hidden = !pbDisplayShouldBeShown;
                    // Slide top bar in
                    if (gameManager.CurrentGameState == GameState.InGame ||
                        gameManager.CurrentGameState == GameState.Countdown ||
                        gameManager.CurrentGameState == GameState.Selection ||
                        gameManager.CurrentGameState == GameState.PostGame)
                    {
                        // BarShouldBeIn holds the last choice made while not paused, because the
                        // slide methods write it only when Paused is false.
                        if (BarShouldBeIn)
                        {
                            SlideTopBarIn();
                        }
                        else
                        {
                            SlideTopBarOut();
                        }

                        SlidePauseIn();
                    } // End Check for InGame or PostGame 
                } // End Check for Paused
            } // End Check to see if GuiIsSetUp
        } // End OnPausedStateChanged

        /// <summary>
        /// Invoking an event with no subscribers would throw, hence the null check.
        /// </summary>
        protected void OnGuiSpriteloaded()
        {
            if (GuiSpriteLoaded != null)
            {
                GuiSpriteLoaded();
            }
        }

        /// <summary>
        /// Slides the pause button in.
        /// </summary>
        protected void SlidePauseIn()
        {
            // Stopping first lets a new slide replace a running one, so two runs never move the
            // same sprite. The flag is set between stop and start because the coroutine copies it
            // on its first step.
            StopCoroutine("SlideInOutPauseButton");
            slidingInPause = true;
            StartCoroutine("SlideInOutPauseButton");
        }

        /// <summary>
        /// Slides the pause button out.
        /// </summary>
        protected void SlidePauseOut()
        {
            // Same order as SlidePauseIn, with the direction reversed.
            StopCoroutine("SlideInOutPauseButton");
            slidingInPause = false;
            StartCoroutine("SlideInOutPauseButton");
        }

        /// <summary>
        /// Slides the pause button in and out.
        /// </summary>
        private IEnumerator SlideInOutPauseButton()
        {
            // Copied once, so a later change to slidingInPause affects only a restarted run.
            bool slidingIn = slidingInPause;
            GUISprite spriteToSlideInOut = pauseButton;
            int slideValueMax = 42;
            int slideValueMin = 1;
            Vector3 pos = spriteToSlideInOut.clientTransform.position;
            // Units per second. At 60 frames per second each step moves 1 unit, so a full slide
            // from 42 to 1 takes about 41 frames, roughly 0.68 seconds.
            float slideSpeed = 60;

            // Loops until the sprite reaches its limit, then breaks and the coroutine ends.
            while (true)
            {
                if (slidingIn)
                {
                    // Do the slide
                    if (pos.y - slideSpeed * Time.deltaTime <= slideValueMin)
                    {
                        // The next step would pass the limit, so the position is set to exactly
                        // the limit before finishing.
                        pos.y = slideValueMin;
                        spriteToSlideInOut.clientTransform.position = pos;
                        spriteToSlideInOut.transform();
                        break;
                    }
                    // Translate moves relative to the current position; every branch here calls
                    // transform() after changing the client transform.
                    spriteToSlideInOut.clientTransform.Translate(0, -slideSpeed * Time.deltaTime, 0);
                    spriteToSlideInOut.transform();

                   
                }

                else
                {
                    // Do the slide
                    if (pos.y + slideSpeed * Time.deltaTime >= slideValueMax)
                    {
                        // Same clamp as the sliding-in branch, at the upper limit.
                        pos.y = slideValueMax;
                        spriteToSlideInOut.clientTransform.position = pos;
                        spriteToSlideInOut.transform();
                        break;
                    }
                    else
                    {
                        spriteToSlideInOut.clientTransform.Translate(0, slideSpeed * Time.deltaTime, 0);
                        spriteToSlideInOut.transform();



                    }

                }


                // One step per frame; the position is read again afterwards because Translate
                // changed it.
                yield return new WaitForEndOfFrame();

                pos = spriteToSlideInOut.clientTransform.position;
            }
        }

        #region Top Bar Animation

        /// <summary>
        /// Remembered bar position: SlideTopBarIn and SlideTopBarOut write it only while not
        /// paused, and OnPausedStateChanged reads it on unpause.
        /// </summary>
        public bool BarShouldBeIn{get; set;}

        /// <summary>
        /// Slides the top bar in.
        /// </summary>
        protected void SlideTopBarIn()
        {
            // Stops any running bar slide before changing its direction, for the same reason as
            // SlidePauseIn.
            StopCoroutine("SlideTopBar");
            // If we aren't pausing, set bar to always show
            if(!Paused)
            {
                BarShouldBeIn = true;
            }
            SlidingInTopBar = true;
            StartCoroutine("SlideTopBar");
        }

        /// <summary>
        /// Slides the top bar out.
        /// </summary>
        protected void SlideTopBarOut()
        {
            // Mirror of SlideTopBarIn; a call while paused moves the bar out but leaves
            // BarShouldBeIn unchanged.
            StopCoroutine("SlideTopBar");
            // If we aren't pausing, set bar to always hide
            if (!Paused)
            {
                BarShouldBeIn = false;
            }
                
            SlidingInTopBar = false;
            StartCoroutine("SlideTopBar");
        }

        /// <summary>
        /// Slides the top bar in and out.
        /// </summary>
        /// <returns></returns>
        private IEnumerator SlideTopBar()
        {
            // Same pattern as SlideInOutPauseButton, but between y 0 and y 62. At 60 units per
            // second a full slide takes 62 / 60, about 1.03 seconds.
            bool slidingIn = SlidingInTopBar;
            GUISprite spriteToSlideInOut = topStatusBar;
            int slideValueMax = SizeAndPositionTopStatusBar;
            int slideValueMin = 0;
            Vector3 pos = spriteToSlideInOut.clientTransform.position;

            // Debug output of the bar's starting position.
            print("SLIDER POS is " + pos);
            float slideSpeed = 60;

            while (true)
            {
                if (slidingIn)
                {
                    // Do the slide
                    if (pos.y - slideSpeed * Time.deltaTime <= slideValueMin)
                    {
                        pos.y = slideValueMin;
                        spriteToSlideInOut.clientTransform.position = pos;
                        spriteToSlideInOut.transform();
                        break;
                    }
                    else
                    {
                        spriteToSlideInOut.clientTransform.Translate(0, -slideSpeed * Time.deltaTime, 0);
                        spriteToSlideInOut.transform();
                    }
                }
                else
                {
                    // Do the slide
                    if (pos.y + slideSpeed * Time.deltaTime >= slideValueMax)
                    {
                        // Reaching the upper limit leaves the bar fully out, and the coroutine
                        // ends.
                        pos.y = slideValueMax;
                        spriteToSlideInOut.clientTransform.position = pos;
                        spriteToSlideInOut.transform();
                        break;
                    }
                    else
                    {
                        spriteToSlideInOut.clientTransform.Translate(0, slideSpeed * Time.deltaTime, 0);
                        spriteToSlideInOut.transform();



                    }

                }


                // One step per frame, then the position is read again, as in
                // SlideInOutPauseButton.
                yield return new WaitForEndOfFrame();

                pos = spriteToSlideInOut.clientTransform.position;
            }
        }

        #endregion
    }
