/*
 * Moves the object linearly along local X from startLocalPosX to endLocalPosX and restarts from
 * the start each loop. A zero duration becomes 10.
 */
using DG.Tweening;
using UnityEngine;

public class Performance_Train : MonoBehaviour
{
    public float startLocalPosX;
    public float endLocalPosX;
    public float duration;

    void Start()
    {
        if (duration == 0)
            duration = 10;
        transform.SetLocalPosX(startLocalPosX);
        transform.DOLocalMoveX(endLocalPosX, duration).SetEase(Ease.Linear).SetLoops(-1);
    }
}
