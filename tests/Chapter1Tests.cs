/*
 * Builds the whole chapter-one house in one Driver build, then plays it by tapping keys,
 * teleporting the player, turning the headset and letting time run. House is the single builder:
 * it fills the fields that the tests and the helper lambdas read, and it runs an optional extra
 * builder inside the same build. Because of that, rooms and events exist before any component
 * starts. Each test then drives one system through its visible results: the chapter start, room
 * entry and exit, the book and the exorcism, the menus, rounds, room-event choice, hospital, kids'
 * room and bathroom witch. The helpers at the end build rooms, doors, trigger rows and gaze
 * targets in world units, and the tests' positions and timings are worked out from them.
 */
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
        /// <summary>
        /// These fields are set inside House's build and are read later by the tests and by lambdas
        /// created in the build.
        /// </summary>
        Root root;
        GameManager game;
        Character ch;
        /// <summary>
        /// The tracked headset; turning it steers both the head and the walk direction, and Look
        /// aims it.
        /// </summary>
        Transform headset;
        TheBook book;
        bossGhost witch;
        Event_CorridorBloodTrail trail;
        Event_CorridorFrames01 frames;
        Event_WindowSounds windowSounds;

        /// <summary>
        /// more runs inside the same build, so its objects are in place before the first step
        /// starts any component.
        /// </summary>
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
                // A 120 by 120 floor with its top at y 0. The wall spans x 10 to 70 at z 3 to 4,
                // so the trigger rows from x 20 are stopped there.
                At("Floor", null, 0, -.5f, 0).gameObject.AddComponent<BoxCollider>().size = new Vector3(120, 1, 120);
                At("Wall", null, 40, 1, 3.5f).gameObject.AddComponent<BoxCollider>().size = new Vector3(60, 2, 1);

                // The Player tag is set on the root object that the triggers see entering.
                GameObject p = new GameObject("Player") { tag = "Player" };
                p.transform.position = new Vector3(0, 1, 0);
                ch = root.character = p.AddComponent<Character>();
                ch.chController = p.AddComponent<CharacterController>();
                ch.ccBridge = p.AddComponent<CharacterControllerBridge>();
                ch.ccBridge.chController = ch.chController;
                // The bridge speed is 4; the timings below expect the player to cover about 2
                // units a second.
                ch.ccBridge.speed = 4;
                Transform head = At("Head", p.transform, 0, .6f, 0);
                // Head and headset sit at the same height; the head copies the headset through
                // stored.
                headset = At("Headset", p.transform, 0, .6f, 0);
                ch.ccBridge.rotationParent = head;
                CharacterHead h = ch.c1.head = head.gameObject.AddComponent<CharacterHead>();
                h.character = ch;
                h.stored = headset;
                h.rotatingHead = head;
                ch.c1.bookTarget = At("BookTarget", p.transform, 0, -.5f, 0);
                ch.c1.chairTarget = At("ChairTarget", p.transform, 0, -.5f, .5f);
                // The radio, ghost and boy targets hang from the head, so things parented to them
                // move with the player's gaze.
                ch.c1.radioTarget = At("RadioTarget", head, 0, 0, .4f);
                ch.c1.ghostTarget = At("GhostTarget", head, 0, 0, 1);
                ch.c1.boyTarget = At("BoyTarget", head, 0, 0, .5f);
                ch.c1.bigBox = new GameObject("BigBox");
                ch.camShake = Make<Shake>("Cam", head);
                // The caster's mask is layer 8, the layer that Gazed puts on every gaze target.
                head.gameObject.AddComponent<gazeCaster>().mask = 1 << 8;

                root.buttons = Make<Buttons>("Buttons");
                root.buttons.infoWarn = Off("InfoWarn");
                controller pad = Make<controller>("Controller");
                pad.target = headset;
                // The keyboard bridge feeds the pad, which is how TapKey(Space) reaches the walk
                // toggle.
                Make<controllerKeyboardBridge>("Keyboard").Controller = pad;

                witch = root.boss = Make<bossGhost>("Witch");
                witch.ghostAnimations = Anim(witch.gameObject, "idle", "corridor", "bathroomWall", "bathroomLook");
                witch.sounds = witch.gameObject.AddComponent<AudioSource>();
                witch.facePointerTransform = witch.transform;
                // The witch's corridor spot is 12 ahead of the start.
                witch.corridorPos = At("WitchInCorridor", null, 0, 1, 12);

                book = root.book = Make<TheBook>("Book");
                book.triggerText = Make<tk2dTextMesh>("BookText", book.transform);
                book.mesh = At("Pages", book.transform, 0, 0, 0).gameObject;
                book.nextPieceAt = "kidsRoom";
                // The book wants the kids' room next and then the pieces in this order; finding
                // each moves nextPieceAt along the list.
                book.piecesAt = new[] { "hospital", "bedRoom" };

                root.thunder = Make<Event_Window>("Window");
                root.thunder.parts = new GameObject("Lightning").transform;
                root.thunder._light = Make<Light>("WindowLight", root.thunder.transform);
                // A 3-second thunder clip, so it is still playing at the first step after the
                // build.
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
                game.goBox = Off("GameOverBox");
                hintMenuChapter1 hm = game.hintMenuC1 = Make<hintMenuChapter1>("HintMenu");
                hm.elements = new GameObject("HintElements");
                hm.actionTextMesh = Make<tk2dTextMesh>("HintAction", hm.transform);
                hm.descriptionTextMesh = Make<tk2dTextMesh>("HintDescription", hm.transform);
                torchMenuChapter1 tm = game.torchesMenuC1 = Make<torchMenuChapter1>("TorchMenu");
                tm.elements = new GameObject("TorchElements");
                tm.torchLight = Make<Light>("Torch", head);
                // Four torches; torch 0 is the one whose price tag the menu test expects hidden
                // from the start, and each torch gets its own colour so the selected torch can be
                // told by the light.
                for (int i = 0; i < 4; i++)
                    tm.torches.Add(new torchMenuChapter1.Torch { ppKey = "Torch" + i, iapKey = i == 0 ? "" : "torch" + i, priceTag = At("Price" + i, tm.transform, 0, 0, 0), color = new Color(i / 4f, 1, 1) });
                tm.ccc = new[] { Make<ColorCorrectionCurves>("NightVision", head) };
                tm.ns = new[] { tm.ccc[0].gameObject.AddComponent<NoiseAndScratches>() };

                CorridorEventsManager corridor = game.corridorEvents = Make<CorridorEventsManager>("Corridor");
                trail = Make<Event_CorridorBloodTrail>("BloodTrail", corridor.transform);
                trail.bloodTrail = Off("Blood");
                // The blood trail has two starting triggers, at z 1.5 and z 3 along the corridor.
                Helper(trail, Trig(trail.transform, 0, 1.5f), Trig(trail.transform, 0, 3));
                frames = Make<Event_CorridorFrames01>("Frames", corridor.transform);
                frames.animationClip = "fall";
                frames.frame1 = Anim(frames.gameObject, "fall");
                frames.frame1Audio = Sound(frames.gameObject, "frameFall", 1);
                // The frames' only trigger is at x -8 and does not start the event.
                Helper(frames, Trig(frames.transform, -8, 0, false));
                corridor.eventTransforms = new[] { trail.transform, frames.transform };
                if (more != null)
                    more();
            });
        }

        [Fact]
        public void Job16_ChapterStart_FadesInWithThunderSoundsAndPopups()
        {
            // Registers a home scene so GoHome has something to load.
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
            // On the first step the black sprite is almost opaque, and it has faded to 0 by 2.1 s.
            Assert.True(game.blackSprite.color.a > .9f);
            Assert.Contains("Complete:Chapter1:StartedHorrorHouse", GameAnalytics.Sent);
            Assert.True(root.thunder.eventRunning && root.thunder.thunderSound.isPlaying);
            // Ambient sound and the random background start while the background music is stopped.
            Assert.True(music.ambientSounds.isPlaying && music.randomBG.play && !music.backgroundMusic.isPlaying);
            Assert.True(Logged("[Popup] " + Localizer.getString("introOneC1")));
            Driver.Run(1);
            // One second in, the window light is mid-flash; by 2.1 s it is back at 1.
            Assert.InRange(root.thunder._light.intensity, .1f, 1.9f);
            Driver.Run(1.1f);
            Assert.Equal(0f, game.blackSprite.color.a);
            Assert.Equal(1f, root.thunder._light.intensity);
            Assert.True(windowSounds.cricket.isPlaying && windowSounds.rain.isPlaying && windowSounds.owl.play);
            // Dismissing the first intro popup brings the second one within half a second.
            Popup.instance.dismiss();
            Driver.Run(.5f);
            Assert.True(Logged("[Popup] " + Localizer.getString("introTwoC1")));

            // The window's lightning, switched off and on again in its wait, thunders once.
            GameObject g = Off("WindowLighting");
            windowLigting wl = g.AddComponent<windowLigting>();
            wl.parts = new GameObject("Bolt").transform;
            wl._light = g.AddComponent<Light>();
            wl.thunderSound = Sound(g, "thunder", 1);
            // The lightning object starts inactive and is switched on only after its parts are
            // set.
            g.SetActive(true);
            Driver.Run(5);
            wl.enabled = false;
            wl.enabled = true;
            // Switching the component off and on restarts it, so it thunders at once.
            Assert.True(wl.thunderSound.isPlaying);
            Driver.Run(.3f);
            Assert.InRange(wl._light.intensity, .1f, 1.9f);
            Driver.Run(.75f);
            Assert.Equal(1f, wl._light.intensity);
            // The thunder must not play again on any of the next 258 steps.
            for (int i = 0; i < 258; i++, Driver.Step())
                Assert.False(wl.thunderSound.isPlaying);

            // Exiting from a room is refused with a notice, and the main camera stays on.
            ch.c1.currentRoom = Root.roomName.kids;
            root.buttons.exitGame();
            Driver.Run(.5f);
            Assert.True(Logged("[Notice] you need to get out of the room first.") && game.mainCam.gameObject.activeSelf);
            ch.c1.currentRoom = Root.roomName.corridor;
            root.buttons.exitGame();
            // From the corridor the exit shows the second panel, hides the main camera and turns
            // VR mode off.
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
                // The room helper puts the bathroom door at z 5 with its trigger at z 4.5; the
                // tub's own trigger is at z 8, inside.
                bathroom = Room("Bathroom", Root.roomName.bathroom, out inside);
                tub = Make<Event_Bathtub>("Bathtub", bathroom.transform);
                tub.room = bathroom.GetComponent<room>();
                tub.roomsDoor = bathroom.roomsDoor;
                tub.bathtubAnimations = Anim(At("Hand", inside.transform, 0, 0, 8).gameObject, "hand");
                tub.bathtubAudioSource = tub.gameObject.AddComponent<AudioSource>();
                Helper(tub, Leave(tub, bathroom), Trig(tub.transform, 0, 8));
                bathroom.eventTransforms = new[] { tub.transform };
            });
            // Space starts the walk along +z at about 2 units a second; by 1.1 s the player has
            // passed the trail's first trigger at 1.5.
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1.1f);
            Assert.True(trail.bloodTrail.activeSelf);
            Driver.Run(1);
            // By 2.1 s he has reached the door trigger at 4.5 and is in the bathroom, with the
            // walk and the thunder stopped.
            Assert.Equal(Root.roomName.bathroom, ch.c1.currentRoom);
            Assert.True(inside.activeSelf && !root.thunder.eventRunning && !ch.isWalking && root.thunder._light.intensity == 1);
            Assert.True(trail.helper.eventCompleted && !trail.bloodTrail.activeSelf);
            // Finishing the trail hands the corridor over to the frames event and switches its
            // trigger on.
            Assert.Same(frames.transform, game.corridorEvents.currentEvent);
            Assert.True(frames.helper.triggers[0].gameObject.activeSelf);
            // Asking for event 1 while frames is current leaves frames current.
            game.corridorEvents.demandAnEvent(1);
            Assert.Same(frames.transform, game.corridorEvents.currentEvent);
            frames.helper.eventCompleted = true;
            // With frames marked complete, setting up again leaves no corridor event.
            game.corridorEvents.setUpAnEvent();
            Assert.Null(game.corridorEvents.currentEvent);
            Driver.Run(1);
            Assert.True(bathroom.roomsDoor.GetComponent<Animation>().IsPlaying("doorOpen2"));
            Driver.Run(5);
            // The walk resumes into the room; by then the tub event has completed, the hand clip
            // is playing and the walk has stopped at the tub.
            Assert.True(tub.helper.eventCompleted && tub.bathtubAnimations.IsPlaying("hand") && !ch.isWalking);
            Driver.Run(4.5f);
            Assert.Contains(root.sfxLib.bathroomHand, tub.bathtubAudioSource.OneShots);

            // Turning the headset to yaw 180 makes the next walk head back down -z.
            headset.rotation = Quaternion.Euler(0, 180, 0);
            Driver.Run(.5f);
            // Walking back crosses the leave trigger at z -1.5, which ends the room and then the
            // tub event.
            Driver.TapKey(KeyCode.Space);
            Driver.Run(5);
            Assert.Equal(Root.roomName.corridor, ch.c1.currentRoom);
            Assert.True(root.thunder.eventRunning && bathroom.roomsDoor.GetComponent<Animation>().IsPlaying("doorClose2"));
            // The room's contents hide half a second after the door closes.
            Driver.Run(.5f);
            Assert.False(inside.activeSelf);
            Assert.Null(bathroom.currentEvent);
            Assert.DoesNotContain(Driver.Log, l => l.StartsWith("Error"));
        }

        [Fact]
        public void Job18_TheBookItsPiecesAndTheExorcismEndTheChapter()
        {
            Event_Exorcism exo = null;
            RoomEventsManager exoRoom = null;
            Transform[] pieces = null;
            Transform table = null, walls = null;
            House(() =>
            {
                // The exo room's door is at z 5; a wall at z 10.5 stops the walk inside and
                // another at z -4.5 stops it in the corridor behind.
                exoRoom = Room("ExoRoom", Root.roomName.exo, out GameObject inside);
                At("ExoWall", null, 0, 1, 10.5f).gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 2, 1);
                At("BackWall", null, 0, 1, -4.5f).gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 2, 1);
                exo = game.ev_exo = Make<Event_Exorcism>("Exorcism", exoRoom.transform);
                exo.roomsDoor = exoRoom.roomsDoor;
                exo.windowFx = At("WindowFx", null, 0, 2, 15).gameObject;
                exo.windowFx.SetActive(false);
                exo.windowAnimations = Anim(new GameObject("WindowFrames"), "shatter");
                exo.chairsParent = At("Chairs", null, 0, 0, 0);
                exo.exoChairPosesParent = At("Poses", null, 0, 0, 0);
                exo.bookTableParent = At("BookOnTable", null, 0, 1, 14);
                exo.chairs = new exoChair[2];
                for (int i = 0; i < 2; i++)
                {
                    // Chairs stand at x -3 and 3; gazing at a pick trigger picks that chair, and
                    // gazing at a pose drops the held chair there.
                    exoChair chair = exo.chairs[i] = At("Chair" + i, exo.chairsParent, i * 6 - 3, 1, 7).gameObject.AddComponent<exoChair>();
                    chair.pickTrigger = Gazed(At("Pick", chair.transform, 0, 0, 0).gameObject, () => ch.pickChair(chair.transform));
                    // Pick triggers start off and must stay off until the player comes back with
                    // the whole book.
                    chair.pickTrigger.SetActive(false);
                    Transform pose = At("Pose" + i, exo.exoChairPosesParent, i * 4 - 2, 1, 13);
                    Gazed(pose.gameObject, () => ch.dropChair(pose));
                }
                exoTableInteraction t = At("Table", null, 0, 1, 14).gameObject.AddComponent<exoTableInteraction>();
                Gazed(t.gameObject, t.interact);
                table = t.transform;
                t.witchOrigin = At("WitchOrigin", null, 0, 1, 15);
                walls = t.witchWalls = At("WitchWalls", null, 0, 3, 16);
                // The exorcism starts on entering the room at z 7 and ends when the player leaves.
                Helper(exo, Trig(exo.transform, 0, 7), Leave(exo, exoRoom));
                exoRoom.eventTransforms = new[] { exo.transform };
                book.transform.position = new Vector3(4, 1.6f, -3.5f);
                Gazed(book.gameObject, book.bookFound);
                // The book and both pieces sit behind the start, and each is found by gazing at
                // it.
                pieces = new[] { At("Piece0", null, -4, 1.6f, -3.5f), At("Piece1", null, 3, 1.6f, -7) };
                foreach (Transform piece in pieces)
                    Gazed(piece.gameObject, () => book.pieceFound(piece.gameObject));
            });
            Animation door = exoRoom.roomsDoor.GetComponent<Animation>();
            // A first visit without the book: the room opens but shows the collect notice and
            // keeps the chairs unpickable.
            Driver.TapKey(KeyCode.Space);
            Driver.Run(3);
            Assert.True(Logged("[Notice] Collect all the pieces of the book and return here."));
            Assert.True(door.IsPlaying("doorOpen2") && !exo.chairs[0].pickTrigger.activeSelf);
            Driver.Run(6);
            // Turning back and walking out must close and slam the door.
            headset.rotation = Quaternion.Euler(0, 180, 0);
            Driver.Run(7);
            Assert.Equal(Root.roomName.corridor, ch.c1.currentRoom);
            Assert.True(door.IsPlaying("doorClose2") && exoRoom.roomsDoor.GetComponent<AudioSource>().OneShots.Contains(root.sfxLib.doorSlam));
            // This tap stops the walk before the gaze tests.
            Driver.TapKey(KeyCode.Space);

            // Taking the book hides its pages and moves the next spot to the first piece, the
            // hospital.
            Look(book.transform);
            Assert.True(book.hasBook && !book.mesh.activeSelf);
            Assert.Equal("hospital", book.nextPieceAt);
            root.buttons.switchBook();
            Assert.True(book.isOpened && book.mesh.activeSelf);
            Driver.Run(.5f);
            root.buttons.switchBook();
            Assert.False(book.isOpened || book.mesh.activeSelf);
            Look(pieces[0]);
            Assert.Equal("bedRoom", book.nextPieceAt);
            Assert.False(book.allPiecesFound);
            // The last piece completes the book, hides that piece and sends both book analytics
            // events.
            Look(pieces[1]);
            Assert.True(book.allPiecesFound && !pieces[1].gameObject.activeSelf);
            Assert.Contains("Complete:Chapter1:BookFound", GameAnalytics.Sent);
            Assert.Contains("Complete:Chapter1:BookCompleted", GameAnalytics.Sent);

            headset.rotation = Quaternion.identity;
            Driver.Run(.5f);
            // Walking in again with the whole book switches on every chair's pick trigger.
            Driver.TapKey(KeyCode.Space);
            Driver.Run(10);
            Assert.Equal(Root.roomName.exo, ch.c1.currentRoom);
            Assert.True(door.IsPlaying("doorClose2") && exo.chairs.All(c => c.pickTrigger.activeSelf));
            Driver.TapKey(KeyCode.Space);
            // Gazing at the table before the chairs are placed must leave the book in the player's
            // hands.
            Look(table);
            Assert.True(book.hasBook);
            for (int i = 0; i < 2; i++)
            {
                Look(exo.chairs[i].pickTrigger.transform);
                Assert.True(ch.c1.liftingAChair);
                Look(exo.exoChairPosesParent.GetChild(i));
                Assert.Same(exo.exoChairPosesParent.GetChild(i), exo.chairs[i].transform.parent);
            }
            // With both chairs on their poses, the table takes the book and shows its pages.
            Look(table);
            Assert.True(book.transform.parent == exo.bookTableParent && !book.hasBook && book.mesh.activeSelf);
            Driver.Run(3.5f);
            // By 3.5 s the window effect runs, time is slowed to 0.3 and the witch is at her
            // origin at z 15.
            Assert.True(exo.windowFx.activeSelf && witch.noCrossEffective);
            Assert.Equal(.3f, Time.timeScale);
            Assert.Equal(15f, witch.transform.position.z);
            Driver.Run(5);
            Assert.Equal(1f, Time.timeScale);
            // After 5 more seconds time is back to 1, the witch is at the walls and the game-over
            // box is up with the player back in control.
            Assert.Equal(walls.position, witch.transform.position);
            Assert.True(game.goBox.activeSelf && !exo.windowFx.activeSelf && ch.manuallyControlled && !ch.legsJammed);
            Assert.False(root.musicPlayer.ambientSounds.isPlaying || root.musicPlayer.randomBG.play);
            Assert.Contains("Complete:Chapter1:Completed", GameAnalytics.Sent);
            // Data is wiped in memory and then loaded, so the unlock must come from what was
            // saved.
            DataManager.persistentData = new PersistedData();
            DataManager.load();
            Assert.True(DataManager.persistentData.Chapter2Unlocked);
            Assert.DoesNotContain(Driver.Log, l => l.StartsWith("Error"));
        }

        [Fact]
        public void Job19_InfoHintAndTorchPanelsTheHintsTorchesAndNightVision()
        {
            House(() => root.timeMachine = Make<TimeMachine>("TimeMachine"));
            Buttons buttons = root.buttons;
            hintMenuChapter1 hint = game.hintMenuC1;
            torchMenuChapter1 torches = game.torchesMenuC1;
            StereoController eyes = root.CB_SC;
            // The hint product is found by its key in the in-app list.
            InAppBridge.product hintProduct = root.inApp.productsList.Find(p => p.key == "c1Hint");
            Driver.Step();
            buttons.infoBtn();
            Assert.True(buttons.infoWarn.activeSelf);
            buttons.hintBtn();
            Assert.True(!buttons.infoWarn.activeSelf && hint.elements.activeSelf);
            Assert.Equal(Localizer.getString("GetHint"), hint.actionTextMesh.text);
            // With no purchase the action closes the menu and, half a second later, notices that
            // billing is unavailable.
            hint.action();
            Assert.False(hint.elements.activeSelf);
            Driver.Run(.5f);
            Assert.True(Logged("[Notice] Billing currently not available."));
            buttons.torchesBtn();
            Assert.True(torches.elements.activeSelf);
            // Every torch but the first shows its price tag.
            Assert.Equal(new[] { false, true, true, true }, torches.torches.Select(t => t.priceTag.gameObject.activeSelf));
            torches.torchSelect(2);
            // Selecting an unbought torch queues one billing notice.
            Assert.Equal("Billing currently not available.", root.notifier.queuedNotifs.Single().msg);
            // The torch menu closes on its own between 9.6 and 10.1 s after it opened.
            Driver.Run(9.6f);
            Assert.True(torches.elements.activeSelf);
            Driver.Run(.5f);
            Assert.False(torches.elements.activeSelf);

            // A purchase stores one hint use under C1HU, and the action text becomes UseHint.
            root.inApp.purchaseSuccessfull(hintProduct);
            Assert.Equal(1, PlayerPrefs.GetInt("C1HU"));
            buttons.hintBtn();
            Assert.Equal(Localizer.getString("UseHint"), hint.actionTextMesh.text);
            hint.action();
            // Using that hint and then finding the book leaves C1HU at 0.
            book.bookFound();
            Assert.Equal(0, PlayerPrefs.GetInt("C1HU"));
            // A second bought hint is used, and the popups show the hint text for the book's
            // current spot and then the next piece.
            root.inApp.purchaseSuccessfull(hintProduct);
            hint.open();
            hint.action();
            DismissPopups();
            Assert.True(Logged("[Popup] " + Localizer.getString("HintAdded")));
            Assert.True(Logged("[Popup] To find the book, search the kids' room."));
            Assert.True(Logged("[Popup] To find the next torn page, search the hospital room."));

            // Buying torch3 applies its colour, switches off direct rendering and enables the
            // noise effect; selecting torch 0 undoes them.
            root.inApp.purchaseSuccessfull(root.inApp.productsList.Find(p => p.key == "torch3"));
            Assert.True(torches.torchLight.color == torches.torches[3].color && !eyes.directRender && torches.ns[0].enabled);
            Assert.False(torches.torches[3].priceTag.gameObject.activeSelf);
            torches.torchSelect(0);
            Assert.True(torches.torchLight.color == torches.torches[0].color && eyes.directRender && !torches.ccc[0].enabled);

            // Runs until half a second past 600 s of game time, when night vision is switched on
            // by itself.
            Driver.Run(600 - Time.time + .5f);
            Assert.True(!eyes.directRender && torches.ccc[0].enabled);
            // Fifteen seconds later it asks whether to keep night vision and switches it off
            // again.
            Driver.Run(15);
            DismissPopups();
            Assert.True(Logged("[Popup] Want to continue with this night vision mode? Access it from options below!"));
            Assert.True(eyes.directRender && !torches.ccc[0].enabled);
        }

        [Fact]
        public void Rounds_AdvanceOnlyOnceTheirEventsAreDoneAndTheLoopAsksForTheNext()
        {
            Event_Loop loop = null;
            House(() =>
            {
                // Round 0 allows only the trail and round 1 only the frames, and each round needs
                // its one event completed.
                game.rounds = new[] { Round(trail), Round(frames) };
                game.se = new[] { trail.transform, frames.transform };
                // The loop's zone is at x 20 behind the wall; entering it takes control away and
                // moves the player to d2 within half a second.
                loop = Zone("Loop", null, 20, 0).gameObject.AddComponent<Event_Loop>();
                loop.gameObject.AddComponent<EventUnit>();
                loop.d1 = At("LoopDoorway", null, 20, 1, 2);
                loop.d2 = At("LoopBack", null, 30, 1, -5);
                loop.eDoor = Door("LoopDoor", 30, -4);
            });
            Driver.Step(2);
            Assert.True(game.getEventPermission(trail.transform) && !game.getEventPermission(frames.transform));
            Go(loop.transform);
            Assert.False(ch.manuallyControlled);
            Driver.Run(.5f);
            Assert.Equal(loop.d2.position, ch.transform.position);
            Assert.True(loop.eDoor.GetComponent<Animation>().IsPlaying("doorOpenI"));
            Driver.Run(5);
            // Five seconds later control returns, the loop door closes and the looped sound plays.
            Assert.True(ch.manuallyControlled && loop.eDoor.GetComponent<Animation>().IsPlaying("doorCloseI"));
            Assert.Contains(root.sfxLib.looped, root.musicPlayer.alertSounds.OneShots);
            Assert.Equal(0, game.currentRound);
            trail.helper.eventCompleted = true;
            // The round advances only once the trail is complete; the next round's event then gets
            // permission and its trigger.
            game.nxtRound();
            Assert.Equal(1, game.currentRound);
            Assert.True(game.getEventPermission(frames.transform) && frames.helper.triggers[0].gameObject.activeSelf);
            // resetGame clears event completion and the round; nxtRound(true) advances even though
            // the trail is no longer complete.
            game.resetGame();
            Assert.False(trail.helper.eventCompleted);
            Assert.Equal(0, game.currentRound);
            game.nxtRound(true);
            Assert.Equal(1, game.currentRound);

            // Two flickers in a row must leave the ambient light changed and dim, with red at 0.3
            // or less.
            game.flickrGlobalLight();
            game.flickrGlobalLight();
            Color before = RenderSettings.ambientLight;
            Driver.Run(1);
            Assert.True(RenderSettings.ambientLight != before && RenderSettings.ambientLight.r <= .3f);
        }

        [Fact]
        public void RoomEvents_RunTheFirstUnfinishedEventElseAnEmptyRoomOrTheBoss()
        {
            RoomEventsManager bedroom = null;
            Event_bedroomRadio radio = null;
            Transform shelf = null, leave = null;
            House(() =>
            {
                bedroom = Room("Bedroom", Root.roomName.bedroom, out GameObject inside);
                Event_bedroomSuicide suicide = Make<Event_bedroomSuicide>("Suicide", bedroom.transform);
                // The suicide event is already complete, so the radio is the first unfinished
                // event in the list.
                Helper(suicide).eventCompleted = true;
                radio = Make<Event_bedroomRadio>("Radio", bedroom.transform);
                radio.room = bedroom.GetComponent<room>();
                radio.roomsDoor = bedroom.roomsDoor;
                shelf = At("Shelf", inside.transform, 2, 1, 7);
                radio.radio = At("RadioSet", shelf, 0, 0, 0).gameObject.AddComponent<bedroomRadio>();
                // The radio's first trigger, at z 7 inside the room, does not start it; the second
                // is in the corridor at x -8.
                Helper(radio, Trig(radio.transform, 0, 7, false), Trig(radio.transform, -8, 4.5f));
                bedroom.eventTransforms = new[] { suicide.transform, radio.transform };
                // A trigger at z -3 on the room that only ends; stepping on it leaves the room.
                leave = Trig(bedroom.transform, 0, -3, false, true).transform;
                game.corridorEvents.startEv = -1;
            });
            // The room's first child is the door trigger at z 4.5 that the room helper adds.
            Transform doorway = bedroom.transform.GetChild(0);
            Animation door = bedroom.roomsDoor.GetComponent<Animation>();
            Driver.Step(2);
            Assert.NotNull(game.corridorEvents.currentEvent);
            Go(doorway);
            Assert.True(radio.p1 && shelf.gameObject.activeInHierarchy);
            Driver.Run(1);
            // Reaching the radio trigger puts the radio on the player's radio target and plays the
            // hit sound.
            Go(radio.helper.triggers[0]);
            Driver.Run(.5f);
            Assert.Same(ch.c1.radioTarget, radio.radio.transform.parent);
            Assert.Equal(Vector3.zero, radio.radio.transform.localPosition);
            Assert.Contains(root.sfxLib.radioHit, root.musicPlayer.alertSounds.OneShots);
            // Leaving completes the radio, puts it back on its shelf and returns the player to the
            // corridor.
            Go(leave);
            Assert.True(radio.helper.eventCompleted && radio.radio.transform.parent == shelf);
            Assert.Equal(Root.roomName.corridor, ch.c1.currentRoom);

            Driver.Run(3);
            Go(doorway);
            Driver.Run(1.1f);
            // With every event done, a new visit runs an empty room with the door open.
            Assert.True(bedroom.nullEventRunning && door.IsPlaying("doorOpen2"));
            Go(leave);
            Assert.True(door.IsPlaying("doorClose2") && !bedroom.nullEventRunning);

            // With random events and the boss allowed, entering brings the witch to the ghost
            // target; two seconds later she is gone to the black hole.
            bedroom.randomiseEvents = bedroom.supportsBoss = true;
            Driver.Run(4);
            Go(doorway);
            Driver.Run(1.1f);
            Assert.Equal(ch.c1.ghostTarget.position, witch.transform.position);
            Assert.Contains(root.sfxLib.witchAttack, witch.sounds.OneShots);
            Driver.Run(2);
            Assert.Equal(root.blackHole.position, witch.transform.position);
            Go(leave);
            // Without the boss, the room falls back to the empty-room run.
            bedroom.supportsBoss = false;
            Driver.Run(4);
            Go(doorway);
            Driver.Run(1.1f);
            Assert.True(bedroom.nullEventRunning && door.IsPlaying("doorOpen2"));
        }

        [Fact]
        public void Hospital_CompletesOnlyWhenAllFourStepsRunInOneVisit()
        {
            Event_Hospital e = null;
            Event_Hospital02 f = null;
            GameObject inside = null;
            Transform ghost = null;
            House(() =>
            {
                e = Make<Event_Hospital>("Hospital");
                e.room = inside = Off("HospitalInside");
                e.m_door = Door("HospitalDoor", 24, .5f);
                // The box stands near the third trigger; gazing at it calls focused on it.
                e.box = Gazed(At("Box", null, 28, 1.6f, -3).gameObject, () => e.box.focused()).AddComponent<hospitalBox>();
                e.box.hospitalEvent = e.transform;
                e.coyote = Sound(e.gameObject, "coyote", 0);
                e.panic = Sound(e.gameObject, "panic", 0);
                e.girl = e.gameObject.AddComponent<AudioSource>();
                ghost = Make<tk2dSprite>("Ghost").transform;
                e.ghost = ghost;
                ghost.gameObject.SetActive(false);
                // Three starting triggers at x 20, 24 and 28 and a plain fourth at 32.
                Row(e, "sssp");
                f = Make<Event_Hospital02>("Hospital02");
                f.room = Off("Inside02");
                f.m_door = Door("Door02", 44, .5f);
                f.box = e.box;
                f.coyote = Sound(f.gameObject, "coyote", 0);
                f.panic = Sound(f.gameObject, "panic", 0);
                f.ghost = Off("Ghost02").transform;
                // The shorter variant shares the box and uses triggers at x 40 to 52.
                Row(f, "sssp", 40);
            });
            Driver.Step(2);
            e.SetupEvent();
            Go(e.helper.triggers[0]);
            Assert.True(inside.activeSelf);
            // Jumping straight to the last trigger closes the door with no completion or
            // first-step flag, and hides the room.
            Go(e.helper.triggers[3]);
            Driver.Run(.5f);
            Assert.True(e.m_door.GetComponent<Animation>().IsPlaying("doorCloseI"));
            Assert.False(e.helper.eventCompleted || e.p1 || inside.activeSelf);
            Driver.Run(4);

            e.SetupEvent();
            // Three triggers in order, four seconds each, then the door closes and the coyote
            // plays.
            for (int i = 0; i < 3; i++)
            {
                Go(e.helper.triggers[i]);
                Driver.Run(4);
            }
            Assert.True(e.coyote.isPlaying && e.m_door.GetComponent<Animation>().IsPlaying("doorClose2"));
            // The gaze on the box swaps the coyote for panic; ten seconds later the ghost is in
            // and the panic has stopped.
            Look(e.box.transform);
            Assert.True(e.panic.isPlaying && !e.coyote.isPlaying);
            Driver.Run(10);
            Assert.True(ghost.gameObject.activeSelf && !e.panic.isPlaying);
            // The last trigger brings the scream and opens the door, and the ghost is gone a
            // second later.
            Go(e.helper.triggers[3]);
            Driver.Run(1.1f);
            Assert.Contains(root.sfxLib.womanScream, e.girl.OneShots);
            Assert.True(e.m_door.GetComponent<Animation>().IsPlaying("doorOpenI"));
            Driver.Run(1);
            Assert.False(ghost.gameObject.activeSelf);
            // Leaving now completes the event and hides the room.
            Away();
            Assert.True(e.helper.eventCompleted && !inside.activeSelf);

            // Left before the ghost of the shorter variant came in: it stays out.
            f.SetupEvent();
            for (int i = 0; i < 3; i++)
            {
                Go(f.helper.triggers[i]);
                Driver.Run(4);
            }
            // Stopped before its ghost came in, the variant shows no ghost, no panic and no
            // completion.
            f.StopEvent();
            Driver.Run(1.5f);
            Assert.False(f.ghost.gameObject.activeSelf || f.panic.isPlaying || f.helper.eventCompleted);
        }

        [Fact]
        public void KidsRooms_CompleteOnlyWhenTheScareWasSeen()
        {
            Event_KidsRoom01 k1 = null;
            Event_KidsRoom02 k2 = null;
            House(() =>
            {
                k1 = Kids<Event_KidsRoom01>(20);
                k2 = Kids<Event_KidsRoom02>(40);
            });
            Driver.Step(2);
            k1.SetupEvent();
            Go(k1.helper.triggers[0]);
            // Ten seconds in, the horse plays but the kid is not shown yet.
            Driver.Run(10);
            Assert.True(k1.horse.isPlaying && !k1.kid.gameObject.activeSelf);
            // Leaving before the kid appears counts as not seen: no completion, and the horse
            // stops.
            Away();
            Assert.False(k1.helper.eventCompleted || k1.horse.isPlaying);
            Go(k1.helper.triggers[0]);
            // Staying 15.5 s shows the kid, and leaving then completes the event.
            Driver.Run(15.5f);
            Assert.True(k1.kid.gameObject.activeSelf);
            Away();
            Assert.True(k1.helper.eventCompleted);

            k2.SetupEvent();
            Go(k2.helper.triggers[0]);
            Driver.Run(9.5f);
            Assert.True(k2.boy.activeSelf && k2.baby.isPlaying);
            // finishEvent puts the boy on the player's boy target for a while, then hides him.
            k2.finishEvent();
            Driver.Run(3.2f);
            Assert.True(k2.boy.activeSelf && k2.boy.transform.parent == ch.c1.boyTarget);
            Driver.Run(1);
            Assert.False(k2.boy.activeSelf);
            Away();
            // Leaving completes the event and stops the baby.
            Assert.True(k2.helper.eventCompleted && !k2.baby.isPlaying);
        }

        [Fact]
        public void BathroomWitch_HitsTheWallThenTurnsScreamsAndVanishesInTheDark()
        {
            Event_Bathtub02 e = null;
            House(() =>
            {
                room r = new GameObject("Bathroom").AddComponent<room>();
                r.gameObject.AddComponent<RoomEventsManager>();
                e = Make<Event_Bathtub02>("Bathtub02", r.transform);
                e.room = r;
                e.roomsDoor = Door("BathroomDoor", 20, .5f);
                e.bathtubAnimations = Anim(new GameObject("Hand"), "hand");
                e.bathtubAudioSource = e.gameObject.AddComponent<AudioSource>();
                e.witchPos = At("WitchInBathroom", null, 24, 1, 2);
                // Two starting triggers at x 20 and 24, with the door at x 20.
                Row(e, "ss");
            });
            Driver.Step(2);
            e.SetupEvent();
            Go(e.helper.triggers[0]);
            Driver.Run(4);
            Go(e.helper.triggers[1]);
            Driver.Run(2);
            // By the second trigger the event is complete and the witch is at the wall, having hit
            // her head three times.
            Assert.True(e.helper.eventCompleted && witch.bathroom && witch.ghostAnimations.IsPlaying("bathroomWall"));
            Assert.Equal(e.witchPos.position, witch.transform.position);
            Assert.Equal(3, witch.sounds.OneShots.Count(c => c == root.sfxLib.bathroomHeadHit));
            // finish turns her to look; 1.6 s later she screams in a black screen and leaves for
            // the black hole with no further head hits.
            e.finish();
            Driver.Run(1);
            Assert.True(witch.ghostAnimations.IsPlaying("bathroomLook") && !witch.bathroom);
            Driver.Run(1.6f);
            Assert.Contains(root.sfxLib.womanScream, witch.sounds.OneShots);
            Assert.True(game.blackoutSprite.color == Color.black);
            Assert.Equal(root.blackHole.position, witch.transform.position);
            Assert.Equal(3, witch.sounds.OneShots.Count(c => c == root.sfxLib.bathroomHeadHit));
            Driver.Run(1);
            // One second on, the screen is clear and the door opens.
            Assert.True(game.blackoutSprite.color.a == 0 && e.roomsDoor.GetComponent<Animation>().IsPlaying("doorOpen2"));
        }

        // ---- the house's parts ----

        /// <summary>The player is there at once (as a teleport), and the triggers there hear him.</summary>
        void Go(Transform to)
        {
            // The move is a direct teleport; the tenth of a second lets the triggers notice the
            // player.
            ch.transform.position = to.position;
            Driver.Run(.1f);
        }

        void Away()
        {
            // This point is outside every trigger zone the tests build, so any event waiting for
            // an exit sees the player leave.
            ch.transform.position = new Vector3(10, 1, -10);
            Driver.Run(.1f);
        }

        /// <summary>Triggers in a row from x, 4 apart, deep enough to hold the player walking into the wall; s starts, e ends, p plain.</summary>
        static EventHelper Row(Component ev, string kinds, float x = 20)
        {
            // Kind 's' starts, 'e' ends and any other letter is plain. The i-th trigger is at x +
            // 4i, so "sssp" at 20 gives 20, 24, 28 and 32.
            return Helper(ev, kinds.Select((k, i) => Trig(ev.transform, x + 4 * i, 0, k == 's', k == 'e', 6)).ToArray());
        }

        static GameManager.round Round(Component ev)
        {
            // The round allows, stops and requires the same single event.
            return new GameManager.round { allowedEvents = new[] { ev.transform }, toStopEvents = new[] { ev.transform }, requiredEvents = new[] { ev.GetComponent<EventHelper>() } };
        }

        /// <summary>A kids' room event with its door and its one trigger at x.</summary>
        static T Kids<T>(float x) where T : MonoBehaviour
        {
            T e = Make<T>(typeof(T).Name);
            // dynamic lets the two kids' room types take the same field names without a shared
            // type; a missing field fails only at run time.
            dynamic d = e;
            room r = new GameObject("KidsRoom").AddComponent<room>();
            d.room = r;
            d.roomsDoor = Door("KidsDoor", x, .5f);
            d.pathPoints = new[] { At("KidFrom", null, x, 0, 0), At("KidTo", null, x + 3, 0, 0) };
            d.kid = Off("Kid").transform;
            d.horse = Sound(Anim(new GameObject("Horse"), "rock").gameObject, "horse", 0);
            d.babybed = Sound(Anim(new GameObject("BabyBed"), "swing").gameObject, "babybed", 0);
            d.baby = Sound(new GameObject("Baby"), "baby", 0);
            d.boy = Make<tk2dSprite>("Boy").gameObject;
            d.boy.SetActive(false);
            // One plain trigger at x gives the event its only trigger, index 0.
            Row(e, "p", x);
            return e;
        }

        void DismissPopups()
        {
            // Eight dismissals, 0.3 s apart, give queued popups time to appear and be logged.
            for (int i = 0; i < 8; i++)
            {
                Popup.instance.dismiss();
                Driver.Run(.3f);
            }
        }

        /// <summary>The player turns his head to it and holds his gaze until it fills.</summary>
        void Look(Transform at)
        {
            // Aims the headset from the head's position to the target; 2.6 s of gaze lets the gaze
            // fill.
            headset.rotation = Quaternion.LookRotation(at.position - ch.c1.head.transform.position);
            Driver.Run(2.6f);
        }

        /// <summary>Something the gaze can fill: onFocus calls focus.</summary>
        static GameObject Gazed(GameObject g, UnityEngine.Events.UnityAction focus)
        {
            // Layer 8 is the gaze caster's mask, and the trigger collider gives the ray something
            // to hit.
            g.layer = 8;
            g.AddComponent<BoxCollider>().isTrigger = true;
            g.AddComponent<gazeInteract>().onFocus.AddListener(focus);
            return g;
        }

        /// <summary>A room with its contents hidden, its door at z = 5 and the door's trigger just before it.</summary>
        RoomEventsManager Room(string name, Root.roomName which, out GameObject inside)
        {
            // The contents start hidden and are the room's only listed objects.
            GameObject r = new GameObject(name);
            room rm = r.AddComponent<room>();
            inside = Off(name + "Inside");
            rm.objects = new[] { inside };
            RoomEventsManager m = r.AddComponent<RoomEventsManager>();
            m.thisRoom = which;
            m.roomsDoor = Door(name + "Door", 0, 5);
            // The door trigger is the room's first child, at z 4.5 just before the door at 5.
            Trig(r.transform, 0, 4.5f);
            return m;
        }

        static door Door(string name, float x, float z)
        {
            door d = At(name, null, x, 1, z).gameObject.AddComponent<door>();
            d.direction = "front";
            // Four 5-second clips; the first, doorOpen2, becomes the default clip.
            Anim(d.gameObject, "doorOpen2", "doorClose2", "doorOpenI", "doorCloseI");
            d.gameObject.AddComponent<AudioSource>();
            // A child half a unit before the door, as the door's first child.
            At("Stand", d.transform, 0, 0, -.5f);
            return d;
        }

        static GameObject Off(string name)
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            return g;
        }

        static Transform At(string name, Transform parent, float x, float y, float z)
        {
            Transform t = new GameObject(name).transform;
            // The parent is set without keeping world position, so these numbers are local; with a
            // null parent they are world coordinates.
            t.SetParent(parent, false);
            t.localPosition = new Vector3(x, y, z);
            return t;
        }

        static BoxCollider Zone(string name, Transform parent, float x, float z, float depth = 1)
        {
            // A trigger box at height 1, 3 wide and 2 high, with depth running along z.
            BoxCollider b = At(name, parent, x, 1, z).gameObject.AddComponent<BoxCollider>();
            b.isTrigger = true;
            b.size = new Vector3(3, 2, depth);
            return b;
        }

        static EventTrigger Trig(Transform ev, float x, float z, bool starts = true, bool ends = false, float depth = 1)
        {
            EventTrigger t = Zone("Trigger", ev, x, z, depth).gameObject.AddComponent<EventTrigger>();
            t.starts = starts;
            t.ends = ends;
            return t;
        }

        /// <summary>
        /// The corridor side of a room's door, behind the start: it ends the room, then the event
        /// (which switches the trigger off, so no later component of it hears the entry).
        /// </summary>
        static EventTrigger Leave(Component ev, Component room)
        {
            // Sits at z -1.5 under the event's transform; its target is the room.
            EventTrigger t = Trig(ev.transform, 0, -1.5f, false, true);
            t.event_transform = room.transform;
            // A second trigger component on the same object only ends, with no target of its own.
            t.gameObject.AddComponent<EventTrigger>().ends = true;
            return t;
        }

        static EventHelper Helper(Component ev, params EventTrigger[] triggers)
        {
            EventHelper h = ev.gameObject.AddComponent<EventHelper>();
            // Kept as transforms in the given order, which is the order the tests index them by.
            h.triggers = triggers.Select(t => t.transform).ToArray();
            return h;
        }

        static Animation Anim(GameObject go, params string[] clips)
        {
            Animation a = go.AddComponent<Animation>();
            foreach (string c in clips)
                a.clips.Add(new AnimationClip(c, 5));
            // The first clip becomes the default clip.
            a.clip = a.clips[0];
            return a;
        }

        /// <summary>An AudioSource with a clip of that length; 0 loops.</summary>
        static AudioSource Sound(GameObject go, string clip, float seconds)
        {
            AudioSource s = go.AddComponent<AudioSource>();
            // A length of 0 gives a 10-second clip that loops; any other length gives a clip that
            // plays once.
            s.clip = seconds > 0 ? Clip(clip, seconds) : Loop(clip);
            s.loop = seconds == 0;
            return s;
        }

        static AudioClip Loop(string name)
        {
            // Every looping clip in the house is 10 seconds long.
            return Clip(name, 10);
        }
    }
}
