/*
 * Builds culling grids, occlusion blocks, graphics presets, an object pool, build descriptors and
 * developer tools by hand, then steps or runs the scene and asserts on renderers, active flags and
 * render settings. The culling tests share the parts field, which Grid fills and Shown reads back
 * as names. Character places a CharacterController tagged character, and the corner test shows
 * that only such an object changes which parts are shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Jobs 28, 29, 31, 32, 33: culling, graphics presets, the pool, build preparation, developer tools.</summary>
    public class SceneToolsTests : GameTest
    {
        /// <summary>
        /// Fixed colours for the light presets, compared by value against RenderSettings and the
        /// lamp.
        /// </summary>
        static readonly Color blue = new Color(0, 0, 1, 1), gray = new Color(.5f, .5f, .5f, 1), yellow = new Color(1, 1, 0, 1);
        /// <summary>
        /// Indexed [row, column]. Shown walks it row by row, which fixes the order of the names it
        /// returns.
        /// </summary>
        CullingPart[,] parts = new CullingPart[3, 3];

        /// <summary>A 3 by 3 grid of 10 m parts (row r at z = 10r, column c at x = 10c) on a floor; Start runs.</summary>
        void Grid()
        {
            Driver.Build(() =>
            {
                CullingManager cm = Make<CullingManager>("Culling");
                cm.partsMatrix.rows = new CullingManager.Row[3];
                for (int r = 0; r < 3; r++)
                {
                    cm.partsMatrix.rows[r].columns = new CullingManager.Column[3];
                    for (int c = 0; c < 3; c++)
                    {
                        // Each name ends in its row digit and then its column digit, and Shown
                        // reads these back with Substring(4): Part12 becomes "12".
                        CullingPart p = parts[r, c] = Make<CullingPart>("Part" + r + c);
                        p.transform.position = new Vector3(10 * c, 0, 10 * r);
                        BoxCollider box = p.gameObject.AddComponent<BoxCollider>();
                        box.size = new Vector3(10, 10, 10);
                        // The trigger boxes are 10 m wide and centred on each part, so the nine
                        // parts tile x and z from -5 to 25 without overlapping.
                        box.isTrigger = true;
                        p.meshes = new[] { p.gameObject.AddComponent<MeshRenderer>() };
                        p.objectsToDeactive = new[] { new GameObject("Props" + r + c) };
                        cm.partsMatrix.rows[r].columns[c].part = p;
                    }
                }
                // The floor gives SimpleMove ground to rest on.
                Make<BoxCollider>("Floor").size = new Vector3(100, 1, 100);
            });
            Driver.Step();
        }

        static CharacterController Character(Vector3 at)
        {
            CharacterController cc = Make<CharacterController>("Player");
            cc.gameObject.tag = "character";
            cc.transform.position = at;
            return cc;
        }

        string Shown()
        {
            string s = "";
            foreach (CullingPart p in parts)
                if (p.shown && p.meshes[0].enabled && p.objectsToDeactive[0].activeSelf)
                    s += p.name.Substring(4) + " ";
            return s.Trim();
        }

        [Fact]
        public void Job28_WalkingIntoPartShowsItAndFourNeighbours()
        {
            Grid();
            // The point (0, 1.5, 10) lies in part 10, that is row 1, column 0. Part 10 shows with
            // its in-grid neighbours 00, 20 and 11, while column -1 does not exist.
            CharacterController cc = Character(new Vector3(0, 1.5f, 10));
            Driver.Run(0.1f);
            Assert.Equal("00 10 11 20", Shown());
            // Moving along x carries the character into part 11 (x from 5 to 15), which then shows
            // with 01, 10, 12 and 21.
            for (int i = 0; i < 120; i++) { cc.SimpleMove(new Vector3(5, 0, 0)); Driver.Step(); }
            Assert.Equal("01 10 11 12 21", Shown());
        }

        [Fact]
        public void CornerPart_ShowsOnlyNeighboursInGrid_OnlyCharacterCulls()
        {
            Grid();
            Rigidbody ball = Make<Rigidbody>("Ball");
            ball.gameObject.AddComponent<BoxCollider>();
            ball.transform.position = new Vector3(0, 1.5f, 0);
            // With no character present, all nine parts stay shown even though the ball's collider
            // sits in part 00.
            Driver.Run(0.1f);
            Assert.Equal(9, Shown().Split(' ').Length);
            // The point (20, 1.5, 0) lies in the corner part 02, so only its in-grid neighbours 01
            // and 12 join it.
            Character(new Vector3(20, 1.5f, 0));
            Driver.Run(0.1f);
            Assert.Equal("01 02 12", Shown());
        }

        [Fact]
        public void CullObjects_KeepsOnlyListed()
        {
            CullingManager cm = Make<CullingManager>("Culling");
            GameObject a = new GameObject("A"), b = new GameObject("B"), c = new GameObject("C");
            c.SetActive(false);
            cm.allParts = new[] { a, b, c };
            // cullObjects activates exactly the listed objects and deactivates all others: c goes
            // from inactive to active, and a and b are switched off.
            cm.cullObjects(new[] { c });
            Assert.Equal(new[] { false, false, true }, cm.allParts.Select(o => o.activeSelf));
        }

        [Fact]
        public void OCBlocks_ShowCurrentHideWhatOnlyPreviousShowed()
        {
            OCMain oc = Make<OCMain>("OC");
            MeshRenderer onlyA = Make<MeshRenderer>("OnlyA"), shared = Make<MeshRenderer>("Shared"), onlyB = Make<MeshRenderer>("OnlyB");
            GameObject propA = new GameObject("PropA"), propB = new GameObject("PropB");
            // Builds a 10 m trigger block that is linked to oc and owns the given meshes and one
            // prop.
            OCBlock Block(float x, GameObject prop, params Renderer[] meshes)
            {
                OCBlock block = Make<OCBlock>("Block");
                block.transform.position = new Vector3(x, 0, 0);
                BoxCollider box = block.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(10, 10, 10);
                box.isTrigger = true;
                block.ocMain = oc;
                block.meshes.AddRange(meshes);
                block.objectsToDeactive.Add(prop);
                return block;
            }
            // Both blocks hold shared, so moving from a to b must leave it on while switching
            // onlyA off and onlyB on.
            OCBlock a = Block(0, propA, onlyA, shared), b = Block(10, propB, shared, onlyB);
            onlyB.enabled = false;
            // Block b's own renderer and prop start off, so the move itself has to turn them on.
            propB.SetActive(false);
            Make<BoxCollider>("Floor").size = new Vector3(100, 1, 100);
            CharacterController cc = Character(new Vector3(0, 1.5f, 0));
            Driver.Run(0.1f);
            // Entering the first block sets curBlock and leaves prevBlock null.
            Assert.True(oc.curBlock == a && oc.prevBlock == null);
            cc.transform.position = new Vector3(10, 1.5f, 0);
            Driver.Run(0.1f);
            Assert.True(oc.curBlock == b && oc.prevBlock == a);
            Assert.Equal(new[] { false, true, true }, new[] { onlyA.enabled, shared.enabled, onlyB.enabled });
            Assert.True(!propA.activeSelf && propB.activeSelf);
        }

        [Fact]
        public void Job29_QualityAndLightPresets()
        {
            GraphicsManager gm = Make<GraphicsManager>("Graphics");
            Material wall = new Material(new Shader()), low = new Material(new Shader()), high = new Material(new Shader());
            high.mainTexture = new Texture();
            high.color = Color.magenta;
            gm.materialPresets = new[] { new GraphicsManager.MaterialPreset { originalMaterial = wall, levels = new[] { low, high } } };
            // Quality preset 0 selects material level 1, so SetQuality(0) copies high's shader,
            // texture and colour into the wall material itself.
            gm.qualityPresets = new[] { new GraphicsManager.QualityPreset { materialsLevelIndex = 1 }, new GraphicsManager.QualityPreset() };
            gm.SetQuality(0);
            Assert.True(wall.shader == high.shader && wall.mainTexture == high.mainTexture && wall.color == Color.magenta);

            Light lamp = Make<Light>("Lamp");
            GameObject moon = new GameObject("Moon"), sun = new GameObject("Sun");
            gm.lightPresets = new[]
            {
                new GraphicsManager.LightPreset { ambientColor = blue, ambientIntensity = 0.3f, fog = true, fogColor = gray, fogStartDistance = 2, fogEndDistance = 20,
                    changingLights = new[] { new GraphicsManager.LightObjectSettings { light = lamp, color = yellow, intensity = 2 } }, exclusiveObjects = new[] { moon } },
                new GraphicsManager.LightPreset { ambientColor = Color.white, ambientIntensity = 1, exclusiveObjects = new[] { sun } },
            };
            // Preset 0 sets flat ambient, fog, the lamp's colour and intensity, and activates its
            // exclusive object moon.
            gm.SetLight(0);
            Assert.True(RenderSettings.ambientMode == AmbientMode.Flat && RenderSettings.ambientLight == blue && RenderSettings.ambientIntensity == 0.3f);
            Assert.True(RenderSettings.fog && RenderSettings.fogColor == gray && RenderSettings.fogStartDistance == 2 && RenderSettings.fogEndDistance == 20);
            Assert.True(lamp.color == yellow && lamp.intensity == 2 && moon.activeSelf);
            // Switching to preset 1 turns fog off, sets white ambient, deactivates moon and
            // activates sun.
            gm.SetLight(1);
            Assert.True(!RenderSettings.fog && RenderSettings.ambientLight == Color.white && !moon.activeSelf && sun.activeSelf);
        }
            [Fact]
        public void Job31_PoolSpawnsDespawnsAndReuses()
        {
            Pool pool = null;
            Driver.Build(() =>
            {
                PoolObject bullet = Make<PoolObject>("bullet");
                bullet.AssignVariables();
                // The template is prepared and deactivated before the pool starts. The pool keys
                // it by its object name, bullet.
                bullet.gameObject.SetActive(false);
                pool = Make<Pool>("Pool");
                pool.objects = new[] { new Pool.objectDetails { m_object = bullet, amount = 2 } };
            });
            Driver.Step();
            Pool.objectDetails d = pool.objectsDictionary["bullet"];
            // Start gives each entry a holder with three child groups in this order: ready,
            // spawned and quarantined. With amount 2, two inactive copies wait in the ready group.
            Assert.Equal("Ready to spawn Spawned Quarantined", string.Join(" ", Enumerable.Range(0, 3).Select(i => d.holder.GetChild(i).name)));
            Assert.True(d.readyToSpawnObjects.Count == 2 && d.holder.GetChild(0).childCount == 2 && !d.readyToSpawnObjects[0].gameObject.activeSelf);
            bool ran = false;
            // spawn takes a ready copy, moves it under the spawned group, applies the position and
            // Euler rotation, and runs the callback.
            PoolObject one = pool.spawn("bullet", new Vector3(1, 2, 3), null, false, new Vector3(0, 90, 0), () => ran = true);
            Assert.True(ran && one.gameObject.activeSelf && one.transform.parent == d.holder.GetChild(1));
            Assert.True(one.transform.position == new Vector3(1, 2, 3) && one.transform.eulerAngles == new Vector3(0, 90, 0));
            Transform gun = Make<Transform>("Gun");
            gun.position = new Vector3(5, 0, 0);
            PoolObject two = pool.spawn("bullet", Vector3.one, gun);
            // This third spawn exceeds amount 2 but still succeeds, and three distinct objects end
            // up in spawnedObjects.
            PoolObject three = pool.spawn("bullet", Vector3.zero);
            // With a parent the position is local: gun at (5, 0, 0) plus (1, 1, 1) puts the bullet
            // at (6, 1, 1).
            Assert.True(two.transform.parent == gun && two.transform.position == new Vector3(6, 1, 1));
            Assert.Equal(3, d.spawnedObjects.Distinct().Count());
            // despawn deactivates the object, moves it back under the ready group and makes it the
            // only entry in the ready list.
            pool.despawn(one.transform);
            Assert.True(!one.gameObject.activeSelf && one.transform.parent == d.holder.GetChild(0) && d.readyToSpawnObjects.Single() == one);
            // A second despawn of the same object only logs and leaves both lists unchanged, with
            // one ready and two spawned.
            pool.despawn(one.transform);
            Assert.True(Logged("already despawned") && d.readyToSpawnObjects.Count == 1 && d.spawnedObjects.Count == 2);
        }

        [Fact]
        public void Job32_BuildPreparation()
        {
            BinaryBuilder bb = Make<BinaryBuilder>("Builder");
            bb.home = bb.chapter1 = bb.chapter3 = bb.gearVR = true;
            int pre = 0;
            bb.preBuildInvokes.AddListener(() => pre++);
            // The flags home, chapter1, chapter3 and gearVR give three scene paths in fixed order
            // and a name ending in GVR_Chapter1_Chapter3Test. Home adds a scene but adds nothing
            // to the name.
            bb.prepareBuild();
            Assert.Equal(new[] { "Assets/5_Scenes/home.unity", "Assets/5_Scenes/chapter1.unity", "Assets/5_Scenes/chapter3.unity" }, bb.scenes);
            Assert.EndsWith("GVR_Chapter1_Chapter3Test", bb.buildName);
            bb.home = bb.chapter1 = bb.gearVR = false;
            bb.chapter2 = bb.finalBuild = true;
            bb.prepareBuild();
            // prepareBuild is called twice to show that it rebuilds its lists rather than
            // appending: the scenes stay two long. With finalBuild the name drops Test, the path
            // becomes /finals/finals, and preBuildInvokes fires once per call, three times in all.
            bb.prepareBuild();
            Assert.Equal(new[] { "Assets/5_Scenes/chapter2.unity", "Assets/5_Scenes/chapter3.unity" }, bb.scenes);
            Assert.True(bb.buildName.EndsWith("CB_Chapter2_Chapter3") && bb.buildPath == "/finals/finals" && pre == 3);

            BuildPreset bp = Make<BuildPreset>("Preset");
            bp.projectName = "Game";
            bp.testBuild = true;
            bp.scenesList.Add(new BuildPreset.Scene { name = "Hall", include = true, path = "a/hall.unity" });
            bp.scenesList.Add(new BuildPreset.Scene { name = "Cellar", include = false, path = "a/cellar.unity" });
            bp.scenesList.Add(new BuildPreset.Scene { name = "Tomb", include = true, path = "a/tomb.unity" });
            // Only scenes marked include are kept, in list order. The name joins the project name,
            // the included scene names and Test, and falls back to the bare project name when
            // testBuild is off.
            bp.prepareBuild();
            bp.prepareBuild();
            Assert.Equal(new[] { "a/hall.unity", "a/tomb.unity" }, bp.includedScenesPaths);
            Assert.Equal("GameHallTombTest", bp.buildName);
            bp.testBuild = false;
            bp.prepareBuild();
            Assert.Equal("Game", bp.buildName);
        }

        [Fact]
        public void Job33_DeveloperTools()
        {
            Transform room = new GameObject("Room").transform;
            MeshRenderer chair = Make<MeshRenderer>("Chair", room), statue = Make<MeshRenderer>("Statue", room), wall = Make<MeshRenderer>("Wall", room);
            // Chair has a non-unit scale, statue 300 vertices and wall 299, and rock lies outside
            // room with scale 2. The report lists chair and rock for scale and only statue for its
            // mesh, so 300 vertices is flagged and 299 is not.
            chair.transform.localScale = new Vector3(2, 1, 1);
            statue.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[300] };
            wall.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[299] };
            wall.gameObject.layer = 16;
            MeshRenderer rock = Make<MeshRenderer>("Rock");
            rock.transform.localScale = 2 * Vector3.one;
            meshMasher masher = Make<meshMasher>("Masher", room);
            masher.pointOut();
            Assert.True(masher.badScale == "Room/Chair\n/Rock\n" && masher.badMesh == "Room/Statue 300\n" && Logged("Room/Chair"));
            // With act set, pointOut resets chair's scale to one and deactivates statue, and the
            // next pass then reports none for both.
            masher.act = true;
            masher.pointOut();
            Assert.True(chair.transform.localScale == Vector3.one && !statue.gameObject.activeSelf);
            masher.pointOut();
            Assert.True(masher.badScale == "none" && masher.badMesh == "none");
            // After add, the layer-16 wall renderer is disabled while chair stays enabled.
            Make<massAddCollider>("Tool").add();
            Assert.True(!wall.enabled && chair.enabled);

            Make<fpsCounter>("Fps").textMesh = Make<tk2dTextMesh>("FpsText");
            Make<FPSReacter>("Reacter").textMesh = Make<tk2dTextMesh>("ReacterText");
            Make<order>("Order");
            Driver.Run(1.5f);
            // After 1.5 s both counters show 59 and the GUI label matches. The order component's
            // lifecycle lines appear as Awake, OnEnable, Start, Update.
            Assert.True(Logged("[FpsText] 59") && Logged("[ReacterText] 59") && GUI.LastLabel == "59");
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, Driver.Log.Where(l => l is "Awake" or "OnEnable" or "Start" or "Update"));
            Make<gamepadTest>("Pad").ts = "Horizontal";
            Driver.TapKey(KeyCode.Space);
            Driver.TapKey(KeyCode.JoystickButton2);
            // Space and joystick button 2 are expected to log space and enter, and nothing logged
            // may contain Error.
            Assert.True(Logged("space") && Logged("enter") && !Logged("Error"));

            tellMyQuaternion tell = Make<tellMyQuaternion>("Teller");
            tell.transform.localRotation = Quaternion.Euler(0, 90, 0);
            MessegeSender sender = tell.GetComponent<MessegeSender>();
            sender.message = "tell";
            // Sending tell makes the teller log its local rotation as a new Quaternion expression.
            sender.sendMsg();
            Assert.True(Logged("new Quaternion" + Quaternion.Euler(0, 90, 0)));
            aaabbbccc yaw = Make<aaabbbccc>("Yaw");
            BoxCollider other = Make<BoxCollider>("Other");
            other.transform.position = new Vector3(-1, 0, 1);
            yaw.SendMessage("OnTriggerStay", other);
            // Other sits at (-1, 0, 1) while yaw stays at the origin, which gives a yAngle of 315
            // degrees, checked to 3 decimal places.
            Assert.Equal(315f, yaw.yAngle, 3);
        }
    }
}
