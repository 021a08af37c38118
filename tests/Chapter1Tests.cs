using System;
using System.Linq;
using Example;
using GameAnalyticsSDK;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>
    /// Chapter 1, the house (jobs 16 to 19). The player stands in the corridor at z = 0 facing +z;
    /// walking (Space, button A) moves him +z at 2 units a second. Event triggers of the rule tests
    /// stand in a row at x = 20, 24, ... behind a wall at z = 3.
    /// </summary>
    public class Chapter1Tests : GameTest
    {
        Root root;
        GameManager game;
        Character ch;
        Transform headset;
        TheBook book;
        bossGhost witch;
        Event_CorridorBloodTrail trail;
        Event_CorridorFrames01 frames;
        Event_WindowSounds windowSounds;

        void House(Action more = null)
        {
            Driver.Build(() =>
            {
                root = Services.Build();
                MusicController music = root.musicPlayer;
                music.ambientSounds.clip = Loop("ambient");
                music.backgroundMusic.clip = Loop("music");
                music.ambientSounds.loop = music.backgroundMusic.loop = true;
                music.backgroundMusic.Play();
                At("Floor", null, 0, -.5f, 0).gameObject.AddComponent<BoxCollider>().size = new Vector3(120, 1, 120);
                At("Wall", null, 40, 1, 3.5f).gameObject.AddComponent<BoxCollider>().size = new Vector3(60, 2, 1);

                GameObject p = new GameObject("Player") { tag = "Player" };
                p.transform.position = new Vector3(0, 1, 0);
                ch = root.character = p.AddComponent<Character>();
                ch.chController = p.AddComponent<CharacterController>();
                ch.ccBridge = p.AddComponent<CharacterControllerBridge>();
                ch.ccBridge.chController = ch.chController;
                ch.ccBridge.speed = 4;
                Transform head = At("Head", p.transform, 0, .6f, 0);
                headset = At("Headset", p.transform, 0, .6f, 0);
                ch.ccBridge.rotationParent = head;
                CharacterHead h = ch.c1.head = head.gameObject.AddComponent<CharacterHead>();
                h.character = ch;
                h.stored = headset;
                h.rotatingHead = head;
                ch.c1.bookTarget = At("BookTarget", p.transform, 0, -.5f, 0);
                ch.c1.chairTarget = At("ChairTarget", p.transform, 0, -.5f, .5f);
                ch.c1.radioTarget = At("RadioTarget", head, 0, 0, .4f);
                ch.c1.ghostTarget = At("GhostTarget", head, 0, 0, 1);
                ch.c1.boyTarget = At("BoyTarget", head, 0, 0, .5f);
                ch.c1.bigBox = new GameObject("BigBox");
                ch.camShake = Make<Shake>("Cam", head);
                ch.animations = Anim(p, "breathe", "door");
                ch.blackoutSprite = Make<tk2dSprite>("Blackout", head);
                head.gameObject.AddComponent<gazeCaster>().mask = 1 << 8;

                root.buttons = Make<Buttons>("Buttons");
                root.buttons.infoWarn = new GameObject("InfoWarn");
                root.buttons.infoWarn.SetActive(false);
                controller pad = Make<controller>("Controller");
                pad.target = headset;
                Make<controllerKeyboardBridge>("Keyboard").Controller = pad;

                witch = root.boss = Make<bossGhost>("Witch");
                witch.transform.position = root.blackHole.position;
                witch.ghostAnimations = Anim(witch.gameObject, "idle", "corridor", "bathroomWall", "bathroomLook");
                witch.sounds = witch.gameObject.AddComponent<AudioSource>();
                witch.facePointerTransform = witch.transform;
                witch.corridorPos = At("WitchInCorridor", null, 0, 1, 12);

                book = root.book = Make<TheBook>("Book");
                book.triggerText = Text("BookText", book.transform);
                book.mesh = At("Pages", book.transform, 0, 0, 0).gameObject;
                book.nextPieceAt = "kidsRoom";
                book.piecesAt = new[] { "hospital", "bedRoom" };

                root.thunder = Make<Event_Window>("Window");
                root.thunder.parts = new GameObject("Lightning").transform;
                root.thunder._light = Make<Light>("WindowLight", root.thunder.transform);
                root.thunder._light.intensity = 2;
                root.thunder.thunderSound = Sound(root.thunder.gameObject, "thunder", 3);

                windowSounds = Zone("WindowSounds", null, 0, 0).gameObject.AddComponent<Event_WindowSounds>();
                windowSounds.gameObject.AddComponent<EventUnit>();
                windowSounds.owl = Make<Audio_Randomiser>("Owl", windowSounds.transform);
                windowSounds.owl.sounds = new[] { Clip("owl", 2) };
                windowSounds.owl.player = windowSounds.owl.gameObject.AddComponent<AudioSource>();
                windowSounds.cricket = Sound(windowSounds.gameObject, "cricket", 0);
                windowSounds.rain = Sound(windowSounds.owl.gameObject, "rain", 0);

                game = root.game = Make<GameManager>("Game");
                game.blackSprite = Make<tk2dSprite>("Black", game.transform);
                game.blackoutSprite = Make<tk2dSprite>("Blackout", game.transform);
                game.mainCam = Make<Camera>("MainCam", game.transform).transform;
                game.goBox = new GameObject("GameOverBox");
                game.goBox.SetActive(false);
                hintMenuChapter1 hm = game.hintMenuC1 = Make<hintMenuChapter1>("HintMenu");
                hm.elements = new GameObject("HintElements");
                hm.actionTextMesh = Text("HintAction", hm.transform);
                hm.descriptionTextMesh = Text("HintDescription", hm.transform);
                torchMenuChapter1 tm = game.torchesMenuC1 = Make<torchMenuChapter1>("TorchMenu");
                tm.elements = new GameObject("TorchElements");
                tm.torchLight = Make<Light>("Torch", head);
                for (int i = 0; i < 4; i++)
                    tm.torches.Add(new torchMenuChapter1.Torch { ppKey = "Torch" + i, iapKey = i == 0 ? "" : "torch" + i, priceTag = At("Price" + i, tm.transform, 0, 0, 0), color = new Color(i / 4f, 1, 1) });
                tm.ccc = new[] { Make<ColorCorrectionCurves>("NightVision", head) };
                tm.ns = new[] { tm.ccc[0].gameObject.AddComponent<NoiseAndScratches>() };

                CorridorEventsManager corridor = game.corridorEvents = Make<CorridorEventsManager>("Corridor");
                trail = Make<Event_CorridorBloodTrail>("BloodTrail", corridor.transform);
                trail.bloodTrail = new GameObject("Blood");
                trail.bloodTrail.SetActive(false);
                Helper(trail, Trig(trail.transform, 0, 1.5f), Trig(trail.transform, 0, 3));
                frames = Make<Event_CorridorFrames01>("Frames", corridor.transform);
                frames.animationClip = "fall";
                frames.frame1 = Anim(frames.gameObject, "fall");
                frames.frame1Audio = Sound(frames.gameObject, "frameFall", 1);
                Helper(frames, Trig(frames.transform, -8, 0, false));
                corridor.eventTransforms = new[] { trail.transform, frames.transform };
                if (more != null)
                    more();
            });
        }

        [Fact]
        public void Job16_ChapterStart_FadesInWithThunderSoundsAndPopups()
        {
            Driver.RegisterScene("home", () => { });
            House(() =>
            {
                root.gui = Make<GUIPanelManager>("GUI");
                root.gui.panels = new GUIPanel[3];
                for (int i = 0; i < 3; i++)
                {
                    root.gui.panels[i] = Make<GUIPanel>("Panel" + i, root.gui.transform);
                    root.gui.panels[i].elements = new GameObject("PanelElements" + i);
                }
            });
            Driver.Step();
            MusicController music = root.musicPlayer;
            Assert.True(game.blackSprite.color.a > .9f);
            Assert.Contains("Complete:Chapter1:StartedHorrorHouse", GameAnalytics.Sent);
            Assert.True(root.thunder.eventRunning && root.thunder.thunderSound.isPlaying);
            Assert.True(music.ambientSounds.isPlaying && music.randomBG.play && !music.backgroundMusic.isPlaying);
            Assert.True(Logged("[Popup] " + Localizer.getString("introOneC1")));
            Driver.Run(2.1f);
            Assert.Equal(0f, game.blackSprite.color.a);
            Assert.True(windowSounds.cricket.isPlaying && windowSounds.rain.isPlaying && windowSounds.owl.play);
            Popup.instance.dismiss();
            Driver.Run(.5f);
            Assert.True(Logged("[Popup] " + Localizer.getString("introTwoC1")));

            ch.c1.currentRoom = Root.roomName.kids;
            root.buttons.exitGame();
            Driver.Run(.5f);
            Assert.True(Logged("[Notice] you need to get out of the room first."));
            Assert.True(game.mainCam.gameObject.activeSelf);
            ch.c1.currentRoom = Root.roomName.corridor;
            root.buttons.exitGame();
            Assert.True(root.gui.panels[1].elements.activeSelf && !game.mainCam.gameObject.activeSelf && !root.CB.VRModeEnabled);
            game.GoHome();
            Driver.Step();
            Assert.Equal("home", Driver.LoadedScene);

            // A second run of the chapter with a gamepad plugged in.
            Driver.Reset(dataPath);
            Driver.SetJoystickNames("Gamepad");
            House();
            Driver.Run(1);
            Assert.False(Logged(Localizer.getString("introOneC1")));
            Assert.True(Logged("[Popup] " + Localizer.getString("GamepadEnabled")));
        }

        [Fact]
        public void Job17_EnteringARoomRunsItsEventAndLeavingReturnsToTheCorridor()
        {
            Event_Bathtub tub = null;
            GameObject inside = null;
            RoomEventsManager bathroom = null;
            House(() =>
            {
                bathroom = Room("Bathroom", Root.roomName.bathroom, out inside);
                tub = Make<Event_Bathtub>("Bathtub", bathroom.transform);
                tub.room = bathroom.GetComponent<room>();
                tub.roomsDoor = bathroom.roomsDoor;
                tub.bathtubAnimations = Anim(At("Hand", inside.transform, 0, 0, 8).gameObject, "hand");
                tub.bathtubAudioSource = tub.gameObject.AddComponent<AudioSource>();
                Helper(tub, Leave(tub, bathroom), Trig(tub.transform, 0, 8));
                bathroom.eventTransforms = new[] { tub.transform };
            });
            Driver.Step(3);
            Console.WriteLine("T0 " + trail.helper?.triggers[0].gameObject.activeSelf + " cur " + game.corridorEvents.currentEvent);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1.1f);
            Console.WriteLine("POS " + trail.bloodTrail.activeSelf + trail.bloodTrail.name + trail.p1 + trail.p2 + trail.eventRunning + ch.transform.position + " walking " + ch.isWalking + "\n" + string.Join("\n", Driver.Log));
            Assert.True(trail.bloodTrail.activeSelf);
            Driver.Run(1);
            Assert.Equal(Root.roomName.bathroom, ch.c1.currentRoom);
            Assert.True(inside.activeSelf && !root.thunder.eventRunning && !ch.isWalking);
            Assert.True(trail.helper.eventCompleted && !trail.bloodTrail.activeSelf);
            Assert.Same(frames.transform, game.corridorEvents.currentEvent);
            Assert.True(frames.helper.triggers[0].gameObject.activeSelf);
            Driver.Run(1);
            Assert.True(bathroom.roomsDoor.GetComponent<Animation>().IsPlaying("doorOpen2"));
            Driver.Run(5);
            Assert.True(tub.helper.eventCompleted && tub.bathtubAnimations.IsPlaying("hand") && !ch.isWalking);
            Driver.Run(4.5f);
            Assert.Contains(root.sfxLib.bathroomHand, tub.bathtubAudioSource.OneShots);

            headset.rotation = Quaternion.Euler(0, 180, 0);
            Driver.Run(.5f);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(5);
            Console.WriteLine("BACK " + ch.transform.position + ch.isWalking + ch.c1.head.rotatingHead.forward + ch.manuallyControlled);
            Assert.Equal(Root.roomName.corridor, ch.c1.currentRoom);
            Assert.True(root.thunder.eventRunning && bathroom.roomsDoor.GetComponent<Animation>().IsPlaying("doorClose2"));
            Driver.Run(.5f);
            Assert.False(inside.activeSelf);
            Assert.Null(bathroom.currentEvent);
            Assert.DoesNotContain(Driver.Log, l => l.StartsWith("Error"));
        }

        // ---- the house's parts ----

        /// <summary>A room with its contents hidden, its door at z = 5 and the door's trigger just before it.</summary>
        RoomEventsManager Room(string name, Root.roomName which, out GameObject inside)
        {
            GameObject r = new GameObject(name);
            room rm = r.AddComponent<room>();
            inside = new GameObject(name + "Inside");
            inside.SetActive(false);
            rm.objects = new[] { inside };
            RoomEventsManager m = r.AddComponent<RoomEventsManager>();
            m.thisRoom = which;
            m.roomsDoor = Door(name + "Door", 0, 5);
            Trig(r.transform, 0, 4.5f);
            return m;
        }

        static door Door(string name, float x, float z)
        {
            door d = At(name, null, x, 1, z).gameObject.AddComponent<door>();
            d.direction = "front";
            Anim(d.gameObject, "doorOpen2", "doorClose2", "doorOpenI", "doorCloseI");
            d.gameObject.AddComponent<AudioSource>();
            At("Stand", d.transform, 0, 0, -.5f);
            return d;
        }

        static Transform At(string name, Transform parent, float x, float y, float z)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent, false);
            t.localPosition = new Vector3(x, y, z);
            return t;
        }

        static BoxCollider Zone(string name, Transform parent, float x, float z)
        {
            BoxCollider b = At(name, parent, x, 1, z).gameObject.AddComponent<BoxCollider>();
            b.isTrigger = true;
            b.size = new Vector3(3, 2, 1);
            return b;
        }

        static EventTrigger Trig(Transform ev, float x, float z, bool starts = true, bool ends = false)
        {
            EventTrigger t = Zone("Trigger", ev, x, z).gameObject.AddComponent<EventTrigger>();
            t.starts = starts;
            t.ends = ends;
            return t;
        }

        /// <summary>The corridor side of a room's door, behind the start: it ends the event and the room.</summary>
        static EventTrigger Leave(Component ev, Component room)
        {
            EventTrigger t = Trig(ev.transform, 0, -1.5f, false, true);
            EventTrigger r = t.gameObject.AddComponent<EventTrigger>();
            r.event_transform = room.transform;
            r.ends = true;
            return t;
        }

        static EventHelper Helper(Component ev, params EventTrigger[] triggers)
        {
            EventHelper h = ev.gameObject.AddComponent<EventHelper>();
            h.triggers = triggers.Select(t => t.transform).ToArray();
            return h;
        }

        static Animation Anim(GameObject go, params string[] clips)
        {
            Animation a = go.AddComponent<Animation>();
            foreach (string c in clips)
                a.clips.Add(new AnimationClip(c, 5));
            a.clip = a.clips[0];
            return a;
        }

        /// <summary>An AudioSource with a clip of that length; 0 loops.</summary>
        static AudioSource Sound(GameObject go, string clip, float seconds)
        {
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = seconds > 0 ? Clip(clip, seconds) : Loop(clip);
            s.loop = seconds == 0;
            return s;
        }

        static AudioClip Loop(string name)
        {
            return Clip(name, 10);
        }
    }
}
