// The skin screen's type: TitleSkin implements it, so SkinUI.Instance is the TitleSkin; SkinUIData is one listed skin.
using HyperCasual.User;
using HyperCasual.User.AchievementSystem;
using UnityEngine;

public class SkinUI : BelviNia.TJIOS.MonoSingleton<TitleSkin>
{
    /// <summary>
    /// This is one entry of the skin list: the skin, its data, its achievement and the colour
    /// shown.
    /// </summary>
    public class SkinUIData
    {
        public Achievement achievement;
        public Skin skin;
        public SkinData skinData;
        public Color color;
    }
}
