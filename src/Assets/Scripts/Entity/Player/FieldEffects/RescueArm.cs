/*
 * Drives a claw effect that grabs the player. Rescue shows the object, turns on a position
 * constraint that ties the player to it, drops the arms from above and closes them once the drop
 * completes. Bye releases the constraint, reopens the arms, lifts away and hides itself.
 */
using UnityEngine;
using DG.Tweening;

public class RescueArm : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private UnityEngine.Animations.PositionConstraint playerConstraint;

    [SerializeField]
    private Transform arm1;
    [SerializeField]
    private Transform arm2;
    [SerializeField]
    private float openAngle = 40f;
    [SerializeField]
    private float handleAngle = 20f;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    [ContextMenu("rescueAnimation")]
    public void Rescue()
    {
        gameObject.SetActive(true);

        playerConstraint.constraintActive = true;

        arm1.localRotation = Quaternion.Euler(0, 0, openAngle);
        arm2.localRotation = Quaternion.Euler(0, 0, -openAngle);

        // Starts 10 units above the parent with x and z reset, then falls to y 2 in 0.1 s; the
        // arms close to handleAngle only after this drop completes.
        transform.localPosition = Vector3.up * 10;

        transform.DOLocalMoveY(2f, 0.1f).OnComplete(() => {
            arm1.localRotation = Quaternion.Euler(0, 0, handleAngle);
            arm2.localRotation = Quaternion.Euler(0, 0, -handleAngle);
        });
    }

    [ContextMenu("Bye")]
    public void Bye()
    {
        playerConstraint.constraintActive = false;
        arm1.localRotation = Quaternion.Euler(0, 0, openAngle);
        arm2.localRotation = Quaternion.Euler(0, 0, -openAngle);
        transform.DOLocalMoveY(15, 1.0f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
