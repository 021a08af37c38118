/*
 * Checks that scene components react to trigger, enable, disable and timed events as expected.
 * Each test builds its objects inside Driver.Build and then advances simulated time with
 * Driver.Run, checking state in between. The largest test connects one trigger zone to several
 * bridges through its enter and exit events. It then follows a tagged player in and out of that
 * zone. The smaller tests each cover one component: the material flicker, the water flow, the
 * child cycler, and the start-time activators.
 */
using UnityEngine;
using Xunit;
using UIEventDelegate;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 30: effects and bridges driven by scene events.</summary>
    public class EffectsTests : GameTest
    {
        /// <summary>
        /// Builds a 4 by 4 by 4 trigger box centred on the given point, so it reaches 2 units out
        /// on each axis. A body at y = 10 is therefore outside it.
        /// </summary>
        static Collider Zone(Vector3 at)
        {
            BoxCollider box = Make<BoxCollider>("Zone");
            box.transform.position = at;
            box.size = new Vector3(4, 4, 4);
            box.isTrigger = true;
            return box;
        }

        [Fact]
        public void Job30_RoomTriggerDrivesBridges()
        {
            Collider zone = null;
            colliderBridge room = null;
            Animation door = null;
            tk2dSprite ghost = null;
            MaterialBridge glow = null;
            Light lamp = null;
            spawnNearby bats = null;
            MessegeSender sender = null;
            // The lamp is switched off during the build, so its flickerer only runs once the room
            // turns it on. The sender holds the spawn call back by 1 s after it is invoked.
            Driver.Build(() =>
            {
                Make<AnimationsLibrary>("Anims").linear = AnimationCurve.Linear(0, 0, 1, 1);
                zone = Zone(Vector3.zero);
                room = zone.gameObject.AddComponent<colliderBridge>();
                door = Make<Animation>("Door");
                door.clips.Add(new AnimationClip("open", 2f));
                door.gameObject.AddComponent<AnimationBridge>();
                ghost = Make<tk2dSprite>("Ghost");
                ghost.gameObject.AddComponent<SpriteBridge>();
                glow = Make<MeshRenderer>("Glow").gameObject.AddComponent<MaterialBridge>();
                glow.GetComponent<MeshRenderer>().sharedMaterial = new Material(new Shader());
                lamp = Make<Light>("Lamp");
                flickerer flick = lamp.gameObject.AddComponent<flickerer>();
                flick.lightToFlickr = lamp;
                flick.freq = 0.1f;
                flick.amount = 0.3f;
                lamp.gameObject.SetActive(false);
                bats = Make<spawnNearby>("Bats");
                bats.objectToSpawn = new GameObject("Bat").transform;
                bats.count = 3;
                sender = Make<MessegeSender>("Sender");
                sender.ev2 = new UIEventGOBased { ev = new EventDelegate(bats, "spawn"), delay = 1f };
            });
            // Entering the room fans out to five reactions, and leaving it only switches the lamp
            // off again.
            room.onTriggerEnter.AddListener(() => door.GetComponent<AnimationBridge>().PlayByName("open"));
            room.onTriggerEnter.AddListener(() => ghost.GetComponent<SpriteBridge>().ChangeOpacity(0f, 0.5f));
            room.onTriggerEnter.AddListener(() => glow.AnimateColor("_Emission", Color.black, Color.white, 1f));
            room.onTriggerEnter.AddListener(() => lamp.gameObject.SetActive(true));
            room.onTriggerEnter.AddListener(sender.invokeEv2);
            room.onTriggerExit.AddListener(() => lamp.gameObject.SetActive(false));

            // The ball has a collider but no "character" tag, so the room is expected to ignore it
            // and the first check finds the door idle and the lamp off.
            Rigidbody ball = Make<Rigidbody>("Ball");
            ball.gameObject.AddComponent<SphereCollider>();
            Driver.Run(0.1f);
            Assert.False(door.isPlaying || lamp.gameObject.activeSelf);

            CharacterController player = Make<CharacterController>("Player");
            player.gameObject.tag = "character";
            // The tagged player appears at the zone's centre, which puts it inside the box.
            Driver.Run(0.5f);
            // Half a second after entry the door is playing and the lamp has moved off intensity
            // 1. The bats are still missing because their spawn waits the sender's 1 s delay.
            Assert.True(door.IsPlaying("open") && lamp.intensity != 1f && bats.transform.childCount == 0);
            // Two seconds after entry, the 0.5 s opacity fade, the 1 s emission ramp and the
            // delayed spawn of 3 bats have all finished.
            Driver.Run(1.5f);
            Assert.Equal(0f, ghost.color.a);
            Assert.Equal(Color.white, glow.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_Emission"));
            Assert.Equal(3, bats.transform.childCount);
            // At y = 10 the player is 8 units past the box's top face, so the exit event fires.
            // The lamp is expected to be off with its intensity back at 1.
            player.transform.position = new Vector3(0, 10, 0);
            Driver.Run(0.1f);
            Assert.Equal(1f, lamp.intensity);
        }

        [Fact]
        public void MaterialFlickerer_RestoresColour_EvenIfNeverBegun()
        {
            Material lampGlass = new Material(new Shader());
            lampGlass.SetColor("_Emission", Color.white);
            MaterialFlickerer f = null;
            Driver.Build(() =>
            {
                f = Make<MaterialFlickerer>("Flicker");
                f.materialToFlickr = lampGlass;
                f.colors = new[] { Color.black, Color.magenta };
                f.freq = 0.1f;
            });
            // Disabling the component before Begin has ever run must leave the material at its
            // starting white.
            f.gameObject.SetActive(false);
            Assert.Equal(Color.white, lampGlass.GetColor("_Emission"));
            f.gameObject.SetActive(true);
            // With freq 0.1, half a second gives the flicker several chances to swap in one of its
            // colours. End must then put back the white that was there before.
            f.Begin();
            Driver.Run(0.5f);
            Assert.NotEqual(Color.white, lampGlass.GetColor("_Emission"));
            f.End();
            Assert.Equal(Color.white, lampGlass.GetColor("_Emission"));
        }

        [Fact]
        public void Water_StopFlowStopsScrollAndNormalSwing()
        {
            Material sea = new Material(new Shader());
            sea.SetFloat("_BumpScale", 1f);
            Water_Standard water = Make<Water_Standard>("Water");
            water.layers = new[] { new Water_Standard.Layer { material = sea, normals = 1f } };
            water.speed = new Vector2(0.001f, 0f);
            // The flow runs for 1 s and is then stopped. Both the bump scale and the texture
            // offset are captured right after StopFlow and must stay the same through a further
            // second.
            water.StartFlow();
            Driver.Run(1f);
            water.StopFlow();
            float bump = sea.GetFloat("_BumpScale");
            Vector2 offset = sea.mainTextureOffset;
            Driver.Run(1f);
            // The bump value must have moved away from its initial 1, which proves the normal
            // swing ran, and then frozen at that value.
            Assert.True(bump != 1f && bump == sea.GetFloat("_BumpScale") && offset == sea.mainTextureOffset);
        }

        [Fact]
        public void CycleChildren_ShowsOneInTurn_InvokesAtIndexWhenAlive()
        {
            CycleChildsActiveState cycle = null;
            GameObject alive = new GameObject("Alive");
            int calls = 0;
            MessegeSender sender = Make<MessegeSender>("Sender");
            sender.ev1.AddListener(() => calls++);
            Driver.Build(() =>
            {
                cycle = Make<CycleChildsActiveState>("Cycle");
                for (int i = 0; i < 3; i++)
                    new GameObject("C" + i).transform.SetParent(cycle.transform);
                cycle.interval = 1f;
                cycle.functionAtIndexes = new[] { new CycleChildsActiveState.FunctionAtIndex { childIndex = 0, functionToInvoke = new UIEventGOBased { ev = new EventDelegate(sender, "invokeEv1"), reqActiveGO = alive } } };
            });
            // Records, before each one-second step, the index of every active child. The result
            // shows which child is visible in each interval.
            string shown = "";
            for (int i = 0; i < 6; i++)
            {
                for (int c = 0; c < 3; c++)
                    if (cycle.transform.GetChild(c).gameObject.activeSelf)
                        shown += c;
                // The required object is switched off before the fourth step. The second time
                // child 0 comes round, its call is expected to be skipped.
                if (i == 3)
                    alive.SetActive(false);
                Driver.Run(1f);
            }
            // The cycle begins with child 1 showing, then 2, then 0, and repeats. Child 0 appears
            // twice, but only the first time, while "Alive" is still active, counts a call.
            Assert.Equal("120120", shown);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void OnStart_ActivatesListed_DeactivatesOnlyAtLevelLoad()
        {
            GameObject hidden = null, early = null;
            Driver.RegisterScene("room", () =>
            {
                hidden = new GameObject("Hidden");
                hidden.SetActive(false);
                Make<setActiveOnStart>("Show").objects = new[] { hidden };
                // Early is parented under Room, so the logged path reads "Room/Early".
                early = Make<deactiveOnStart>("Early", new GameObject("Room").transform).gameObject;
            });
            Driver.LoadScene("room");
            Driver.Step();
            Assert.True(hidden.activeSelf && !early.activeSelf && Logged("deactivate Room/Early"));
            Driver.Run(0.2f);
            // A deactiveOnStart created after the load is expected to stay active, since the
            // deactivation happens only at load.
            Assert.True(Make<deactiveOnStart>("Late").gameObject.activeSelf);
        }
    }
}
