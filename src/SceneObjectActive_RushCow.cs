/*
 * Sends a cow along +x at 80 units/s 0.85 s after game start. Its first trigger contact with a
 * stick-man body part while moving throws that part forward with a random upward component,
 * fractures it and starts the animator, which stays off until then.
 */
using UnityEngine;

public class SceneObjectActive_RushCow : SceneObjectTriggerBase
{
    private float force;
    public float test_force;

    /// <summary>
    /// Upper bound of the random vertical component of the throw.
    /// </summary>
    public float upForce = 50;

    protected override void InitialComponent()
    {
        base.InitialComponent();

        // Default forward strength; a non-zero configData[0] replaces it.
        force = 100;
        if (GetComponentInChildren<Animator>() != null)
        {
            GetComponentInChildren<Animator>().enabled = false;
        }
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);

        if (configData != null && configData.Length > 0)
        {
            if (configData[0] != 0)
            {
                force = configData[0];
            }
        }
    }

    protected override string[] GetTriggerObjectTags()
    {
        return new string[] {
            "StickManBody"
        };
    }

    protected override void GameStateHandler(GlobalDefine.GameState gameState)
    {
        base.GameStateHandler(gameState);

        if (gameState == GlobalDefine.GameState.OnGameStart)
        {
            // Invoke finds Launch by its name string, so renaming Launch breaks this silently.
            Invoke("Launch", 0.85f);
        }
    }

    private void Launch()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(80, 0);
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive())
        {
            return;
        }

        if (isActived)
        {
            return;
        }

        // Below a speed of 1 (before launch or after stopping) contact does nothing and leaves
        // isActived unset, so a later contact can still count.
        if (GetComponent<Rigidbody2D>().velocity.magnitude < 1)
        {
            return;
        }

        base._OnTriggerEnter(targetGo);

        // With force 100 and upForce 50 the velocity is (100, r) × GLOBAL_FORCE_COEF, where r is a
        // random float from 0 to 50.
        AddVelocityToTargetGo(targetGo,
            new Vector2(force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF,
                       Random.Range(0, upForce) * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF));

        if (targetGo.GetComponent<StickManBodyPart>() != null)
        {
            targetGo.GetComponent<StickManBodyPart>().OnFracture(1000);
        }

        if (GetComponentInChildren<Animator>() != null)
        {
            GetComponentInChildren<Animator>().enabled = true;
        }

        // Only the first qualifying hit has any effect.
        isActived = true;
    }
}
