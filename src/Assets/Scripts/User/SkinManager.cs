// Skins and colours of the player's model: the "Character" skin group, the colours, the remembered choice.
using System.Globalization;
using HyperCasual.User.AchievementSystem;
using UnityEngine;

namespace HyperCasual.User
{
    public class SettingsObject<T> : BelviNia.TJIOS.Singleton<T> where T : class, new()
    {
    }

    public class SkinManager : SettingsObject<SkinManager>
    {
        /// <summary>
        /// Six colours, indexed through GetColorByIndex.
        /// </summary>
        public Color[] Colors =
        {
            Color.white, Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.blue
        };

        /// <summary>
        /// The only group: Ball and Ring are free, Gold needs 100 exp and cannot be recoloured, and
        /// Crown needs 300.
        /// </summary>
        private SkinGroup character = new SkinGroup("Character",
            new Skin("Ball", true, 0),
            new Skin("Ring", true, 0),
            new Skin("Gold", false, 100),
            new Skin("Crown", true, 300));

        public Model CurrentModel { get; private set; }

        public SkinGroup GetSkinGroup(string group)
        {
            // The group argument is ignored, so every name returns this Character group.
            return character;
        }

        public Color GetColorByIndex(int index)
        {
            // The index wraps, so 7 % 6 = 1 gives red. A negative index leaves a negative
            // remainder and throws.
            return Colors[index % Colors.Length];
        }

        public Skin GetSelectedSkin(string group)
        {
            // An unset or unknown saved name falls back to the first skin, Ball.
            var name = PlayerPrefs.GetString("SelectedSkin_" + group, "");
            var skins = GetSkinGroup(group).Skins;
            foreach (var skin in skins)
            {
                if (skin.Name == name)
                {
                    return skin;
                }
            }
            return skins[0];
        }

        public Color GetSelectedColor(Color fallback)
        {
            if (!PlayerPrefs.HasKey("SelectedColor"))
            {
                return fallback;
            }
            // Reads the "r;g;b;a" text written by SelectSkin, for example "1;0;0;1" for red.
            var rgba = PlayerPrefs.GetString("SelectedColor").Split(';');
            return new Color(ToFloat(rgba[0]), ToFloat(rgba[1]), ToFloat(rgba[2]), ToFloat(rgba[3]));
        }

        public void ChangeSkin(Model model, Color color)
        {
            // The new model takes the old one's parent and local position before the old one is
            // destroyed. On the first call it stays wherever it already is.
            if (CurrentModel != null)
            {
                model.transform.SetParent(CurrentModel.transform.parent);
                model.transform.localPosition = CurrentModel.transform.localPosition;
                Object.Destroy(CurrentModel.gameObject);
            }
            CurrentModel = model;
            model.Color = color;
            model.gameObject.SetActive(true);
        }

        public void SelectSkin(Skin skin, Color color)
        {
            PlayerPrefs.SetString("SelectedSkin_" + skin.Group, skin.Name);
            PlayerPrefs.SetString("SelectedColor", string.Join(";", ToText(color.r), ToText(color.g), ToText(color.b), ToText(color.a)));
            // Marking the skin as seen makes IsNew false from then on. Save writes all three keys
            // at once.
            PlayerPrefs.SetInt("SkinSeen_" + skin.Group + "_" + skin.Name, 1);
            PlayerPrefs.Save();
        }

        private static float ToFloat(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string ToText(float value)
        {
            // The "R" round-trip format lets ToFloat read back the same float.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public class SkinGroup
    {
        public Skin[] Skins;

        public SkinGroup(string name, params Skin[] skins)
        {
            Skins = skins;
            foreach (var skin in skins)
            {
                // Stamps the group name into each skin, because the prefs keys in SkinManager and
                // IsNew are built from it.
                skin.Group = name;
            }
        }
    }

    public class Skin
    {
        public string Name;
        public string Group;
        public SkinData Obj;
        public AchievementWrapper Achievement;

        // needExp > 0: locked until ScoreManager's Exp reaches it
        public Skin(string name, bool canChangeColor, int needExp)
        {
            Name = name;
            Obj = new SkinData { Name = name, CanChangeColor = canChangeColor };
            if (needExp > 0)
            {
                // Only skins with a positive exp cost get an Achievement; free skins leave it
                // null.
                Achievement = new AchievementWrapper { NewAchievement = new Achievement(needExp) };
            }
        }

        public bool IsNew()
        {
            // Stays true until SelectSkin has chosen this skin once.
            return PlayerPrefs.GetInt("SkinSeen_" + Group + "_" + Name, 0) == 0;
        }
    }

    public class SkinData
    {
        public string Name;
        public bool CanChangeColor;
        private Model prefab;

        // Blank placeholder prefab: an inactive object kept outside the scene, made again if it was destroyed.
        public Model SkinPrefab
        {
            get
            {
                if (prefab == null)
                {
                    var go = new GameObject("Skin " + Name);
                    go.SetActive(false);
                    prefab = go.AddComponent<Model>();
                    Object.DontDestroyOnLoad(go);
                }
                return prefab;
            }
        }
    }

    // The skin's model; placeholder art: only the colour it is painted with.
    public class Model : MonoBehaviour
    {
        /// <summary>
        /// Set by ChangeSkin.
        /// </summary>
        public Color Color;
    }
}
