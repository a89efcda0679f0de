// Gauge of a locked skin's achievement: description, fill and "n/m" text.
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual
{
    /// <summary>
    /// Unity clamps fillAmount to 0..1, so the ratio should be a fraction, while the two texts are
    /// shown exactly as given.
    /// </summary>
    public class AchievementGauge : MonoBehaviour
    {
        [SerializeField]
        private Text descriptionText;
        [SerializeField]
        private Image fillImage;
        [SerializeField]
        private Text ratioText;

        public void UpdateStatus(string description, float ratio, string ratioText)
        {
            descriptionText.text = description;
            fillImage.fillAmount = ratio;
            // The "this." is needed because the parameter of the same name hides the field.
            this.ratioText.text = ratioText;
        }
    }
}
