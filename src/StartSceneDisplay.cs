/*
 * Sets up the start-screen display. Start makes sure the main camera has a GameCamera and places
 * it at a fixed size and position. It then loads the display scene and spawns a random character
 * on a vehicle, both kinematic so they stay still, with the camera following the character.
 * Pressing G calls Launch, which turns on physics for both and launches the vehicle. The form
 * event listener is added in Awake and removed in OnDestroy as a pair.
 */
using UnityEngine;

public class StartSceneDisplay : MonoBehaviour
{
    private StickManBase stickMan;
    private VehicleBase vehicle;

    private SceneBase scene;
    private GameCamera _camera;

    private float stopTimer;

    private bool isDisplaying = false;

    private AreaEffector2D accelerateEffector;

    private static Vector3 CAMERA_POSITION_BG = new Vector3(16.8f, -25.3f, -100f);

    private const float CAMERA_SIZE_BG = 38;
    private const float CAMERA_SIZE_GAME = 10.5f;

    public GlobalDefine.VehicleType _vehicleType;

    private void Awake()
    {
        UFEventCenter.AddListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClosePost, UIFormShowCloseHandler);
        UFSingleton<AudioManager>.Instance.PlayMusic("BGM_City");
    }
    private void OnDestroy()
    {
        UFEventCenter.RemoveListener<UIFormName, bool>(UFGameEvent.UI_OnUIFormShowClosePost, UIFormShowCloseHandler);
    }

    private void UIFormShowCloseHandler(UIFormName uiFormName, bool state)
    {
    }

    private void Start()
    {
        if (Camera.main.GetComponent<GameCamera>() == null)
        {
            Camera.main.gameObject.AddComponent<GameCamera>();
        }
        _camera = Camera.main.GetComponent<GameCamera>();

        // Fixed values are set here in place of the size and position constants.
        _camera.GetComponent<Camera>().orthographicSize = 22f;
        _camera.transform.position = new Vector3(25.9f, -59.9f, -100);

        // LoadScene must run first: the spawn below reads the scene and its effector.
        LoadScene();
        CreateStickManWithVehicle();
    }

    private void CreateCharacterAndLaunch()
    {
    }

    private void Launch()
    {
        // Needs CreateStickManWithVehicle to have run, otherwise stickMan and vehicle are null.
        stickMan.SetKinematic(false);
        vehicle.SetKinematic(false);
        vehicle.Launch(0.7f);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.G))
        {
            Launch();
        }
    }

    private void LoadScene()
    {
        string path = "Prefabs/DisplayScene/DisplayScene";
        GameObject scenePrefab = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>(path);

        scenePrefab.transform.position = Vector3.zero;
        scenePrefab.transform.localScale = Vector3.one;

        scene = scenePrefab.GetComponent<SceneBase>();
        // Requires a child named "SceneObjects" with an AreaEffector2D beneath it; if either is
        // missing, this call or the later force assignment throws.
        accelerateEffector = scene.transform.Find("SceneObjects").GetComponentInChildren<AreaEffector2D>();
    }

    private void CreateStickManWithVehicle()
    {
        // Removes any earlier pair so the method can be called again without duplicates.
        if (stickMan != null) Destroy(stickMan.gameObject);
        if (vehicle != null) Destroy(vehicle.gameObject);

        // The integer Random.Range excludes its upper bound and starts at 1: with Length 5 the
        // result is 1 to 4, never 0.
        GlobalDefine.VehicleType vehicleType = (GlobalDefine.VehicleType)Random.Range(1, (int)GlobalDefine.VehicleType.Length);
        GlobalDefine.CharacterType characterType = (GlobalDefine.CharacterType)UnityEngine.Random.Range(1, (int)GlobalDefine.CharacterType.Length);

        int postureIndex = 1;

        // A type set in the inspector overrides the random vehicle unless it is None; the
        // character stays random.
        if(this._vehicleType != GlobalDefine.VehicleType.None)
        {
            vehicleType = this._vehicleType;
        }

        vehicle = EntityFactory.CreateVehicle(vehicleType);

        if (vehicle.ignoreCollisionWithPlayer)
        {
            // This is a global physics setting for those two layers and is not turned back on in
            // this class.
            Physics2D.IgnoreLayerCollision(
            UnityEngine.LayerMask.NameToLayer("StickManBody"),
            UnityEngine.LayerMask.NameToLayer("Vehicle"), true);
        }

        stickMan = EntityFactory.CreateStickMan(vehicleType, characterType, postureIndex);
        vehicle.transform.position = scene.GetStickManSpawnPosWithVehicle().position;

        stickMan.GetComponent<StickManPosture>().Initial(vehicle,characterType,postureIndex,false);

        //不需要Physics的部分
        stickMan.SetKinematic(true);
        stickMan.SetBodyAngle(true);

        vehicle.SetKinematic(true);

        // The camera is limited to the scene's origin-to-destination range and follows the
        // character.
        _camera.SetRange(scene.GetSceneOrigion(), scene.GetSceneDest());
        _camera.SetTarget(stickMan.transform);

        //加速效应区域
        accelerateEffector.forceMagnitude = vehicle.GetRigidBody().mass * 5;
    }
}
