/*
 * Controls the title screen. Start loads the title sprite, sets the sound icons, loads or
 * generates the player name and life count from the "DefaultKVS" store, and subscribes to state
 * changes. Each title state start clears the name field and bounces in the life viewer when lives
 * remain. On two channels it also queries and consumes past purchases, crediting lives for them. A
 * second later it may show a banner, throttled to once per 60 seconds. Lives go through
 * AddLifeTime, which animates, refreshes and persists the count. Rewarded ads gate lives and name
 * changes while ads are enabled.
 */
using DG.Tweening;
using HyperCasual;
using HyperCasual.Storages;
using System;
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class TitleUI : BelviNia.TJIOS.MonoSingleton<TitleUI>
{
    public GameObject soundOn;
    public GameObject soundOff;
    [SerializeField]
    private BallHolderController Player;
    [SerializeField]
    private InputField PlayerNameField;
    [SerializeField]
    private Image Blind;
    [SerializeField]
    private GameObject TitleScene;
    [SerializeField]
    private Image TitleImage;
    [SerializeField]
    private GameObject hasNewSkinIcon;
    [SerializeField]
    private Button OpenSettingButton;
    [SerializeField]
    private Button PreviousRewardButton;
    [SerializeField]
    private GameObject ExtendLifeViewer;
    public Text lifeCountText;
    public GameObject buyJSQBtn;

    public GameObject addLifePanelAtStart;

    /// <summary>
    /// Backing store for "PlayerName" and "LifeCount", which persist across sessions.
    /// </summary>
    private KeyValueStore dataStore;

    
    //截止时长倒计时
    long timeTick;
    void Start()
    {
        if (TJApp.channel == "oppo")
        {
            TitleImage.sprite = Resources.Load<Sprite>("Title/" + "雪球大作战");
        }
        else if (TJApp.channel == "huawei")
        {
            TitleImage.sprite = Resources.Load<Sprite>("Title/" + "机器人地洞冒险");
        }
        else
        {
            TitleImage.sprite = Resources.Load<Sprite>("Title/" + "机器人地洞冒险");
        }
        // Loads "Title/<product name>" from Resources. As the last assignment, it decides the
        // sprite shown.
        TitleImage.sprite = Resources.Load<Sprite>("Title/" + VELMENEX.APP.Api.productName);

        // The icons show "on" only when volume is exactly 1; any other value counts as off.
        if(SoundManger.Instance.volume == 1)
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }else
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }

        //隐藏兼容
        Blind.gameObject.SetActive(true);
        TitleScene.SetActive(true);

        dataStore = KeyValueStore.Get("DefaultKVS");
        Player.PlayerName = dataStore.Get<string>("PlayerName");

        // With no saved name, one is made from a prefix and a number. Random.Range with ints
        // excludes the maximum, so the number runs from 9999 to 99999. The name is saved so it
        // persists.
        if (string.IsNullOrEmpty(Player.PlayerName))
        {
            Player.PlayerName = string.Format("玩家 {0}", UnityEngine.Random.Range(9999, 100000));
            dataStore.Set("PlayerName", Player.PlayerName);
        }

        Player.LifeCount = dataStore.Get<int>("LifeCount");
        lifeCountText.text = "x" + Player.LifeCount;
        // Keeps the life text in sync whenever the player raises OnStateFresh.
        Player.OnStateFresh += () => {
            lifeCountText.text = "x" + Player.LifeCount;
        };

        StateManager.Title.OnStart.Subscribe(_ =>
        {
            TitleScene.SetActive(true);
            Blind.gameObject.SetActive(false);
            gameObject.SetActive(true);

            // The field is cleared so its placeholder displays the current name.
            PlayerNameField.text = string.Empty;
            PlayerNameField.placeholder.GetComponent<Text>().text = Player.PlayerName;

            hasNewSkinIcon.SetActive(SkinUI.Instance.HasUnusedSkin);

            // Read before StateFresh so the viewer decision uses the count as it stands now.
            var hasLife = Player.LifeCount > 0;
            Player.StateFresh();

            if (TJApp.channel == "huawei" || TJApp.channel == "samsung")
            {
                buyJSQBtn.SetActive(true);
                var buyParam = new TJIap.Param();
                // Every returned purchase is consumed, and either checked product name credits 5
                // lives, which are saved through AddLifeTime.
                buyParam.cbi.Add<System.Collections.Generic.List<VELMENEX.IAP.Param>>(VELMENEX.DevKit.EventType.结束,
                    list => {
                        foreach (VELMENEX.IAP.Param param in list)
                        {
                            VELMENEX.IAP.Api.Consume(param);
                            //回调
                            if (param.product.name == "测试")
                            {
                                TJGsa.Event(new TJGsa.Param() { id = "BuyJSQ" });
                                AddLifeTime(5);
                            }
                            if (param.product.name == "购买救生圈")
                            {
                                TJGsa.Event(new TJGsa.Param() { id = "BuyJSQ" });
                                AddLifeTime(5);
                            }
                        }
                    });
                VELMENEX.IAP.Api.QueryAll(buyParam);

            }
            else
            {
                buyJSQBtn.SetActive(false);
            }

            ExtendLifeViewer.SetActive(hasLife);
            if (hasLife)
            {
                // The viewer starts 1 unit above its position and tweens back down over 1.2 s with
                // an elastic ease, giving a bounce-in.
                var top = ExtendLifeViewer.transform.position;
                ExtendLifeViewer.transform.position = top + Vector3.up * 1f;
                ExtendLifeViewer.transform.DOMoveY(top.y, 1.2f).SetEase(Ease.OutElastic);
            }
            StartCoroutine(WaitForShowBanner());
        });

        StateManager.Matching.OnStart.Subscribe(_ =>
        {
            gameObject.SetActive(false);
        });

        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            TitleScene.SetActive(false);
        });

        OpenSettingButton.onClick.AddListener(() =>
        {
            StateManager.Instance.ShiftTo(StateManager.SettingUI);
        });

        // A rewarded ad grants one life and hides this button; a failed ad only shows a toast.
        PreviousRewardButton.onClick.AddListener(() =>
        {
            TJAds.Param param = new TJAds.Param();
            param.extraAd = false;
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => {
                AddLifeTime(1);
                PreviousRewardButton.gameObject.SetActive(false);
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {
                TJSDKBase.Instance.ShowToast("广告展示失败");
            });

            TJAds.ShowReward(param);
        });
    }

    public void RandomPlayerName()
    {
        TJGsa.Event(new TJGsa.Param() { id = "Change_Name" });
        // With ads enabled, the new name is applied only after the reward callback; otherwise it
        // is applied at once.
        if (TJCfg.adOpen)
        {
            TJAds.Param param = new TJAds.Param();
            param.extraAd = false;
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => {
                // Takes the first name from the list GetName returns.
                var playerName = NameCreater.GetName(1, 0)[0];
                PlayerNameField.text = playerName;
                Player.PlayerName = playerName;
                dataStore.Set("PlayerName", Player.PlayerName);
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {
                TJSDKBase.Instance.ShowToast("广告展示失败");
            });

            TJAds.ShowReward(param);
        }
        else
        {
            var playerName = NameCreater.GetName(1, 0)[0];
            PlayerNameField.text = playerName;
            Player.PlayerName = playerName;
            dataStore.Set("PlayerName", Player.PlayerName);
        }
    }

    /// <summary>
    /// 购买生命的回调
    /// </summary>
    public void BuyLifeCount()
    {
        var buyParam = new TJIap.Param();
        // Uses the same product name that the title-state purchase query checks, so a purchase
        // found there also credits 5 lives.
        buyParam.product.name = "购买救生圈";
        buyParam.product.description = "一元购买购买救生圈";
        buyParam.product.price = 1;
        //支付成功加生命
        buyParam.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            TJGsa.Event(new TJGsa.Param() { id = "BuyJSQ" });
            AddLifeTime(5);
            Debug.Log("支付成功");
        });
        buyParam.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            Debug.Log("支付成功");
        });
        TJIap.Purchase(buyParam);
    }

    /// <summary>
    /// 生命获取线上接口
    /// </summary>
    public void AddLifeTime(int count = 1)
    {
        // At zero lives the viewer was hidden on title start, so it is shown and bounced in the
        // same way before the count rises.
        if (Player.LifeCount == 0)
        {
            var top = ExtendLifeViewer.transform.position;
            ExtendLifeViewer.transform.position = top + Vector3.up * 1f;
            ExtendLifeViewer.SetActive(true);
            ExtendLifeViewer.transform.DOMoveY(top.y, 1.2f).SetEase(Ease.OutElastic);
        }
        // The count is raised, then refreshed (which updates the text through OnStateFresh), then
        // persisted.
        Player.LifeCount += count;
        Player.StateFresh();
        OnChangedLifeCount();
    }

    IEnumerator WaitForShowBanner()
    {
        // Waits one second after the title starts. The first channel group needs ads enabled and
        // the cooldown to pass; one channel never shows a banner; all others need only the
        // cooldown.
        yield return new WaitForSeconds(1f);
        switch (TJApp.channel)
        {
            //中舟等广告策略
            case "zhongxing":
            case "huawei":
            case "nby":
            case "yyb":
            case "taptap":
            case "haoyou":
                if (TJCfg.adOpen && CheckBannerCDTime())
                {
                    TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.标题 });
                }
                break;
            //默认广告开启策略
            case "samsung":
                break;
            default:
                if (CheckBannerCDTime())
                {
                    TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.标题 });
                }
                break;
        }
    }

    //检测Banner加载时间
    public Boolean CheckBannerCDTime()
    {
        // 1minies
        TimeSpan span = new System.TimeSpan(System.DateTime.Now.Ticks - timeTick);
        // A true result also restarts the timer, so the call uses up the window. For example,
        // after passing at time T, a call at T+30 s returns false and a call at T+61 s returns
        // true.
        if (span.TotalSeconds > 60)
        {
            timeTick = System.DateTime.Now.Ticks;
            return true;
        }
        return false;
    }

    public void SoundSwitch()
    {
        // Toggles between closeSound and openSound using the same exactly-1 volume test as Start,
        // and swaps the icons to match.
        if (SoundManger.Instance.volume == 1)
        {
            SoundManger.Instance.closeSound();
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else
        {
            SoundManger.Instance.openSound();
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
    }

    public void OnClickStartButton()
    {
        TJGsa.Event(new TJGsa.Param() { id = "Star_Game" });
        // With ads enabled and no lives, the add-life panel opens instead of starting; otherwise
        // the game goes straight to matching.
        if (TJCfg.adOpen && Player.LifeCount == 0){
            addLifePanelAtStart.SetActive(true);
        }
        else
        {
            TJGsa.Event(new TJGsa.Param() { id = "Enter_Game" });
            StateManager.Instance.ShiftTo(StateManager.Matching);
        } 
    }

    public void JumpToStart()
    {
        // Skips the add-life offer and starts without gaining a life.
        TJGsa.Event(new TJGsa.Param() { id = "Skip" });
        addLifePanelAtStart.SetActive(false);
        StateManager.Instance.ShiftTo(StateManager.Matching);
    }

    public void AddLifeAtStart()
    {
        TJAds.Param param = new TJAds.Param();
        param.extraAd = false;
        // Both ad outcomes go on to start the game; only the 发放奖励 path adds a life first.
        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => {
            AddLifeTime(1);
            StartCoroutine(WaitForStartGame());
        });
        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {
            TJSDKBase.Instance.ShowToast("广告展示失败");
            StartCoroutine(WaitForStartGame());
        });
        TJAds.ShowReward(param);
    }

    IEnumerator WaitForStartGame()
    {
        // The panel is hidden at once, and matching starts after a 2 s delay.
        addLifePanelAtStart.SetActive(false);
        yield return new WaitForSeconds(2f);
        StateManager.Instance.ShiftTo(StateManager.Matching);
    }

    public void OnChangedName()
    {
        TJGsa.Event(new TJGsa.Param() { id = "Change_Name" });
        // Commits the text typed in the field. With ads enabled, it is saved only after the reward
        // callback.
        if (TJCfg.adOpen)
        {
            TJAds.Param param = new TJAds.Param();
            param.extraAd = false;
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => {
                Player.PlayerName = PlayerNameField.text;
                dataStore.Set("PlayerName", Player.PlayerName);
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {
                TJSDKBase.Instance.ShowToast("广告展示失败");
            });

            TJAds.ShowReward(param);
        }
        else
        {
            Player.PlayerName = PlayerNameField.text;
            dataStore.Set("PlayerName", Player.PlayerName);
        }
    }

    public void OnChangedLifeCount()
    {
        // Saves the current count under "LifeCount", which Start reads back.
        dataStore.Set("LifeCount", Player.LifeCount);
    }

    public void OnClickSkinButton()
    {
        StateManager.Instance.ShiftTo(StateManager.SkinUI);
    }
}
