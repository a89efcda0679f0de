// One line of the result's places list: place, name, rank icon, exp and the player's mark.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Session's Fill builds every serialized reference here as a named child, so all five fields are
/// set before any Set method runs.
/// </summary>
public class Order : MonoBehaviour
{
    [SerializeField]
    private Text orderText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text expText;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private GameObject playerMark;

    public Vector3 StarPos => transform.localPosition;

    public void SetOrder(int order, Color color)
    {
        orderText.text = order.ToString();
        orderText.color = color;
    }

    public void SetName(string name)
    {
        nameText.text = name;
    }

    public void SetIcon(int rank)
    {
        // Rank 3 loads "Rank/3". When no such sprite exists, Resources.Load gives null and the
        // icon shows no sprite.
        icon.sprite = Resources.Load<Sprite>("Rank/" + rank);
    }

    public void SetExp(int exp)
    {
        expText.text = "+" + exp;
    }

    public void SetIsPlayer()
    {
        playerMark.SetActive(true);
    }

    /// <summary>
    /// Clears only the name, the exp and the mark. The place number, its colour and the icon keep
    /// their last values.
    /// </summary>
    public void Reset()
    {
        nameText.text = string.Empty;
        expText.text = string.Empty;
        playerMark.SetActive(false);
    }
}
