// Runs a match: rivals on Matching, CountDown, Game; ends it when the player falls or one is left.
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Match and OnFall share the players list: Match fills it with the player first and then the
/// rivals, OnFall reads who still stands, and the end of Result destroys every rival object and
/// clears the list.
/// </summary>
public class GameRuleController : BelviNia.TJIOS.MonoSingleton<GameRuleController>
{
    public int PlayerNum = 4;

    [SerializeField]
    private BallHolderController player;

    List<BallHolderController> players = new List<BallHolderController>();

    void Start()
    {
        // StateManager creates its states in Awake and first shifts to Title in an Update, so
        // subscribing here in Start still catches every start of Matching.
        StateManager.Matching.OnStart.Subscribe(_ => StartCoroutine(Match()));
        StateManager.Result.OnEnd.Subscribe(_ =>
        {
            foreach (var rival in players)
            {
                if (rival != player)
                {
                    Destroy(rival.gameObject);
                }
            }
            players.Clear();
        });
    }

    IEnumerator Match()
    {
        ScoreManager.Instance.NewGame(PlayerNum);
        player.killCount = 0;
        player.lastBlowPlayer = null;
        player.IsStanding = true;
        // The rank comes from the stored exp: 45 exp at 20 per rank gives rank 2.
        player.Rank = ScoreManager.Instance.Exp / RankGauge.ExpPerRank;
        players.Clear();
        players.Add(player);

        // プレイヤーと同じ名前のライバルは出さない
        var names = new List<string>(UI.NameCreater.GetName(PlayerNum, 0));
        // Remove drops at most one entry, and the loop reads indexes 0 to PlayerNum - 2, so names
        // must still hold PlayerNum - 1 entries afterwards or names[i] throws.
        names.Remove(player.PlayerName);
        for (int i = 0; i < PlayerNum - 1; i++)
        {
            var name = names[i];
            var rival = new GameObject(name).AddComponent<BallHolderController>();
            rival.PlayerName = name;
            rival.IsStanding = true;
            // The integer Random.Range excludes its upper bound, so the offset is -1, 0 or 1: a
            // rank-2 player meets rivals of rank 1 to 3, and a rank-0 player meets rivals of rank
            // 0 or 1.
            rival.Rank = Mathf.Max(0, player.Rank + Random.Range(-1, 2));
            players.Add(rival);
        }

        // The timing runs on scene time: one second in Matching, then three seconds of CountDown
        // before Game.
        yield return new WaitForSeconds(1f);
        StateManager.Instance.ShiftTo(StateManager.CountDown);
        yield return new WaitForSeconds(3f);
        StateManager.Instance.ShiftTo(StateManager.Game);
    }

    /// <summary>
    /// Fall clears IsStanding before it calls this, so standing leaves out the fallen holder. A
    /// rival's fall places only that rival, unless it leaves one holder standing; the player's fall
    /// ends the match at once.
    /// </summary>
    public void OnFall(BallHolderController fallen)
    {
        ScoreManager.Instance.AddPlayer(fallen, fallen == player);

        var standing = players.FindAll(p => p.IsStanding);
        if (fallen != player && standing.Count > 1)
        {
            return;
        }

        // 残った者を下の順位から確定させる
        foreach (var p in standing)
        {
            // IsStanding is cleared first so that a later Fall from this holder returns early
            // instead of placing it twice.
            p.IsStanding = false;
            // With four holders, if the player falls first it takes order 4 and the three rivals
            // get 3, 2 and 1 in the order they were added; if the rivals fall first, the last one
            // standing gets 1.
            ScoreManager.Instance.AddPlayer(p, p == player);
        }
        StateManager.Instance.ShiftTo(StateManager.Result);
    }
}
