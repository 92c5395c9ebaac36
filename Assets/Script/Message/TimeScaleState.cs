/*
 * Lazily created singleton that sets Unity's global Time.timeScale; a scale of 2 doubles game
 * speed, and 0 stops scaled time.
 */
using UnityEngine;

/// <summary>
/// 游戏速度
/// </summary>
public class TimeScaleState
{
    static TimeScaleState instance;

    public static TimeScaleState GetInstance()
    {
        if (instance == null)
        {
            instance = new TimeScaleState();
        }
        return instance;
    }

    public void changeState(float scale)
    {
        Time.timeScale = scale;
    }
}
