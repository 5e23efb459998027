/*
 * Shows text on the attached Text component until a deadline, then blanks it every frame after
 * that; callers reach it through a static accessor.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class ScoreIndicator : MonoBehaviour
{
    public static ScoreIndicator instance
    {
        get
        {
            // Reading this before any instance's Start has run throws.
            if (_instance == null)
                throw new System.Exception("No ScoreIndicator instance");

            return _instance;
        }
    }
    private static ScoreIndicator _instance = null;

    private float score;
    private Text text;
    /// <summary>
    /// Zero until FlashText runs, so the text is cleared from the first frame.
    /// </summary>
    private float endTime;

    private void Start()
    {
        _instance = this;
        text = GetComponent<Text>();
    }

    public void FlashText(string value, float duration)
    {
        endTime = Time.time + duration;
        SetText(value);
    }
    void SetText(string value)
    {
        text.text = value;
    }

    void Update()
    {
        if (Time.time > endTime)
            text.text = string.Empty;
    }
}
