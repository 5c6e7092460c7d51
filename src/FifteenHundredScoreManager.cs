/*
 * Scores a timed race for ScoreManagerBase. It supplies the storage keys, turns an attempt time
 * into points on a falling power curve, formats times, and maps a time to an award tier. Awake
 * subscribes to game state changes before calling base.Awake.
 */
using UnityEngine;

using Common.InGameInterfaces;
using Common.InGame;

public class FifteenHundredScoreManager : ScoreManagerBase
{
  protected override string GetValuesKey()
  {
    return Constants.FifteenHundredScoreValuesKey;
  }

  protected override string GetStringsKey()
  {
    return Constants.FifteenHundredScoreStringKey;
  }
  
  private void Awake()
  {
    gameManager = CommonSingletonManager.GetGameManager();
    playerStats = FifteenHundredPlayerStatManager.Instance;

    gameManager.GameStateChanged += OnGameStateChanged;

    base.Awake();
  }

  protected override int GetTotalScoreValueSingle(CurrentPlayerEnum player)
  {
    var attempt = AttemptsDictionarySingle[player];

    float multiFactor = 0.03768f;
    float zeroScoreTime = 480f;
    float powFactor = 1.85f;

    // Points fall as the time rises, and Max clamps times of 480 or more to 0 points. For example,
    // 240 s gives 0.03768 times 240 to the power 1.85, which is about 953 after truncation to int.
    return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, zeroScoreTime - attempt), powFactor));
  }

  public override string GetAttemptString(CurrentPlayerEnum player)
  {
    // Always throws; for this race the formatting goes through GetHighScoreString instead.
    throw new System.Exception("Should not be calling this");
  }

  public string GetBestThrowScore(CurrentPlayerEnum player)
  {
    var bestAttempt = GetHighestHeightForHeat(player);
    
    // No best height yet (0) gives an empty string rather than "0.00m".
    if(bestAttempt == 0f)
    {
      return string.Empty;
    }
    else
    {
      return string.Format("Current Best: {0:0.00}m", bestAttempt);
    }
  }
  
  protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
  {
    return string.Format("{0:0.00}sec", AttemptsDictionarySingle[currentPlayerEnum]);
  }
  
  public override GameCenterSupport.AchievementEnum IsAchievementSingle(float attempt)
  {
    // Lower times earn better tiers: 27.9 is Gold, 29.5 is Silver, 31 is Bronze, and 32 or more
    // earns nothing.
    if(attempt < 28f)
    {
       return GameCenterSupport.AchievementEnum.Gold;
    }
    else if(attempt < 30f)
    {
       return GameCenterSupport.AchievementEnum.Silver;
    }
    else if(attempt < 32f)
    {
       return GameCenterSupport.AchievementEnum.Bronze;
    }
    return GameCenterSupport.AchievementEnum.None;
  }
}
