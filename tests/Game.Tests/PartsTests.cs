/*
 * Tests of single components, mostly built by hand on fresh objects after Play.Fresh, with a few
 * inside a round started by Round.Start. They cover camera shake and pausing, motion on unscaled
 * time, animation speeds, the bend of materials and particles, particle lifetime, mesh combining
 * and the shared mesh cache, tile splines, decals, debug counters, the device upload and version
 * label, panel observers and HUD helpers. Each test drives time only through Engine.Step and
 * Engine.Frame, so every check falls at a known moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CameraAndMotionTests
{
    [Fact]
    public void TheCameraShakesBrieflyAndStopsOnPause()
    {
        Round.Start();
        CameraShake shake = Play.Get<CameraShake>("CameraRig");
        Quaternion rest = shake.transform.localRotation;
        shake.QuickShake(0.4f);
        Engine.Step(0.2f);
        // Still moving 0.2 seconds into a 0.4 second shake, and back at rest once 0.5 seconds have
        // passed.
        Assert.NotEqual(rest, shake.transform.localRotation);
        Engine.Step(0.3f);
        Assert.Equal(rest, shake.transform.localRotation);
        shake.StartShake();
        Engine.Step(0.2f);
        // The pause resets the rotation at once, and a further step shows that it stays at rest.
        Play.Click("btnPause");
        Assert.Equal(rest, shake.transform.localRotation);
        Engine.Step(0.2f);
        Assert.Equal(rest, shake.transform.localRotation);
    }

    [Fact]
    public void MotionScriptsMoveOnRealOrScaledTime()
    {
        Play.Fresh();
        GameObject go = new GameObject("Motion");
        go.AddComponent<SpinningLoadingIndicator>();
        GameObject head = new GameObject("Head");
        head.AddComponent<TeddyHeadBob>();
        // The time scale is 0, yet both objects turn during the 0.5 seconds, so they move on real
        // time. The ranges allow for step slack.
        Time.timeScale = 0f;
        Engine.Step(0.5f);
        Assert.InRange(go.transform.localEulerAngles.z, 70f, 100f);
        Assert.InRange(head.transform.localEulerAngles.x, 10f, 17f);

        Animation idle = new GameObject("Idle").AddComponent<Animation>();
        idle.clip = new AnimationClip { name = "idle" };
        idle.gameObject.AddComponent<ScaleAnimSpeed>().newSpeed = 0.5f;
        Animation run = new GameObject("Run").AddComponent<Animation>();
        run.clip = new AnimationClip { name = "run" };
        ScaleAnimSpeed scale = run.gameObject.AddComponent<ScaleAnimSpeed>();
        // Only the listed clips are changed. The name with no clip is skipped: no exception is
        // recorded, and no state is created for it.
        scale.clipsToScale = new[] { "run", "missing" };
        scale.newSpeed = 2f;
        Engine.Frame();
        Assert.Empty(Engine.Exceptions);
        // Without a clip list, the clip named "idle" still gets the new speed.
        Assert.Equal(0.5f, idle["idle"].speed);
        Assert.Equal(2f, run["run"].speed);
        Assert.Null(run["missing"]);
    }

    [Fact]
    public void TheRoadBendMovesMaterialsAndParticles()
    {
        Play.Fresh();
        GameObject cam = new GameObject("Cam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(20f, 0f, 0f);
        GameObject go = new GameObject("Bent");
        Renderer renderer = go.AddComponent<Renderer>();
        go.AddComponent<UpdateMaterialBend>();
        ParticlesBendUpdate bend = go.AddComponent<ParticlesBendUpdate>();
        // These settings are static. The lines at the end of the test put them back so that later
        // tests see no bend.
        TurningManager.type = 1;
        TurningManager.cStr = 0.01f;
        TurningManager.action = TurningManager.CurrentAction.Hill;
        Engine.Frame();
        bend.ExecArb();
        // For a camera 20 units away with strength 0.01 in Hill mode, ExecArb places the object at
        // y = 0.2.
        Assert.Equal(0.2f, go.transform.position.y, 4);
        TurningManager.type = 0;
        TurningManager.cStr = 0f;
        TurningManager.action = TurningManager.CurrentAction.None;
    }

    [Fact]
    public void ParticlesPlayThenSwitchThemselvesOffAndReport()
    {
        Play.Fresh();
        GameObject go = new GameObject("Effect");
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ps.duration = 0.5f;
        ParticleHelper helper = go.AddComponent<ParticleHelper>();
        go.AddComponent<ParticleChildDestroyer>();
        Engine.Frame();
        // The object switches itself off on its first frame and waits to be played.
        Assert.False(go.activeSelf);
        bool finished = false;
        // ActivateAndPlay turns on the object, the system and its renderer. The 0.5 second
        // duration has run out within the 0.6 second step, so the callback has fired and the
        // object is off again.
        helper.ActivateAndPlay(() => finished = true);
        Assert.True(go.activeSelf && ps.isPlaying && ps.renderer.enabled);
        Engine.Step(0.6f);
        Assert.True(finished);
        Assert.False(go.activeSelf);
    }
}

public class MeshTests
{
    /// <summary>
    /// Adds a child at a local position with a renderer and a two-vertex mesh named "Quad", the
    /// name the mesh cache keys on.
    /// </summary>
    private static MeshFilter Child(GameObject parent, string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        go.AddComponent<MeshRenderer>();
        MeshFilter filter = go.AddComponent<MeshFilter>();
        filter.sharedMesh = new Mesh { name = "Quad", vertices = new[] { Vector3.zero, Vector3.right }, triangles = new[] { 0, 1, 0 } };
        return filter;
    }

    [Fact]
    public void TheCombinerJoinsItsChildrensMeshesInPlace()
    {
        Play.Fresh();
        GameObject parent = new GameObject("Combined");
        // The parent stays inactive until both children and its own position are set, and the
        // combine happens on the frame after activation.
        parent.SetActive(false);
        parent.AddComponent<MeshCombiner>();
        MeshFilter a = Child(parent, "A", Vector3.zero);
        Child(parent, "B", new Vector3(0f, 5f, 0f));
        parent.transform.position = new Vector3(1f, 0f, 0f);
        parent.SetActive(true);
        Engine.Frame();
        Mesh mesh = parent.GetComponent<MeshFilter>().mesh;
        // Vertices are placed in world space: the parent's x of 1 shifts A to (1,0,0),(2,0,0), and
        // B's y of 5 gives (1,5,0),(2,5,0). B's indices are offset by A's two vertices, giving
        // 2,3,2.
        Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 5, 0), new Vector3(2, 5, 0) }, mesh.vertices);
        Assert.Equal(new[] { 0, 1, 0, 2, 3, 2 }, mesh.triangles);
        Assert.False(a.renderer.enabled);
        // Combining again must give the same vertices, with no second offset, and the parent
        // renderer stays on while child A's is off.
        parent.GetComponent<MeshCombiner>().Combine();
        Assert.Equal(mesh.vertices, parent.GetComponent<MeshFilter>().mesh.vertices);
        Assert.True(parent.renderer.enabled);
    }

    [Fact]
    public void MeshesOfOneNameShareOneCachedCopy()
    {
        Play.Fresh();
        // Created first so that MeshMemManager.instance exists when the objects register.
        new GameObject("MeshMemManager").AddComponent<MeshMemManager>();
        GameObject root = new GameObject("Rocks");
        MeshManageObject first = Child(root, "Rock1", Vector3.zero).gameObject.AddComponent<MeshManageObject>();
        MeshManageObject second = Child(root, "Rock2", Vector3.zero).gameObject.AddComponent<MeshManageObject>();
        first.Init();
        second.Init();
        first.Activate();
        second.Activate();
        Assert.Same(first.filter.mesh, second.filter.mesh);
        Assert.Same(MeshMemManager.instance.GetMeshReference("Quad"), first.filter.mesh);
        // Deactivating one user keeps the shared copy for the other. Destroying the last user then
        // removes the "Quad" entry from the cache.
        second.Deactivate();
        Engine.Frame();
        Assert.True(first.filter.mesh != null);
        UnityEngine.Object.Destroy(first.gameObject);
        Engine.Frame();
        Assert.Null(MeshMemManager.instance.GetMeshReference("Quad"));
    }

    [Fact]
    public void ATileRebuildsItsSplineForEachShape()
    {
        Round.Start();
        CustomTile tile = Play.Get<CustomTile>("Tile1");
        tile.RebuildShape(CustomTile.ShapeType.StraightHilly, new Vector2(0.5f, 0.5f), true);
        // The list is read once. Reading it again after the second rebuild shows that the rebuild
        // changes this same list in place.
        List<MegaKnot> knots = tile.m_mShape.splines[0].knots;
        Assert.Equal(new Vector3(10f, -1.5f, 0f), knots[1].p);
        Assert.Equal(new Vector3(30f, -2f, 0f), knots[3].p);
        Assert.NotEqual(knots[2].p, knots[2].outvec);
        tile.RebuildShape(CustomTile.ShapeType.CurveLeft);
        // Knots lie 10 units apart in x. After CurveLeft the last knot has its in-handle on the
        // point itself.
        Assert.Equal(new Vector3(40f, 0f, 0f), knots[4].p);
        Assert.Equal(knots[4].p, knots[4].invec);
    }

    [Fact]
    public void DecalsArePlacedAtTheirHeightAndFreedAfterTheirTime()
    {
        Play.Fresh();
        DecalPool pool = new GameObject("Decals").AddComponent<DecalPool>();
        pool.defaultY = 0.1f;
        pool.decals = new[] { new DecalPool.DecalHolder { holder = new GameObject("Decal") } };
        // Only x and z are kept; y is replaced by defaultY.
        pool.SetDecal(new Vector3(3f, 9f, 4f), 1f);
        Assert.Equal(new Vector3(3f, 0.1f, 4f), pool.decals[0].holder.transform.position);
        // With the pool's only holder busy, the second request leaves the first decal where it is.
        // After its 1 second the holder is marked free.
        pool.SetDecal(new Vector3(7f, 0f, 0f), 1f);
        Assert.Equal(3f, pool.decals[0].holder.transform.position.x);
        Engine.Step(1.1f);
        Assert.False(pool.decals[0].isUsed);
    }
}

public class DebugToolTests
{
    [Fact]
    public void FrameRateCountersShowTheRate()
    {
        Play.Fresh();
        GameObject go = new GameObject("Fps");
        FPS fps = go.AddComponent<FPS>();
        FPSngui ngui = go.AddComponent<FPSngui>();
        ngui.label = go.AddComponent<UILabel>();
        // The click message and 0.6 seconds of stepping give both counters a reading of 30.
        go.SendMessage("OnClick");
        Engine.Step(0.6f);
        Assert.Equal(30.0, fps.totalFPS, 1);
        Assert.Equal("30", ngui.label.text);
    }

    [Fact]
    public void TheMemoryProfilerListsMeshesOnItsKey()
    {
        Play.Fresh();
        new GameObject("Rock").AddComponent<MeshFilter>().name = "Rock";
        new GameObject("Profiler").AddComponent<MemoryProfiler>();
        Input.SetKey(KeyCode.M, true);
        // Holding M past a second makes the profiler write to standard error, which Play.Log
        // captures. The one MeshFilter gives the count of 1.
        string log = Play.Log(() => Engine.Step(1.1f));
        Input.SetKey(KeyCode.M, false);
        Assert.Contains("Meshes found: 1", log);
    }

    [Fact]
    public void DeviceFiguresAreSentToTheServerAndTheVersionIsShown()
    {
        using (FileServer server = Play.Server())
        {
            Play.Online(server.Url, () =>
            {
                Play.Fresh();
                GameObject go = new GameObject("Device");
                // Built inactive so that both components are set up before activation. The upload
                // happens while the server address is set by Play.Online.
                go.SetActive(false);
                go.AddComponent<SendDeviceInfo>().sendDeviceData = true;
                go.AddComponent<UILabel>();
                go.AddComponent<VersionNo>();
                go.SetActive(true);
                Engine.Step(0.2f);
                Assert.Equal("v1.1.0", go.GetComponent<UILabel>().text);
            });
            string sent = File.ReadAllText(Path.Combine(server.UploadFolder, SystemInfo.deviceUniqueIdentifier + ".txt"));
            // The upload is stored under the device's id and starts with the graphics memory, the
            // fill rate and then the CPU count.
            Assert.StartsWith("VRAM" + SystemInfo.graphicsMemorySize + "FillRate" + SystemInfo.graphicsPixelFillrate + "CPUCount", sent);
        }
    }
}

public class PanelHelperTests
{
    [Fact]
    public void PanelObserversHearTheStateOnTheNextFrame()
    {
        Play.Fresh();
        GameObject panel = new GameObject("Panel");
        panel.AddComponent<PanelActiveUtil>();
        GameObject child = new GameObject("Button");
        child.transform.parent = panel.transform;
        child.AddComponent<LeaderboardsButton>();
        var heard = new List<bool>();
        PanelActiveUtil.AddObserver(child, heard.Add);
        // Registered twice, yet only one value is heard each time.
        PanelActiveUtil.AddObserver(child, heard.Add);
        Engine.Frame();
        heard.Clear();
        panel.SetActive(false);
        // Off and back on within one frame is reported once, on the next frame, as the final state
        // only.
        panel.SetActive(true);
        Engine.Frame();
        Assert.Equal(new[] { true }, heard);
        panel.SetActive(false);
        Engine.Frame();
        panel.SetActive(true);
        Engine.Frame();
        Assert.Equal(new[] { true, false, true }, heard);
        heard.Clear();
        UIPanelHelper helper = child.AddComponent<UIPanelHelper>();
        helper.visibilityChanged += heard.Add;
        // Hiding turns the child off, toggling the parent does not bring it back, and the event
        // reports false and then true.
        helper.Hide();
        Assert.False(child.activeSelf);
        panel.SetActive(false);
        panel.SetActive(true);
        Assert.False(child.activeSelf);
        helper.Show();
        Assert.Equal(new[] { false, true }, heard);
    }

    [Fact]
    public void ListenersHudLabelsAndScoreTextFollowTheirObjects()
    {
        Round.Start();
        KeychainPrefs.SetInt("bestScore", 77);
        GameObject score = new GameObject("Best");
        score.AddComponent<UILabel>();
        score.AddComponent<UIShowScoreTextcs>();
        // The label shows the saved best score as soon as the component is added.
        Assert.Equal("77", score.GetComponent<UILabel>().text);
        GameObject target = Build.Obj("Target");
        Build.Finish();
        // The target is 6 units ahead of the truck. The HUD follows it with z fixed at 0.
        target.transform.position = Truck.instance.transform.position + new Vector3(0f, 0f, 6f);
        UnitHUD hud = new GameObject("UnitHud").AddComponent<UnitHUD>();
        hud.target = target.transform;
        UILabel text = Build.Label("Text", hud.gameObject);
        hud.Activate(true);
        Engine.Frame();
        Assert.Equal(0f, hud.transform.position.z);
        // After the target moves 1000 up and the HUD is activated again, the text label is
        // disabled.
        target.transform.position += new Vector3(0f, 1000f, 0f);
        Engine.Frame();
        hud.Activate(false);
        hud.Activate(true);
        Engine.Frame();
        Assert.False(text.enabled);
        UnityEngine.Object.Destroy(target);
        // The HUD destroys itself within 0.1 seconds of its target being destroyed.
        Engine.Step(0.1f);
        Assert.True(hud == null);
        GameObject receiver = Build.Obj("Receiver");
        GameObject listener = Build.Obj("Listener", null, false);
        listener.AddComponent<SetActiveRecursiveListener>().Targets = new[] { receiver };
        UIActive active = receiver.AddComponent<UIActive>();
        active.activeObj = listener;
        active.IsState = true;
        Build.Finish();
        // Clicking the receiver leaves the listener, which was built inactive, still inactive.
        receiver.SendMessage("OnClick");
        Assert.False(listener.activeSelf);
    }
}
