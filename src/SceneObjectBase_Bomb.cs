/*
 * A bomb that explodes in one of two ways. A ButtonClick gameplay event reporting a position
 * within 5 units of it sets it off after 0.35 seconds. A collision that passes
 * StickManUtils.CheckCollision with a threshold of 100 sets it off at once. The listener is added
 * and removed in the register pair. Explosion sets isActived and both paths check it, so the bomb
 * goes off once.
 */
using UnityEngine;

public class SceneObjectBase_Bomb : SceneObjectBase
{
    float explosionForce = 100;
    protected override void RegisterGameEvent()
    {
        base.RegisterGameEvent();
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, System.Object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    protected override void DeregisterGameEvent()
    {
        base.DeregisterGameEvent();
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, System.Object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, System.Object arg)
    {
        switch (gameplayEvent)
        {
            case GlobalDefine.GameplayEvent.ButtonClick:
                {
                    // For ButtonClick the event argument must be a boxed Vector3, or the cast
                    // throws.
                    var clickPositon = (Vector3)arg;
                    if (Vector2.Distance(clickPositon.ToVector2(), transform.position.ToVector2()) < 5)
                    {

                        // Invoke finds the method by name, so renaming Explosion stops the delayed
                        // blast.
                        base.Invoke("Explosion", 0.35f);
                    }
                }
                break;
        }
    }

    //爆炸
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (isActived)
        {
            return;
        }
        if (StickManUtils.CheckCollision(collision, explosionForce))
        {
            Explosion();
        }
    }

    private void Explosion()
    {
        if (isActived)
        {
            return;
        }
        FxManager.Instance.ShowFx(ResourceManager.EffectsResName.Explosion.ToString(), transform.position, Vector3.one * 0.3f);
        // Destroy takes effect at the end of the frame, so transform.position can still be read
        // below.
        GameObject.Destroy(gameObject);
        // In the menu scene the stick figure is looked up directly. If it is within 10 units, its
        // body and some face parts turn black for 3 seconds.
        if (GameController.Instance.gameState == GlobalDefine.GameState.MenuScene)
        {
            StickManUtils.Explosion(transform.position, 10f, 30f);
            StickManBase stickMan = FindObjectOfType<StickManBase>();

            if (stickMan != null && Vector2.Distance(transform.position.ToVector2(), stickMan.transform.position.ToVector2()) < 10)
            {
                stickMan.ShowBodyColor(Color.black, 3f);
                var partList = new FaceOrginsType[] { FaceOrginsType.Nose, FaceOrginsType.Ear, FaceOrginsType.ExtraFace };
                stickMan.expression.ShowOrgansColor(partList, Color.black, 3, true);
            }
        }
        else
        {
            StickManUtils.Explosion(transform.position, 10f, 30f, false, true);
        }
        isActived = true;
    }
}
