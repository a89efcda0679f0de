/*
 * Draws one slice of the reward roulette from a RewardData. The base image is filled to the
 * reward's probability and turned clockwise to its accumulated start, and the icon and texts are
 * tinted and rotated by half the slice width.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulettePart : MonoBehaviour
{
    [SerializeField]
    Image Base;
    [SerializeField]
    Text message;
    [SerializeField]
    Image icon;

    [SerializeField]
    Text subText;

    public void Set(RouletteUI.RewardData reward)
    {
        // 回転方向に倍率をかけると回ってくれる
        float min = -reward.accumulationProb * 360;
        float max = -(reward.accumulationProb + reward.probability) * 360;
        // Example: with accumulation 0.25 and probability 0.25, min is -90 and max is -180, so
        // localAngle is -45; the result depends only on probability.
        float localAngle = (max - min) * 0.5f;

        Base.fillAmount = reward.probability;
        Base.transform.localRotation = Quaternion.Euler(0, 0, -reward.accumulationProb * 360);
        Base.color = reward.baseColor;

        icon.sprite = reward.icon;
        message.text = reward.text;
        subText.text = reward.subText;

        message.color = reward.textColor;
        subText.color = reward.textColor;
        icon.color = reward.textColor;

        message.transform.localRotation = Quaternion.Euler(0, 0, localAngle);
        subText.transform.localRotation = Quaternion.Euler(0, 0, localAngle);
        icon.transform.localRotation = Quaternion.Euler(0, 0, localAngle);
    }
}
