// The rank gauge: rank = exp / ExpPerRank, the fill shows the progress to the next rank.
using UnityEngine;
using UnityEngine.UI;

public class RankGauge : BelviNia.TJIOS.MonoSingleton<RankGauge>
{
    public const int ExpPerRank = 20;

    [SerializeField]
    private Image fill;
    [SerializeField]
    private Text rankText;

    public void OnUpdateView(int exp)
    {
        fill.fillAmount = exp % ExpPerRank / (float)ExpPerRank;
        rankText.text = string.Format("等级 {0}  {1}/{2}", exp / ExpPerRank, exp % ExpPerRank, ExpPerRank);
    }
}
