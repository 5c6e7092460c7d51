using UnityEngine;
using System.Collections;
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;

/// <summary>
/// This class captures player input and passes it to the HeightMovementInput class
/// </summary>
public class PolevaultHeightSelectionInput : ManagerBase
    , IPolevaultHeightSelectionInput
{
    /// <summary>
    /// One step of bar height for every three pixels of vertical drag.
    /// </summary>
    private const float OneOverThree = 1f / 3f;

    private IGameManager gameManager;
    private PolevaultHeightSelectionMananger heightSelectionManager;

    private bool touchInProgress = false;
    private int fingerNumber;

    /// <summary>
    /// The touch area in screen pixels, starting at (200, 60) with a size of 624 by 480. Touches
    /// that begin outside it are ignored.
    /// </summary>
    private Rect heightChangeRect = new Rect(200f, 60f, 624f, 480f);

    private bool isPollingForKeys = false;

    private void Awake()
    {
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
            gameManager.GameStateChanged += this.OnGameStateChanged;

        heightSelectionManager = PolevaultEvent.SingletonManager.GetPolevaultHeightSelectionMananger();
    }

    protected void OnGameStateChanged(GameState gameState)
    {
            if (gameState != GameState.Selection)
            {
                StopCoroutine("ProcessHeightMovementTouches");
            }
            else
            {
                touchInProgress = false;
            }
    }

	protected override void MyUpdate ()
    {
        // In Wi-Fi multiplayer only the server takes height input.
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            ProcessIPHONETouches();
        }
    }

    /// <summary>
    /// Starts tracking a touch that begins inside the height change area
    /// </summary>
    private void ProcessIPHONETouches()
    {
        //if no touch is currently in progress
        if (!touchInProgress)
        {
            //if there are touches to process
            int touchCount = Input.touchCount;
            if (touchCount > 0)
            {

                //process each touch
                foreach (Touch touch in Input.touches)
                {
                    // Only a newly begun touch inside the area starts tracking. The first one
                    // found wins, and no other touch is looked at until it ends.
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (heightChangeRect.Contains(touch.position))
                        {
                            touchInProgress =  true;
                            this.fingerNumber = touch.fingerId;
                            StartCoroutine("ProcessHeightMovementTouches");
                            break;
                        }
                    }
                }
            }
        }
    }

    private IEnumerator ProcessHeightMovementTouches()
    {
        // Input.GetTouch takes an index into the current touch list, while fingerNumber holds a
        // fingerId, so the touch is looked up by its fingerId.
        Touch touch;
        bool found = TryGetTrackedTouch(out touch);
        while(found && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
        {
            //create new input event for the indicated amount
            float yChange = touch.deltaPosition.y;
            // A dead zone of 2.5 pixels filters out jitter. Past it, the step count is yChange/3 +
            // 1; for example, a 10 pixel drag gives 3 + 1 = 4 steps.
            if (yChange > 2.5f)
            {
                int incrementAmount = (int)(yChange * OneOverThree);
                heightSelectionManager.NewHeightInput(true, incrementAmount + 1);
            }
            else if (yChange < -2.5f)
            {
                int incrementAmount = (int)(-yChange * OneOverThree);
                heightSelectionManager.NewHeightInput(false, incrementAmount + 1);
            }
            
            yield return new WaitForFixedUpdate();
            found = TryGetTrackedTouch(out touch);
        }
        // Clearing this lets ProcessIPHONETouches pick up a new touch.
        touchInProgress = false;
    }

    private bool TryGetTrackedTouch(out Touch found)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.fingerId == fingerNumber)
            {
                found = t;
                return true;
            }
        }
        found = default(Touch);
        return false;
    }

    /// <summary>
    /// Starts a coroutine to poll for keys, but only if one isnt already working
    /// </summary>
    private void ProcessKeyboard()
    {
        // The flag keeps to one poll coroutine at a time, so a held key sends one input every 0.1
        // seconds.
        if (!isPollingForKeys)
        {
            //if any button has been presssed
            if (Input.anyKeyDown)
            {
                StartCoroutine(PollForKeys());
            }
        }
    }

    /// <summary>
    /// This coroutine polls the keyboard to maintaina  constant height increase whilst a key is being held down
    /// </summary>
    /// <returns></returns>
    private IEnumerator PollForKeys()
    {
        isPollingForKeys = true;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            heightSelectionManager.NewHeightInput(true, 5);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            heightSelectionManager.NewHeightInput(false, 5);
        }
        else if (Input.GetKey(KeyCode.Return))
        {
            heightSelectionManager.NewOKPress();
        }

        yield return new WaitForSeconds(0.1f);
        isPollingForKeys = false;
    }

}
