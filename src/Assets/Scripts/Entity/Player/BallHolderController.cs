// A ball holder on the stage (the player or a rival): name, lives, kills, rank, and falling off.
using System;
using UnityEngine;

public class BallHolderController : MonoBehaviour
{
    public string PlayerName;
    public int LifeCount;
    public int killCount;
    public int Rank;
    public BallHolderController lastBlowPlayer;
    public bool IsStanding;

    public event Action OnStateFresh;

    public void StateFresh()
    {
        OnStateFresh?.Invoke();
    }

    // ステージから落ちた（物理判定が呼ぶ）
    public void Fall()
    {
        if (!IsStanding || StateManager.Instance.Current != StateManager.Game)
        {
            return;
        }
        IsStanding = false;
        if (lastBlowPlayer != null)
        {
            lastBlowPlayer.killCount++;
        }
        GameRuleController.Instance.OnFall(this);
    }
}
