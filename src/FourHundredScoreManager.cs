/*
 * Scores the 400-metre event. A finish time is turned into points by a falling power curve and
 * graded against medal thresholds, and the storage keys are specific to this event. Times are read
 * from the base class's attempts dictionary for the given player.
 */
using System;
using UnityEngine;
using Common.InGame;
using FourHundredEvent;

    public class FourHundredScoreManager : ScoreManagerBase
    {
        protected override string GetValuesKey()
        {
            return Constants.FourHundredScoreValuesKey;
        }

        protected override string GetStringsKey()
        {
            return Constants.FourHundredScoreStringKey;
        }

        private void Awake()
        {
            // The game manager and player stats are assigned, and game-state changes subscribed,
            // before base.Awake runs.
            this.gameManager = CommonSingletonManager.GetGameManager();
            this.playerStats = FourHundredPlayerStatManager.Instance;
            this.gameManager.GameStateChanged += new GameStateChangedEventHandler(this.OnGameStateChanged);
            base.Awake();
        }

        protected override int GetTotalScoreValueSingle(CurrentPlayerEnum player)
        {
            // Points are 0.03768 × (480 − time)^1.85, truncated to an integer. A 50 s time gives
            // 430^1.85 ≈ 74,460, which is about 2805 points. Because of the Max, 480 s or more
            // scores 0.
            float attempt = this.AttemptsDictionarySingle[player];
            float multiFactor = 0.03768f;
            float zeroScoreTime = 480f;
            float powFactor = 1.85f;
            return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, zeroScoreTime - attempt), powFactor));
        }

        public override string GetAttemptString(CurrentPlayerEnum player)
        {
            throw new Exception("Should not be calling this");
        }

        public string GetBestThrowScore(CurrentPlayerEnum player)
        {
            // Returns an empty string while the best value is 0, otherwise the value with two
            // decimals.
            float highestHeightForHeat = this.GetHighestHeightForHeat(player);
            if (highestHeightForHeat == 0f)
            {
                return string.Empty;
            }
            return string.Format("Current Best: {0:0.00}m", highestHeightForHeat);
        }

        protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
        {
            return string.Format("{0:0.00}sec", this.AttemptsDictionarySingle[currentPlayerEnum]);
        }

        public override GameCenterSupport.AchievementEnum IsAchievementSingle(float attempt)
        {
            // Lower times earn better medals: under 15 s is Gold, under 16 Silver and under 17
            // Bronze. So 15.5 gives Silver and exactly 17 gives None.
            if (attempt < 15f)
            {
                return GameCenterSupport.AchievementEnum.Gold;
            }
            else if (attempt < 16f)
            {
                return GameCenterSupport.AchievementEnum.Silver;
            }
            else if (attempt < 17f)
            {
                return GameCenterSupport.AchievementEnum.Bronze;
            }
            return GameCenterSupport.AchievementEnum.None;
        }
    }
