// The reward roulette screen; holds the data of one wedge.
using UnityEngine;

public class RouletteUI : MonoBehaviour
{
    [System.Serializable]
    public class RewardData
    {
        public float accumulationProb;
        public float probability;
        public Color baseColor;
        public Color textColor;
        public Sprite icon;
        public string text;
        public string subText;
    }
}
