using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Accumulates a score from game speed while play runs and shows its floored value in this object's
/// Text. Start registers this component as the static instance and loads saved data.
/// </summary>
public class ScoreCounter : MonoBehaviour
{

    public GameObject speedModifierObject;
    public GameObject gameOverScoreDisplay;
    public float score;
    public bool bossActive = false;

    private SpeedModifier speedModifier;
    private Text text;
    private bool gameEnded = false;
    
    public static ScoreCounter instance {
        get {
            if (_instance == null) {
                throw new System.Exception("No ScoreCounter instance");
            }
            return _instance;
        }
    }

    private static ScoreCounter _instance = null;

    void Start()
    {
        // BADBADBAD GLOBAL STATE
        _instance = this;
        LocalStorage.LoadData();
        score = 0;
        speedModifier = speedModifierObject.GetComponent<SpeedModifier>();
        text = GetComponent<Text>();
    }

    public void ManuallyAdd(float amount)
    {
        score += amount;
    }

    void Update()
    {
        if (speedModifier == null || gameEnded || speedModifier.isTutorialPause)
        {
            return;
        }

        // A pause is treated as the end of the game, so Update never adds score after it, though
        // ManuallyAdd still can.
        if (speedModifier.paused)
        {
            gameEnded = true;
            return;
        }

        if (LocalStorage.data.playedTutorial && !bossActive) {
            // At speed 5, one second of play adds 15 points; nothing accrues before the tutorial
            // has been played or while a boss is active.
            score += Time.deltaTime * speedModifier.speed * 3;
            text.text = Mathf.Floor(score).ToString();
        }

    }
}
