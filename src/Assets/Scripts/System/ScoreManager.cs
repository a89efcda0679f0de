// Places players as they fall (last place first) and keeps the player's exp across games.
using System;
using UnityEngine;

public class ScoreManager : BelviNia.TJIOS.MonoSingleton<ScoreManager>
{
    public int playerOrder;
    public int currentExp;
    public int KillPerOneGame;

    public event Action<BallHolderController> OnAddPlayerName;

    /// <summary>
    /// This is the order handed to the next holder placed: NewGame sets it to the holder count and
    /// each AddPlayer lowers it by one, so the first to fall is last.
    /// </summary>
    int nextOrder;

    public int Exp
    {
        get { return PlayerPrefs.GetInt("Exp", 0); }
        private set { PlayerPrefs.SetInt("Exp", value); PlayerPrefs.Save(); }
    }

    public static int CalcExp(int killCount, int order)
    {
        // Each kill gives two exp, plus a place bonus of 5 - order that is at least 1: 3 kills in
        // 2nd place give 6 + 3 = 9, and 4th place or worse gives a bonus of 1.
        return killCount * 2 + Mathf.Max(1, 5 - order);
    }

    public void NewGame(int playerNum)
    {
        playerOrder = 0;
        currentExp = 0;
        KillPerOneGame = 0;
        nextOrder = playerNum;
    }

    public void AddPlayer(BallHolderController player, bool isPlayer)
    {
        if (isPlayer)
        {
            playerOrder = nextOrder;
            KillPerOneGame = player.killCount;
            currentExp = CalcExp(player.killCount, nextOrder);
            Exp += currentExp;
        }
        nextOrder--;
        OnAddPlayerName?.Invoke(player);
    }

    public void AddExtExp(int rate)
    {
        // Multiplying by rate adds (rate - 1) times this game's exp to the stored total: 9 exp at
        // rate 3 stores 18 more, and currentExp becomes 27.
        Exp += currentExp * rate - currentExp;
        currentExp *= rate;
    }
}
