/*
 * Holds battle scene state. In Awake, the GameController becomes the static instance, carrying the
 * game state, the ladder connection and the battle manager. PvpConnect.waitRoundData only sets a
 * flag while the opponent's round is awaited.
 */
using UnityEngine;

public enum EGameState
{
    Ready,
    Fighting,
    GameOver
}

/// <summary>
/// 战斗场景的控制
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public EGameState GameState = EGameState.Ready;
    //天梯对战的连接
    public PvpConnect pvpConnect;

    void Awake()
    {
        instance = this;
    }

    //战斗的管理：双方的单位
    public GameManager gameManager = new GameManager();
}

/// <summary>
/// 天梯对战的回合数据
/// </summary>
public class PvpConnect
{
    //等待对手的回合数据
    public bool waiting;

    public void waitRoundData()
    {
        waiting = true;
    }
}
