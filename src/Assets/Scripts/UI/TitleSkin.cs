/*
 * Drives the title-screen character skin picker. It builds a list of entries from the "Character"
 * skin group, lets the player step left and right through it, and spawns one color button per
 * palette color. Per-skin, per-color unlock flags live in PlayerPrefs under keys
 * "UnlockColor_<list index>_<color index>". When ads are enabled, a locked color shows its "Lock"
 * child and is unlocked by a rewarded ad. Successful navigation and color changes end in
 * OnClickSelectSekinButton, which spawns the model, applies selectedColor and saves the selection.
 */
using HyperCasual;
using HyperCasual.User;
using HyperCasual.User.AchievementSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TitleSkin : SkinUI
{
    [SerializeField]
    private Transform SkinSelectButtonPrefab;
    [SerializeField]
    private Transform ColorSelectorBase;
    [SerializeField]
    private EffectButton ColorSelectButtonPrefab;
    private EffectButton[] colorSelectBtnArr;

    [SerializeField]
    private AchievementGauge achievementGauge;
    [SerializeField]
    private UnityEngine.UI.Button SelectSkinButton;
    private HyperCasual.User.SkinGroup CharacterSkinGroup;
    /// <summary>
    /// Holds only skins whose prefab is non-null, so positions here are indices in this filtered
    /// list rather than in the skin group, and these are the skin indices used in the unlock keys.
    /// </summary>
    List<SkinUI.SkinUIData> skinDataList = new List<SkinUI.SkinUIData>();

    /// 選択中の色
    Color selectedColor;

    /// 現在表示しているスキンを示すインデックス
    int currentIndex;

    [SerializeField]
    private GameObject leftBtn;
    [SerializeField]
    private GameObject rightBtn;

    [SerializeField]
    private GameObject newSkin;
    [SerializeField]
    private GameObject notGetSkin;

    public bool HasUnusedSkin { get; private set; }

    // 左ボタン
    public void LeftBtnClick()
    {
        // At the first entry this is a no-op, so currentIndex never drops below 0.
        if (currentIndex <= 0)
        {
            return;
        }
        currentIndex--;
        // Fresh runs before the selection call because it copies the new entry's stored color into
        // selectedColor, which OnClickSelectSekinButton then applies.
        Fresh();
        OnClickSelectSekinButton();
    }

    // 右ボタン
    public void RightBtnClick()
    {
        // At the last entry this is a no-op, so currentIndex stays within the list.
        if (currentIndex >= skinDataList.Count - 1)
        {
            return;
        }
        currentIndex++;
        Fresh();
        OnClickSelectSekinButton();
    }

    /// <summary>
    /// 変わった色を選ぶ為のデータ
    /// </summary>
    private void InitColorSwitchData()
    {
        // Writes one key per skin entry and palette color. For example, 3 skins and 5 colors give
        // 15 keys.
        for (int i = 0; i < skinDataList.Count; i++)
        {
            for (int j = 0; j < SkinManager.Instance.Colors.Length; j++)
            {
                // Colors 0 and 1 are forced to "True" on every call. Colors 2 and up are created
                // as "False" only when no key exists yet, so unlocks bought earlier survive
                // repeated calls.
                if (j > 1)
                {
                    //判断用key键值不存在
                    if (!PlayerPrefs.HasKey("UnlockColor_" + i + "_" + j))
                    {
                        //创建key键值
                        PlayerPrefs.SetString("UnlockColor_" + i + "_" + j, false.ToString());
                    }
                }
                else
                {
                    PlayerPrefs.SetString("UnlockColor_" + i + "_" + j, true.ToString());
                }
            }
        }
        // Flushes the written keys to disk.
        PlayerPrefs.Save();
    }

    void Start()
    {
        // Unlock keys are seeded before Fresh so that the lock icons it draws read existing flags;
        // the new-skin flag is recomputed last.
        StateManager.Title.OnStart.Subscribe(_ =>
        {
            InitColorSwitchData();
            Fresh();
            UpdateSkinUIFromStatus();
        });

        // On entering matching, currentIndex is re-synced to the saved skin and re-applied with
        // false, so no shift back to the title state happens.
        StateManager.Matching.OnStart.Subscribe(_ =>
        {
            var currentSkin = SettingsObject<HyperCasual.User.SkinManager>.Instance.GetSelectedSkin("Character");
            currentIndex = skinDataList.FindIndex(d => d.skin == currentSkin);
            OnClickSelectSekinButton(false);
        });


        achievementGauge.gameObject.SetActive(false);

        var skinmanager = SettingsObject<HyperCasual.User.SkinManager>.Instance;
        var selectedSkin = skinmanager.GetSelectedSkin("Character");

        CharacterSkinGroup = skinmanager.GetSkinGroup("Character");

        int j = 0;

        // j counts only kept skins, so each entry's default color comes from GetColorByIndex at
        // its position in the filtered list.
        foreach (var skin in CharacterSkinGroup.Skins)
        {
            if (skin.Obj.SkinPrefab == null)
            {
                continue;
            }
            skinDataList.Add(new SkinUI.SkinUIData
            {
                achievement = skin.Achievement != null ? skin.Achievement.NewAchievement : null,
                skin = skin,
                skinData = skin.Obj,
                color = SkinManager.Instance.GetColorByIndex(j),
            });
            j++;
        }


        // FindIndex returns -1 when the saved skin is not in the list; the check below then falls
        // back to the first entry.
        currentIndex = skinDataList.FindIndex(d => d.skin == selectedSkin);
        if (currentIndex < 0 || skinDataList.Count <= currentIndex)
        {
            currentIndex = 0;
        }

        leftBtn.gameObject.SetActive(!(currentIndex == 0));
        rightBtn.gameObject.SetActive(!(currentIndex == skinDataList.Count - 1));

        
        var colors = SkinManager.Instance.Colors;

        colorSelectBtnArr = new EffectButton[colors.Length];
        // Each iteration copies the palette color into its own local, so every listener passes its
        // own button's color to ChangeColor.
        for (int i = 0; i < colors.Length; i++)
        {
            Color color = colors[i];

            colorSelectBtnArr[i] = Instantiate(ColorSelectButtonPrefab, ColorSelectorBase);
            colorSelectBtnArr[i].gameObject.SetActive(true);
            colorSelectBtnArr[i].SetColor(color);

            colorSelectBtnArr[i].onClick.AddListener(() => ChangeColor(color));
        }

        // Lock icons are set once config data is ready. A missing key defaults to "False", so the
        // color counts as locked, and the icon shows only while ads are enabled.
        TJCfg.WaitForData(() =>
        {
            for (int i = 0; i < colorSelectBtnArr.Length; i++)
            {
                Boolean isUnlock = PlayerPrefs.GetString("UnlockColor_" + currentIndex + "_" + i, bool.FalseString).Equals(bool.TrueString);
                colorSelectBtnArr[i].transform.Find("Lock").gameObject.SetActive(TJCfg.adOpen && !isUnlock);
            }
        });

        // Replaces the entry's default color with what GetSelectedColor returns for it, and makes
        // that the current selection.
        Color colorbase = skinDataList[currentIndex].color;
        selectedColor = skinDataList[currentIndex].color = SkinManager.Instance.GetSelectedColor(colorbase);
    }

    /// <summary>
    /// Redraws everything for currentIndex. Arrows are hidden at either end of the list, and the
    /// new badge, color lock icons, achievement gauge and color selector are all set from the
    /// current entry.
    /// </summary>
    void Fresh()
    {
        leftBtn.gameObject.SetActive(!(currentIndex == 0));
        rightBtn.gameObject.SetActive(!(currentIndex == skinDataList.Count - 1));

        // The selector and gauge are hidden first and re-enabled below only when the entry allows
        // it.
        ColorSelectorBase.gameObject.SetActive(false);
        achievementGauge.gameObject.SetActive(false);

        var skinUIData = skinDataList[currentIndex];

        newSkin.SetActive(skinUIData.skin.IsNew());

        for (int i = 0; i < colorSelectBtnArr.Length; i++)
        {
            Boolean isUnlock = PlayerPrefs.GetString("UnlockColor_"+ currentIndex + "_" + i, bool.FalseString).Equals(bool.TrueString);
            Debug.Log("currentIndex:" + currentIndex + ",j:"+i+",isUnlock:" + isUnlock);
            colorSelectBtnArr[i].transform.Find("Lock").gameObject.SetActive(TJCfg.adOpen && !isUnlock);
        }

        // A skin counts as locked only when it has an achievement that is not yet achieved; skins
        // without an achievement are always available.
        var lockAchievement = skinUIData.achievement != null && !skinUIData.achievement.IsAchieved;

        notGetSkin.gameObject.SetActive(lockAchievement);
        achievementGauge.gameObject.SetActive(lockAchievement);
        if (lockAchievement)
        {
            achievementGauge.UpdateStatus(
                skinUIData.achievement.Description,
                skinUIData.achievement.Ratio,
                skinUIData.achievement.RatioText
            );
        }

        // The color row shows only for unlocked skins whose data allows color changes.
        ColorSelectorBase.gameObject.SetActive(!lockAchievement && skinUIData.skinData.CanChangeColor);
        // Keeps selectedColor in step with the entry, so ChangeColor's same-color check compares
        // against this skin's color.
        selectedColor = skinDataList[currentIndex].color;
    }

    void UpdateSkinUIFromStatus()
    {
        // ORs IsNew over every entry, so it stays false for an empty list.
        HasUnusedSkin = false;

        foreach (var skinData in skinDataList)
        {
            HasUnusedSkin |= skinData.skin.IsNew();
        }
    }


    /// <summary>
    /// 色の切り替えボタンが押されたときの処理
    /// </summary>
    /// <param name="color"></param>
    void ChangeColor(Color color)
    {
        // Clicking the color already in use does nothing.
        if (selectedColor == color)
        {
            return;
        }
        var selectedColors = SkinManager.Instance.Colors;
        int index = -1;
        // Maps the color back to its palette index by equality. If two palette entries are equal,
        // the last match wins.
        for (int i = 0; i < selectedColors.Length; i++)
        {
            if (selectedColors[i] == color)
            {
                index = i;
            }
        }
        Boolean isUnlock = PlayerPrefs.GetString("UnlockColor_" + currentIndex + "_" + index, bool.FalseString).Equals(bool.TrueString);
        // The color is applied at once when ads are disabled or the flag is "True"; otherwise a
        // rewarded ad is shown first.
        if (!TJCfg.adOpen || isUnlock)
        {
            selectedColor = color;
            skinDataList[currentIndex].color = color;
            OnClickSelectSekinButton();
        }
        else
        {
            TJGsa.Event(new TJGsa.Param() { id = "Clear_Skin_Color" });
            TJAds.Param param = new TJAds.Param();
            param.extraAd = false;
            // On 发放奖励 the unlock is persisted, the button's lock icon is hidden and the color is
            // applied just as in the unlocked path.
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                PlayerPrefs.SetString("UnlockColor_" + currentIndex + "_" + index, true.ToString());
                PlayerPrefs.Save();
                colorSelectBtnArr[index].transform.Find("Lock").gameObject.SetActive(false);
                selectedColor = color;
                skinDataList[currentIndex].color = color;
                OnClickSelectSekinButton();
            });
            // On 不发奖励 only a toast is shown; the selection and flags stay unchanged.
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                TJSDKBase.Instance.ShowToast("广告展示失败");
            });

            TJAds.ShowReward(param);
        }
    }

    /// <summary>
    /// Skin1ボタンが押されたときの処理
    /// </summary>
    public void OnClickSelectSekinButton(bool backToTitle = true) {
        // A fresh model instance is created from the entry's prefab on each call and handed to
        // ChangeSkin together with selectedColor.
        Model skinPrefab = skinDataList[currentIndex].skinData.SkinPrefab;
        Model skinObj = Instantiate(skinPrefab);
        SkinManager.Instance.ChangeSkin(skinObj, selectedColor);
        UpdateSkinUIFromStatus();
        // The selection is stored with the color, so the chosen color goes with the chosen skin.
        SkinManager.Instance.SelectSkin(skinDataList[currentIndex].skin, selectedColor);
        // Callers that pass false, such as the matching handler, stay in the current state.
        if (backToTitle)
        {
            StateManager.Instance.ShiftTo(StateManager.Title);
        }
    }

    public SkinUI.SkinUIData GetSkinFromAchievement(HyperCasual.User.AchievementSystem.Achievement achievement)
    {
        // SkinUIData is a class, since its list items are mutated in place, so this returns null
        // when no entry's achievement matches by reference.
        return skinDataList.FirstOrDefault(data => data.achievement == achievement);
    }
}
