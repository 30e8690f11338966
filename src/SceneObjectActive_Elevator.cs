/*
 * Moves an elevator body between floor markers, the children of Common/Pos. Ready picks a random
 * floor, Moving drives the body's velocity toward it, and Wait holds for a random 1–5 s before
 * returning to Ready. The speed ramps up away from the start and down near the target across
 * SLOW_DISTANCE.
 */
using UnityEngine;

public class SceneObjectActive_Elevator : SceneObjectCollisionBase
{
    /// <summary>
    /// Within this many units of the start or the target, speed is scaled down in proportion to the
    /// distance.
    /// </summary>
    private const float SLOW_DISTANCE = 4f;

    /// <summary>
    /// The body that actually moves; positions are read from it rather than from this transform.
    /// </summary>
    public Rigidbody2D main;

    private float speed;
    /// <summary>
    /// Only the y of each marker is used.
    /// </summary>
    private Transform[] floorPos;

    private ElevatorState state;
    private int targetFloor;

    private float waitTimer;

    private Vector3 startMovePos;

    public enum ElevatorState
    {
        Moving,
        Wait,
        Ready
    }

    protected override void InitialComponent()
    {
        base.InitialComponent(); 

        main.isKinematic = true;

        Transform pos = transform.Find("Common/Pos");
        if (pos != null)
        {
            floorPos = new Transform[pos.childCount];
            for (int i = 0; i < floorPos.Length; i++)
            {
                floorPos[i] = pos.GetChild(i);
            }
        }

        state = ElevatorState.Ready;
        OnStateEnter(state);

        speed = 10f;
        // Integer Random.Range excludes the max, so the result is a valid index; Ready moves
        // toward it on the first Update.
        targetFloor = Random.Range(0, floorPos.Length);
    }

    void Update()
    {
        if (state == ElevatorState.Moving)
        {
            float distance = Mathf.Abs(floorPos[targetFloor].position.y - main.position.y);
            // Within 0.01 counts as arrived; entering Wait zeroes the velocity.
            if (distance < 0.01f)
            {
                SwitchState(ElevatorState.Wait);
            }
            else
            {
                // The floor of 0.01 keeps the first frame, where start and current position match,
                // from getting a weight of zero and never moving.
                float startMoveDistance = Mathf.Max(0.01f, Mathf.Abs(startMovePos.y - main.position.y));
                
                // For a 10-unit trip at speed 10, the weight is 0.25 (2.5 u/s) after 1 unit, 1 in
                // the middle (10 u/s), and 0.5 (5 u/s) with 2 units left.
                float weight = Mathf.Min(Mathf.Min(1, distance / SLOW_DISTANCE), Mathf.Min(1, startMoveDistance / SLOW_DISTANCE));
                float speed_y = Mathf.Sign(floorPos[targetFloor].position.y - main.position.y) * speed * weight;
                main.velocity = new Vector2(0, speed_y);
            }
        }
        else if (state == ElevatorState.Ready)
        {
            // Re-rolls the target every 60th frame; landing on the current floor leaves the
            // elevator Ready.
            if (Time.frameCount % 60 == 0)
            {
                targetFloor = Random.Range(0, floorPos.Length);
            }
            float distance = Mathf.Abs(floorPos[targetFloor].position.y - main.position.y);
            if (distance > 0.01f)
            {
                SwitchState(ElevatorState.Moving);
            }
        }
        else if (state == ElevatorState.Wait)
        {
            waitTimer -= Time.deltaTime;
            if (waitTimer < 0)
            {
                SwitchState(ElevatorState.Ready);
            }
        }
    }

    private void SwitchState(ElevatorState _state)
    {
        if (state == _state)
        {
            return;
        }

        OnStateExit(state);

        state = _state;

        OnStateEnter(state);
    }

    private void OnStateEnter(ElevatorState _state)
    {
        if (_state == ElevatorState.Moving)
        {
        }
        else if (_state == ElevatorState.Wait)
        {
            waitTimer = Random.Range(1f, 5f);
            main.velocity = Vector2.zero;
        }
        else if (_state == ElevatorState.Ready)
        {

        }

        if (_state == ElevatorState.Moving)
        {
            // Stores the departure point that the ramp-up in Update measures from.
            startMovePos = main.position;
        }
    }

    private void OnStateExit(ElevatorState _state)
    {
        
    }
}
