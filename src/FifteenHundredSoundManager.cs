/*
 * Plays the runner's grunts and the crowd's reaction when the runner's state changes. Awake adds
 * two AudioSources to this object, one for the runner and one for the crowd, and registers both in
 * the base class's audioSourceList. It also subscribes to game state and player state events. The
 * grunt clip is chosen by IsCharacterMale.
 */
using UnityEngine;

using Common.InGameInterfaces;
using Common.InGame;

using FifteenHundredEvent;


public class FifteenHundredSoundManager : SoundManagerBase, IFifteenHundredSoundManager
{
  private IGameManager gameManager;
  private IFifteenHundredPlayerManager playerManager;
  
  private AudioSource playerSoundsAudioSource;
  private AudioSource crowdAudioSource;
  
  /// <summary>
  /// Public clips are assigned outside code, for example in the Unity inspector.
  /// </summary>
  public AudioClip footstep1;
  public AudioClip footstep2;
  public AudioClip cheerAudioClip;
  public AudioClip ooohAudioClip;
  public AudioClip jeerAudioClip;
  public AudioClip maleStartRunGrunt;
  public AudioClip maleSuccessGrunt;
  public AudioClip femaleStartRunGrunt;
  public AudioClip femaleSuccessGrunt;

  private void Awake()
  {
    gameManager = CommonSingletonManager.GetGameManager();
    playerManager = SingletonManager.GetPlayerManager();
    
    // playOnAwake is off so that both sources stay silent until a clip is played on them.
    playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
    playerSoundsAudioSource.playOnAwake = false;
    crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
    crowdAudioSource.playOnAwake = false;
    
    // The base Awake runs after the sources exist but before they are added to audioSourceList.
    base.Awake();
    
    gameManager.GameStateChanged += OnGameStateChanged;
    playerManager.PlayerStateChanged += OnPlayerStateChanged;

    audioSourceList.Add(playerSoundsAudioSource);
    audioSourceList.Add(crowdAudioSource);
  }

  public void UpdateCurvesounds(
    float timePoint, 
    PlayerStateEnum playerState
  )
  {
  }

  /// <summary>
  /// Only Win and StartingToRun make sounds; every other state is silent here.
  /// </summary>
  public void OnPlayerStateChanged(PlayerStateEnum playerState)
  {
    if(playerState == PlayerStateEnum.Win)
    {
      if(GameModeSingleton.Instance.IsCharacterMale())
      {
        playerSoundsAudioSource.PlayOneShot(maleSuccessGrunt);
      }
      else
      {
        playerSoundsAudioSource.PlayOneShot(femaleSuccessGrunt);
      }

      // The cheer plays on the crowd source through the base fade coroutine with 2f, separate from
      // the grunt on the runner source.
      StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
    }
    else if(playerState == PlayerStateEnum.StartingToRun)
    {
      if(GameModeSingleton.Instance.IsCharacterMale())
      {
        playerSoundsAudioSource.PlayOneShot(maleStartRunGrunt);
      }
      else
      {
        playerSoundsAudioSource.PlayOneShot(femaleStartRunGrunt);
      }      
    }
  }
}
