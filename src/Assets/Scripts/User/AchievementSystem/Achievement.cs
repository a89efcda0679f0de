// Achievements that unlock skins: reaching an amount of Exp (ScoreManager.Exp, kept across games).
using UnityEngine;

namespace HyperCasual.User.AchievementSystem
{
    /// <summary>
    /// Every property reads ScoreManager.Instance.Exp live, so progress follows the stored exp
    /// without any caching.
    /// </summary>
    public class Achievement
    {
        private int needExp;

        public Achievement(int needExp)
        {
            this.needExp = needExp;
        }

        public bool IsAchieved
        {
            get { return ScoreManager.Instance.Exp >= needExp; }
        }

        public string Description
        {
            get { return "累计获得" + needExp + "经验"; }
        }

        public float Ratio
        {
            // With 45 exp and needExp 100 the ratio is 0.45 and RatioText gives "45/100"; at 150
            // exp they cap at 1 and "100/100".
            get { return Mathf.Clamp01((float)ScoreManager.Instance.Exp / needExp); }
        }

        public string RatioText
        {
            get { return Mathf.Min(ScoreManager.Instance.Exp, needExp) + "/" + needExp; }
        }
    }

    public class AchievementWrapper
    {
        public Achievement NewAchievement;
    }
}
