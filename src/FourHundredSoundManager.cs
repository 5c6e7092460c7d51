/*
 * Plays the runner's voice and the crowd for the 400-metre event on two audio sources that it adds
 * to its own game object. It reacts to the player manager's state changes. When running begins it
 * plays a start grunt, and on a win a success grunt plus a crowd cheer. The grunt clip is picked
 * by IsCharacterMale.
 */
using Common.InGame;
using Common.InGameInterfaces;
using FourHundredEvent;
using UnityEngine;


    public class FourHundredSoundManager : SoundManagerBase, IFourHundredSoundManager
    {
        private IGameManager gameManager;
        private IFourHundredPlayerManager playerManager;
        private AudioSource playerSoundsAudioSource;
        private AudioSource crowdAudioSource;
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
            this.gameManager = CommonSingletonManager.GetGameManager();
            this.playerManager = SingletonManager.GetPlayerManager();
            // Separate player and crowd sources let a grunt and the cheer sound together. Neither
            // plays by itself when the scene loads.
            this.playerSoundsAudioSource = (base.gameObject.AddComponent(typeof(AudioSource)) as AudioSource);
            this.playerSoundsAudioSource.playOnAwake = false;
            this.crowdAudioSource = (base.gameObject.AddComponent(typeof(AudioSource)) as AudioSource);
            this.crowdAudioSource.playOnAwake = false;
            base.Awake();
            this.gameManager.GameStateChanged += new GameStateChangedEventHandler(this.OnGameStateChanged);
            // Subscribes to the player manager's state event, so the player manager must already
            // be available from SingletonManager when this object wakes.
            this.playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(this.OnPlayerStateChanged);
            // Both sources go into the base class's audioSourceList after base.Awake has run.
            this.audioSourceList.Add(this.playerSoundsAudioSource);
            this.audioSourceList.Add(this.crowdAudioSource);
        }

        public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState)
        {
        }

        public void OnPlayerStateChanged(PlayerStateEnum playerState)
        {
            if (playerState == PlayerStateEnum.Win)
            {
                if (GameModeSingleton.Instance.IsCharacterMale())
                {
                    this.playerSoundsAudioSource.PlayOneShot(this.maleSuccessGrunt);
                }
                else
                {
                    this.playerSoundsAudioSource.PlayOneShot(this.femaleSuccessGrunt);
                }
                // The grunt plays at once as a one-shot on the player source. The cheer goes
                // through the base class's fade coroutine on the crowd source, with the argument
                // 2f.
                base.StartCoroutine(base.FadeInFadeOutSound(this.crowdAudioSource, this.cheerAudioClip, 2f));
            }
            else if (playerState == PlayerStateEnum.StartingToRun)
            {
                if (GameModeSingleton.Instance.IsCharacterMale())
                {
                    this.playerSoundsAudioSource.PlayOneShot(this.maleStartRunGrunt);
                }
                else
                {
                    this.playerSoundsAudioSource.PlayOneShot(this.femaleStartRunGrunt);
                }
            }
        }
    }
