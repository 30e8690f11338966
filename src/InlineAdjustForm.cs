/*
 * Popup for editing tuning values held in GlobalDefine.GameConfig while the game runs. Each
 * Transform field is a container whose child InputField holds one number, with separate x, y and z
 * containers for vector values. Start copies the current config into the fields once, and OnClose
 * parses every field and writes the results back, so edits take effect only when the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class InlineAdjustForm : UnityFramework.UI.UIFormBase
{
    public Transform force_h;
    public Transform force_v;
    public Transform fracture_force;
    public Transform slow_time_x;
    public Transform slow_time_y;
    public Transform slow_time_z;
    public Transform shake_time_x;
    public Transform shake_time_y;
    public Transform shake_time_z;
    public Transform shake_power_x;
    public Transform shake_power_y;
    public Transform shake_power_z;
    public Transform effect_time_x;
    public Transform effect_time_y;
    public Transform effect_time_z;

    #region 生命周期
    private void Awake()
    {
        uiFormName = UIFormName.InlineAdjustForm;
        uiFormType = UnityFramework.UI.UIFormType.Popup;
        closeByBlock = true;
        OnAwake();
    }

    // Use this for initialization
    void Start ()
    {
        OnStart();

        this.SetValue(force_h, GlobalDefine.GameConfig.LAUNCH_FORCE.x);
        this.SetValue(force_v, GlobalDefine.GameConfig.LAUNCH_FORCE.y);
        this.SetValue(fracture_force, GlobalDefine.GameConfig.FRACTURE_FORCE);
        this.SetValue(slow_time_x, slow_time_y, slow_time_z, GlobalDefine.GameConfig.FRACTURE_SLOW_TIME);
        this.SetValue(shake_time_x, shake_time_y, shake_time_z, GlobalDefine.GameConfig.SHAKE_CAMERA_TIME);
        this.SetValue(shake_power_x, shake_power_y, shake_power_z, GlobalDefine.GameConfig.SHAKE_CAMERA_POWER);
        this.SetValue(effect_time_x, effect_time_y, effect_time_z, GlobalDefine.GameConfig.FRACTURE_EFFECT_DURATION);

    }

    protected override void OnClose()
    {
        base.OnClose();

        // Only x and y can be edited; the z of LAUNCH_FORCE is always written as 0.
        GlobalDefine.GameConfig.LAUNCH_FORCE = new Vector3(this.GetValue(force_h), this.GetValue(force_v), 0);
        GlobalDefine.GameConfig.FRACTURE_FORCE = this.GetValue(fracture_force);
        GlobalDefine.GameConfig.FRACTURE_SLOW_TIME = this.GetValue(slow_time_x, slow_time_y, slow_time_z);
        GlobalDefine.GameConfig.SHAKE_CAMERA_TIME = this.GetValue(shake_time_x, shake_time_y, shake_time_z);
        GlobalDefine.GameConfig.SHAKE_CAMERA_POWER = this.GetValue(shake_power_x, shake_power_y, shake_power_z);
        GlobalDefine.GameConfig.FRACTURE_EFFECT_DURATION = this.GetValue(effect_time_x, effect_time_y, effect_time_z);
    }
    #endregion

    /// <summary>
    /// Any failure, such as text that float.Parse rejects or a container without an InputField,
    /// yields 0 instead of throwing. Parsing here and the ToString calls in SetValue both use the
    /// current culture, so a value shown by SetValue parses back to the same number.
    /// </summary>
    private float GetValue(Transform tran)
    {
        try
        {
            return float.Parse(tran.GetComponentInChildren<InputField>().text);
        }
        catch
        {
            return 0;
        }
    }
	/// <summary>
	/// If any of the three fields fails to parse, only that component becomes zero.
	/// </summary>
	private Vector3 GetValue(Transform tran_x, Transform tran_y, Transform tran_z)
	{
        try
        {
            return new Vector3(float.Parse(tran_x.GetComponentInChildren<InputField>().text),
                               float.Parse(tran_y.GetComponentInChildren<InputField>().text),
                               float.Parse(tran_z.GetComponentInChildren<InputField>().text));
        }
        catch
        {
            return new Vector3(this.GetValue(tran_x), this.GetValue(tran_y), this.GetValue(tran_z));
        }
	}

    /// <summary>
    /// Failures are swallowed, leaving the field's text as it was.
    /// </summary>
    private void SetValue(Transform tran, float value)
	{
		try
		{
            tran.GetComponentInChildren<InputField>().text = value.ToString();
		}
		catch
		{
		}
	}
	/// <summary>
	/// One try covers all three assignments, so if the x container lacks an InputField, y and z are
	/// not set either.
	/// </summary>
	private void SetValue(Transform tran_x, Transform tran_y, Transform tran_z, Vector3 value)
	{
		try
		{
            tran_x.GetComponentInChildren<InputField>().text = value.x.ToString();
            tran_y.GetComponentInChildren<InputField>().text = value.y.ToString();
            tran_z.GetComponentInChildren<InputField>().text = value.z.ToString();
		}
		catch
		{
		}
	}
}
