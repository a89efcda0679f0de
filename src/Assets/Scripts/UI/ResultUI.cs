/*
 * Runs the end-of-round result screen. Start builds one Order row per player and subscribes to the
 * Result state. One frame after that state starts, the screen picks the kill-cam or ranking
 * layout, fills the header and texts, and starts the button and star animations; when the state
 * ends, all rows and buttons are reset. Rows are filled from the bottom up as ScoreManager reports
 * players. The reward button plays a rewarded ad that leads to the roulette, and the continue
 * button returns to the title.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

using HyperCasual;

public class ResultUI : MonoBehaviour
{
    [SerializeField]
    BallHolderController player;

    [SerializeField]
    GameObject UIforTop;

    [SerializeField]
    GameObject UIforUnder2;

    [SerializeField]
    Transform orderListBase;

    [SerializeField]
    Order orderItemPrefab;

    [SerializeField]
    Image OrderHeaderBase;

    [SerializeField]
    Text OrderHeaderText;

    [SerializeField]
    Text ExpText;

    [SerializeField]
    Text KillCount;

    [SerializeField]
    Text PlayerKillerName;

    [SerializeField]
    Sprite HeaderImageTop3;

    [SerializeField]
    Sprite HeaderImageUnder4;

    [SerializeField]
    StarAnimation ExpStarPrefab;

    [SerializeField]
    Button RewardRouletteButton;

    [SerializeField]
    Button ContinueButton;

    [SerializeField]
    Transform RouletteButotnIcon;

    [SerializeField]
    Color[] orderColor;




    private Order playersElement;

    List<Order> orders = new List<Order>();
    int confirmedTopOrder;

    bool watchReward = false;

    /// <summary>
    /// The kill-cam layout is used when the setting is on and the player did not finish first.
    /// </summary>
    bool isKillCamMode => SettingManager.Instance.EnableKillCameraResult && ScoreManager.Instance.playerOrder >= 2;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(false);

        // Counts down from the player count, and each reported player takes the next row upward,
        // so it must be reset before every round.
        confirmedTopOrder = GameRuleController.Instance.PlayerNum;

        RewardRouletteButton.gameObject.SetActive(false);
        ContinueButton.gameObject.SetActive(false);

        StateManager.Result.OnStart.DelayFrame(1).Subscribe(_ =>
         {
             bool isKillCam = isKillCamMode;
             UIforTop.SetActive(!isKillCam);
             UIforUnder2.SetActive(isKillCam);


             SetHeaderImage();

             gameObject.SetActive(true);
             StartCoroutine(ShowButtonAnimation());
             StartCoroutine(CollectingStarsAnimation());

             ExpText.text = string.Format("+{0}", ScoreManager.Instance.currentExp);
             KillCount.text = string.Format("击杀 : {0}", ScoreManager.Instance.KillPerOneGame);
             // Empty when no last hit was recorded, so the text is cleared rather than left over
             // from an earlier round.
             PlayerKillerName.text = player.lastBlowPlayer == null ? string.Empty : string.Format("被 {0} 击杀", player.lastBlowPlayer.PlayerName);
         });

        StateManager.Result.OnEnd.Subscribe(_ =>
       {
           watchReward = false;
           gameObject.SetActive(false);
           RewardRouletteButton.gameObject.SetActive(false);
           ContinueButton.gameObject.SetActive(false);
           confirmedTopOrder = GameRuleController.Instance.PlayerNum;
           foreach (var order in orders)
           {
               order.Reset();
           }
       });

        ScoreManager.Instance.OnAddPlayerName += (player) =>
        {
            SetComfirmedOrderData(player);
            if (player.PlayerName == this.player.PlayerName)
            {
                // SetComfirmedOrderData has just decremented confirmedTopOrder, so this index is
                // the row it filled for this player; the star animation later starts from this
                // row.
                playersElement = orders[confirmedTopOrder];
                playersElement.SetIsPlayer();
            }
        };

        //順位要素をプレイヤー数の分確保
        for (int i = 0; i < GameRuleController.Instance.PlayerNum; i++)
        {
            var order = Instantiate(orderItemPrefab, orderListBase);
            orders.Add(order);
            // Rows are ranked i + 1; indexes 3 and above all reuse orderColor[3], so the array
            // needs at least four entries.
            order.SetOrder(i + 1, orderColor[Mathf.Min(i, 3)]);
        }

        RewardRouletteButton.onClick.AddListener(() =>
        {
            watchReward = true;

            // The doubled value is shown at click time, before the ad reports whether the reward
            // was granted.
            ExpText.text = string.Format("+{0}经验", ScoreManager.Instance.currentExp * 2);

            TJGsa.Event(new TJGsa.Param() { id = "Free_Reward" });

            TJAds.ShowReward(new TJAds.Param
            {
                extraAd = false,
                cbi =
                {
                    { VELMENEX.DevKit.EventType.发放奖励, () => {
                        // When the reward is granted, the game moves to the roulette state and
                        // adds the extra experience; the other callback only shows a toast.
                        StateManager.Instance.ShiftTo(StateManager.RouletteUI);
                        ScoreManager.Instance.AddExtExp(2);
                    } },
                    { VELMENEX.DevKit.EventType.不发奖励, () => {
                        TJSDKBase.Instance.ShowToast("广告展示失败");
                    } }
                }
            });
        });

        // 結果リザルトに入ってるときはルーレットアイコンをぐるぐるさせたい
        StateManager.Result.OnUpdate.Subscribe(_ =>
        {
            // Turns 180 degrees per second, half a turn each second, while the Result state
            // updates.
            RouletteButotnIcon.Rotate(0, 0, 180 * Time.deltaTime);
        });


        // 確実に高速でリセットする
        foreach (var order in orders)
        {
            order.Reset();
        }
    }

    System.Collections.IEnumerator ShowButtonAnimation()
    {
        yield return new WaitForSeconds(1.7f);
        // For the listed channels, the reward button appears only when TJCfg.adOpen is set; every
        // other channel always shows it. The continue button follows at 2.3 s when the reward
        // button was shown, or at 1.7 s otherwise.
        switch (TJApp.channel)
        {
            case "zhongxing":
            case "huawei":
            case "nby":
            case "vivo":
            case "yyb":
            case "taptap":
            case "haoyou":
                if (TJCfg.adOpen)
                {
                    RewardRouletteButton.gameObject.SetActive(true);
                    RewardRouletteButton.transform.localScale = Vector3.zero;
                    RewardRouletteButton.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
                    yield return new WaitForSeconds(0.6f);
                }
                break;
            default:
                RewardRouletteButton.gameObject.SetActive(true);
                RewardRouletteButton.transform.localScale = Vector3.zero;
                RewardRouletteButton.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(0.6f);
                break;
        }
        ContinueButton.transform.localScale = Vector3.zero;
        ContinueButton.transform.DOScale(Vector3.one, 0.4f);
        ContinueButton.gameObject.SetActive(true);
        yield break;
    }

    // プレイヤーのUI要素をセット
    void SetComfirmedOrderData(BallHolderController player)
    {
        // The decrement happens before the lookup. With 4 players, the first report fills
        // orders[3] as rank 4 and the fourth fills orders[0] as rank 1; any later report drops the
        // index below 0 and is ignored here.
        confirmedTopOrder--;

        if (confirmedTopOrder < 0) return;

        Order item = orders[confirmedTopOrder];

        item.SetName(player.PlayerName);
        item.SetIcon(player.Rank); // 死ぬ前のランク
        item.SetExp(ScoreManager.CalcExp(player.killCount, confirmedTopOrder + 1));
    }

    // リザルトパネル上部の画像をセット
    void SetHeaderImage()
    {
        int order = ScoreManager.Instance.playerOrder;

        OrderHeaderText.text = NumToOrderText(order);
        // Order 1 gets color 0 and the top-three sprite; order 6 gets color 3 and the under-four
        // sprite.
        OrderHeaderBase.color = orderColor[Mathf.Clamp(order - 1, 0, 3)];
        OrderHeaderBase.sprite = order >= 4 ? HeaderImageUnder4 : HeaderImageTop3;
    }

    //タイトル画面に戻る
    void backToTitle()
    {
        StateManager.Instance.ShiftTo(StateManager.Back);
        TJAds.ShowNormal();
    }


    System.Collections.IEnumerator CollectingStarsAnimation()
    {
        yield return new WaitForSeconds(0.6f);
        StarAnimation star = Instantiate(ExpStarPrefab, transform);
        star.gameObject.SetActive(true);


        // スターの始点と終点を算出
        Vector3 startPos = isKillCamMode ? ExpText.transform.localPosition : playersElement.StarPos + orderListBase.localPosition;
        Vector3 goalPos = RankGauge.Instance.transform.localPosition;

        // スターの数を算出
        int starNum = Mathf.Clamp(ScoreManager.Instance.currentExp - 1, 0, 30);

        // The star flies to the rank gauge, starting from the experience text in kill-cam mode, or
        // otherwise from the player's own row offset by the list base's local position.
        star.PlayLocal(startPos, goalPos);

        // 一個飛んだら次ゲージを反映する
        star.OnComplete += () =>
        {
            // Only this first star updates the gauge; the extra stars from AddExternalStar are
            // only visual.
            RankGauge.Instance.OnUpdateView(ScoreManager.Instance.Exp);
        };

        // One star has already flown, so there are currentExp - 1 extras, capped at 30: exp 10
        // gives 9, exp 50 gives 30, exp 0 gives none, and they spawn one per frame.
        StartCoroutine(AddExternalStar(starNum, startPos, goalPos));
        yield break;
    }

    System.Collections.IEnumerator AddExternalStar(int count, Vector3 start, Vector3 goal)
    {

        while (count > 0)
        {
            --count;
            StarAnimation star = Instantiate(ExpStarPrefab, transform);
            star.gameObject.SetActive(true);
            star.PlayLocal(start, goal);
            yield return null;
        }
    }

    public static string NumToOrderText(int order)
    {
        switch (order)
        {
            case 1:
                return "第 1 名";
            case 2:
                return "第 2 名";
            case 3:
                return "第 3 名";
            default:
                return string.Format("第 {0} 名", order);
        }
    }

    public void OnClickContinueButton()
    {
        // Logs the restart event, then returns to the title, which also shows a normal ad.
        TJGsa.Event(new TJGsa.Param() { id = "Restart" });
        if (watchReward)
        {
            backToTitle();
            return;
        }
        else
        {
            backToTitle();
        }
    }
}
