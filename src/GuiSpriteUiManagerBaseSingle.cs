/*
 * Single-attempt counterpart of the multi UI base: it only fetches the score manager in Awake for
 * subclasses and otherwise defers to GuiSpriteUiManagerBase.
 */
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;

public class GuiSpriteUiManagerBaseSingle : GuiSpriteUiManagerBase
{
    protected IScoreManager scoreManager;

    protected override void Awake ()
    {
        base.Awake();
        scoreManager = CommonSingletonManager.GetScoreManager();
    }

    protected override void Start()
    {
        base.Start();
    
    }

    protected override void OnPausedStateChanged(bool paused)
    {
        base.OnPausedStateChanged(paused);
    }

}
