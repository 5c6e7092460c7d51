using UnityEngine;

public class PlayerStatsSingleton {

    private static PlayerStatsSingleton instance;

    public PlayerStatsSingleton() {
    }

    /// <summary>
    /// Created on the first read and reused afterwards, so every caller of Instance shares one set
    /// of stats.
    /// </summary>
    public static PlayerStatsSingleton Instance {
        get {
            if (instance == null) {
                instance = new PlayerStatsSingleton();
            }
            return instance;
        }
    }

    /// <summary>
    /// Sets each of the six stats to 1.0f. Until this runs on the shared instance, every stat holds
    /// the float default of 0.
    /// </summary>
    public void SetPlayer(CharacterModel currentPlayer) {
        this.Speed = 1.0f;
        this.Power = 1.0f;
        this.Leap = 1.0f;
        this.Technique = 1.0f;
        this.EnduranceSingle = 1.0f;
        this.EndurancePentathlon = 1.0f;
    }

    #region getters/setters
    public float Speed {
        get;
        set;
    }
    public float Power {
        get;
        set;
    }
    public float Leap {
        get;
        set;
    }
    public float Technique {
        get;
        set;
    }
    public float EnduranceSingle {
        get;
        set;
    }
    public float EndurancePentathlon {
        get;
        set;
    }
    #endregion
}
