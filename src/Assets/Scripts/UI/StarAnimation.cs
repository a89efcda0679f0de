// An exp star that flies to the rank gauge, then removes itself.
using System;
using DG.Tweening;
using UnityEngine;

public class StarAnimation : MonoBehaviour
{
    public event Action OnComplete;

    public void PlayLocal(Vector3 start, Vector3 goal)
    {
        transform.localPosition = start;
        transform.DOLocalMove(goal, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            OnComplete?.Invoke();
            Destroy(gameObject);
        });
    }
}
