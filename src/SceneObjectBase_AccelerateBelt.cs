/*
 * A conveyor belt whose AreaEffector2D on the trigger area pushes the stick figure. It switches
 * between normal and accelerated visuals as an object tagged STICK_MAN enters and leaves.
 * extraData[0] sets the force and extraData[1] == 1 reverses it. configData, when given, replaces
 * the force outright. OnStart mirrors the visuals for a reversed belt. InitialComponent and
 * ResetData put the belt back to the normal state.
 */
using UnityEngine;

public class SceneObjectBase_AccelerateBelt : SceneObjectTriggerBase
{
    public Animator anim;
    public GameObject accelerateFx;

    public GameObject normalAnimObj;
    public GameObject acceAnimObj;
    protected override void InitialComponent()
    {
        base.InitialComponent();
        SetAccelerateState(false);
    }

    protected override string[] GetTriggerObjectTags()
    {
        return new string[] { GlobalDefine.TagInfo.STICK_MAN };
    }

    protected override void _OnTriggerEnter(GameObject targetGo)
    {
        base._OnTriggerEnter(targetGo);
        SetAccelerateState(true);
    }

    protected override void _OnTriggerExit(GameObject targetGo)
    {
        base._OnTriggerExit(targetGo);
        SetAccelerateState(false);
    }

    int GetDirection()
    {
        // No extra data means the default direction.
        if (data.extraData.Length == 0)
        {
            return 1;
        }

        if (data.extraData.Length > 1 && data.extraData[1] == 1)
        {
            return -1;
        }
        return 1;
    }

    public override void SetData(SceneObjectData _data, float[] configData)
    {
        base.SetData(_data, configData);
        if (triggerArea.GetComponent<AreaEffector2D>() != null)
        {
            if (data.extraData.Length > 0)
            {
                // Example: extraData {5, 1} gives 5 * GLOBAL_FORCE_COEF, which GetDirection then
                // turns negative.
                triggerArea.GetComponent<AreaEffector2D>().forceMagnitude = data.extraData[0] * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF;
            }
            // A zero force, whether from missing or zero extra data, falls back to the default
            // belt force.
            if (triggerArea.GetComponent<AreaEffector2D>().forceMagnitude == 0)
            {
                triggerArea.GetComponent<AreaEffector2D>().forceMagnitude = GlobalDefine.SceneObjectData.ACCELERATE_BELT_FORCE * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF;
            }
            triggerArea.GetComponent<AreaEffector2D>().forceMagnitude *= GetDirection();
            // Config replaces the result above rather than scaling it, so the direction is applied
            // once here. configData must hold at least one value when it is not null.
            if (configData != null)
            {
                var force = configData[0];
                triggerArea.GetComponent<AreaEffector2D>().forceMagnitude = GetDirection() * force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF;
            }
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        // A reversed belt flips both animation objects and the effect. In the forward case the
        // effect is turned by 180 instead, so each branch sets the orientation it needs.
        if (GetDirection() == -1)
        {
            acceAnimObj.transform.localScale = new Vector3(-1f, 1, 1);
            acceAnimObj.transform.localEulerAngles = new Vector3(0, 180, 0);
            accelerateFx.transform.localEulerAngles = new Vector3(0, 0, 0);
            accelerateFx.transform.localScale = new Vector3(-1, 1, 1);

            normalAnimObj.transform.localScale = new Vector3(-1f, 1, 1);
            normalAnimObj.transform.localEulerAngles = new Vector3(0, 180, 0);

        }
        else
        {

            accelerateFx.transform.localEulerAngles = new Vector3(0, 180, 0);
            accelerateFx.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void SetAccelerateState(bool accelerate)
    {
        if (accelerate == true)
        {
            // The follow effect comes from the object pool and attaches to the figure's Spine
            // transform and rigidbody. It is skipped when no figure exists, but the sound and
            // visuals still switch.
            if (GameplayManager.Instance.GetStickMan() != null)
            {
                Transform bodyPart = GameplayManager.Instance.GetStickMan().GetBody(GlobalDefine.BodyType.Spine.ToString()).transform;
                GameObject followFx = UFObjectsPool.Instance.RequestObject(ResourceManager.EffectsResName.StickManAccBelt.ToString());
                if (followFx.GetComponent<FxScript_FollowTarget>() != null)
                {
                    followFx.GetComponent<FxScript_FollowTarget>().Initial(bodyPart, GameplayManager.Instance.GetStickMan().GetRigidBody());
                }
                UFObjectsPool.Instance.ReplaceObject(followFx, 2);
            }
            AudioManager.Instance.PlayAudio(SoundName.AccBelt.ToString());
            anim.SetBool("Accelerate", true);
            anim.SetBool("Normal", false);
            accelerateFx.SetActive(true);

            normalAnimObj.SetActive(false);
            acceAnimObj.SetActive(true);
        }
        else
        {
            // Switching to normal touches only the belt's own objects, so it can also run during
            // setup and reset.
            anim.SetBool("Normal", true);
            anim.SetBool("Accelerate", false);


            normalAnimObj.SetActive(true);
            acceAnimObj.SetActive(false);

            accelerateFx.SetActive(false);
        }
    }

    protected override void ResetData()
    {
        base.ResetData();
        SetAccelerateState(false);
    }
}
