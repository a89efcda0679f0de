/*
 * Counts finished rounds and offers a rating prompt. Each time the Result state starts, the
 * counter grows and, 4 seconds later, CheckShowRate may open one of two panels chosen by
 * TJApp.channel. Rate and Cancel close whichever panel that channel uses, and Rate also records
 * the rating and grants 3 life time.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class RateUI : MonoBehaviour
{
    /// <summary>
    /// Static, so the count survives scene reloads and is shared by every instance.
    /// </summary>
    private static int levelCount;

    static bool hasRate = false;

    public GameObject panel;

    public GameObject panelSec;

    public Image infoImage;
    public Sprite[] infoSprits;
    void Start()
    {
        hasRate = PlayerPrefs.GetInt("HasRate", 0) == 1;
        hasRate = false;
        StateManager.Result.OnStart.Subscribe(_ => {
            AddLevelCount();
            StartCoroutine(WaitForCheck());           
        });

        }

        void AddLevelCount()
    {
        levelCount += 1;
    }

    System.Collections.IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(4f);
        CheckShowRate();
    }

    void CheckShowRate()
    {
        // Fires on every third counted result: counts 1 and 2 do nothing, and 3 shows a panel and
        // resets the count to 0, so the next prompt comes at the sixth result.
        if (!hasRate && TJCfg.adOpen && levelCount != 0 && levelCount % 3 == 0)
        {
            levelCount = 0;
            if (TJApp.channel == "huawei" || TJApp.channel=="samsung")
            {
               
                
                // The int overload excludes the upper bound, so index stays within infoSprits.
                var index = Random.RandomRange(0, infoSprits.Length);
                infoImage.sprite = infoSprits[index];
                panelSec.SetActive(true);
            }
            else
            {
                panel.SetActive(true);
            }
        }
    }

    public void Rate()
    {
        hasRate = true;

        PlayerPrefs.SetInt("HasRate", 1);

        TitleUI.Instance.AddLifeTime(3);

        if (TJApp.channel == "huawei" || TJApp.channel == "samsung")
        {
            panelSec.SetActive(false);
        }
        else
        {
            panel.SetActive(false);
        }
    }

    public void Cancel()
    {
        if (TJApp.channel == "huawei" || TJApp.channel == "samsung")
        {
            panelSec.SetActive(false);
        }
        else
        {
            panel.SetActive(false);
        }
    }
}
