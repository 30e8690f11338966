/*
 * Tests game classes in a running game: body angle limits read from a table and turned over for
 * mirrored transforms, scene object holders that spawn their objects on the first frame, and the
 * camera following a target inside a box. Holder builds a holder under a scene root, with the type
 * name and data that the spawned object is expected to receive.
 */
using UnityEngine;
using Xunit;

public class GameClassTests : RunningGame
{
    static SceneObjectHolder Holder(Transform scene, string type, int id, Vector3 position)
    {
        GameObject go = new GameObject("Holder_" + type);
        go.transform.SetParent(scene);
        go.transform.position = position;
        SceneObjectHolder holder = go.AddComponent<SceneObjectHolder>();
        holder._type = type;
        holder.data = new SceneObjectData { id = id };
        return holder;
    }

    [Fact]
    public void BodyAngleLimitsComeFromTheTableAndTurnOverWhenMirrored()
    {
        Transform root = new GameObject("StickMan").transform;
        Transform leg = new GameObject("Leg_Left_1").transform;
        leg.SetParent(root);
        // Leg_Left_1's limits are -145 to 5. The second call asks for Arm_Left_2 with the same
        // transform, so the name argument picks the table row.
        Assert.Equal(new float[] { -145, 5 }, EntityFactory.GetBodyAngleLimits(leg, null, "Leg_Left_1"));
        Assert.Equal(new float[] { -3, -60 }, EntityFactory.GetBodyAngleLimits(leg, null, "Arm_Left_2"));

        // Mirroring the root negates and swaps the limits: -145..5 becomes -5..145.
        root.localScale = new Vector3(-1, 1, 1);
        Assert.Equal(new float[] { -5, 145 }, EntityFactory.GetBodyAngleLimits(leg, null, "Leg_Left_1"));
        // Mirroring the leg as well cancels the root's flip.
        leg.localScale = new Vector3(-1, 1, 1);
        Assert.Equal(new float[] { -145, 5 }, EntityFactory.GetBodyAngleLimits(leg, null, "Leg_Left_1"));
    }

    [Fact]
    public void SceneObjectHolderSpawnsItsObjectInPlaceUnlessTheStarIsCollected()
    {
        Transform scene = new GameObject("Scene").transform;
        SceneObjectHolder cat = Holder(scene, "Cat", 2, new Vector3(3, 4, 0));
        // The save call for star 5 keeps its holder from spawning, so only star 6 appears.
        UFSingleton<GameDataManager>.Instance.SaveStarSpawnState(0, 5);
        Holder(scene, "Star", 5, Vector3.zero);
        Holder(scene, "Star", 6, Vector3.zero);
        EngineHost.Step();

        SceneObjectBase[] spawned = scene.GetComponentsInChildren<SceneObjectBase>();
        Assert.Equal(new[] { SceneObjectType.Cat, SceneObjectType.Star }, System.Array.ConvertAll(spawned, p => p.sceneObjectType));
        // The cat sits at its holder's position, under the scene, sharing the holder's data.
        Assert.Equal((new Vector3(3, 4, 0), scene, cat.data), (spawned[0].transform.position, spawned[0].transform.parent, spawned[0].data));
        Assert.Equal(6, spawned[1].data.id);

        spawned[0].DestroySelf();
        EngineHost.Step();
        // Unity's == reports the object as null once the frame has destroyed it.
        Assert.True(spawned[0] == null);
    }

    [Fact]
    public void CameraFollowsItsTargetWithinTheSceneBox()
    {
        Camera camera = Camera.main;
        GameCamera gameCamera = camera.gameObject.AddComponent<GameCamera>();
        // Orthographic size 9 gives a half-height of 9. The clamped position below implies a
        // half-width of 16.
        camera.orthographicSize = 9;
        camera.transform.position = new Vector3(0, 0, -100);
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(50, 20, 0);
        gameCamera.SetRange(new Vector2(0, 0), new Vector2(100, 40));
        gameCamera.SetTarget(target);

        EngineHost.Step();
        Assert.Equal(new Vector3(50, 20, -100), camera.transform.position);
        target.position = new Vector3(-30, 100, 0);
        EngineHost.Step();
        // The target at (-30,100) is clamped: x to 0 + 16 = 16 and y to 40 - 9 = 31.
        Assert.Equal(new Vector3(16, 31, -100), camera.transform.position);

        gameCamera.SetRange(new Vector2(0, 0), new Vector2(20, 10));
        EngineHost.Step();
        // A 20×10 box is smaller than the view, so the camera sits at its centre, (10,5).
        Assert.Equal(new Vector3(10, 5, -100), camera.transform.position);
    }
}
