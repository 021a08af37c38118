/*
 * Builds one player body on a flat floor and drives it frame by frame through Driver, checking
 * walking, scripted moves, health, blackout, doors, head turns, chairs, shooting, falls,
 * interactions, eyelids and the vibration components. Scene builds a fresh player for each test
 * and fills the ch and head fields, which the later steps read. Its nesting of head, head bob and
 * camera shake lets each test read one effect from a single local position. Chapter2 adds an
 * inactive chapter-two manager only for the tests whose calls reach it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 12: the player's body on a floor, moved by the stand-in's CharacterController.</summary>
    public class BodyTests : GameTest
    {
        /// <summary>
        /// Set by Scene inside its build, so it is valid only after Scene has run in the same test.
        /// </summary>
        Character ch;
        /// <summary>
        /// The head built by Scene; it is also ch.c1.head and the parent of the blood, blackout and
        /// bob objects.
        /// </summary>
        CharacterHead head;

        /// <summary>
        /// The shake object sits under the head bob, so its local position holds only the shake
        /// offset; a value of zero means no shake is running.
        /// </summary>
        Transform Cam { get { return ch.camShake.transform; } }

        /// <summary>What failed() and Gun.shoot touch; inactive, so chapter 2 does not start.</summary>
        static GameManagerC2 Chapter2()
        {
            // The object is switched off before any component is added, so none of the chapter-two
            // components starts.
            GameObject c2 = new GameObject("Chapter2");
            c2.SetActive(false);
            // Root.ins.gameC2 is set in the same statement, which is how code that goes through
            // Root finds this manager.
            GameManagerC2 game = Root.ins.gameC2 = c2.AddComponent<GameManagerC2>();
            game.root = Root.ins;
            game.hintMenuObj = c2.transform;
            game.hintMenu = c2.AddComponent<hintMenuChapter2>();
            game.hintMenu.elements = new GameObject("Hints");
            GameOverMsg box = game.gameOverMsg = c2.AddComponent<GameOverMsg>();
            box.boxGameObject = new GameObject("Box");
            // All three text fields point at one mesh named Over, which is the name the death
            // test's log line carries.
            box.titleTextMesh = box.msgTextMesh = box.actionTextMesh = Make<tk2dTextMesh>("Over");
            return game;
        }

        /// <summary>
        /// Falls from 1 at time 0 to 0 at time 1; it serves as the shake's fall-off on both axes.
        /// </summary>
        static AnimationCurve Fall() { return new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)); }

        /// <summary>
        /// The 0.01 tolerance absorbs the controller's skin and frame rounding; the failure message
        /// shows the actual vector.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

        /// <summary>
        /// Adds an Animation whose clips are each 0.5 seconds long, named so that IsPlaying can be
        /// checked by name.
        /// </summary>
        static Animation Clips(GameObject go, params string[] names)
        {
            Animation a = go.AddComponent<Animation>();
            foreach (string n in names)
                a.clips.Add(new AnimationClip(n, 0.5f));
            return a;
        }

        /// <summary>
        /// y is the player's starting height; the floor's top face is at 0, so any y above 1 starts
        /// with a fall onto it.
        /// </summary>
        void Scene(float y = 1)
        {
            Driver.Build(() =>
            {
                Root root = Example.Services.Build();
                // A 50 by 50 box, 1 thick and centred at -0.5, so its top is exactly y = 0.
                BoxCollider floor = Make<BoxCollider>("Floor");
                floor.size = new Vector3(50, 1, 50);
                floor.transform.position = new Vector3(0, -0.5f, 0);
                ch = root.character = Make<Character>("Player");
                ch.transform.position = new Vector3(0, y, 0);
                ch.chController = ch.gameObject.AddComponent<CharacterController>();
                // The bridge drives the same CharacterController the character holds, and its
                // speed of 2 sets how far a walk goes.
                ch.ccBridge = ch.gameObject.AddComponent<CharacterControllerBridge>();
                ch.ccBridge.chController = ch.chController;
                ch.ccBridge.speed = 2;
                head = ch.c1.head = Make<CharacterHead>("Head", ch.transform);
                head.character = ch;
                // The bridge turns movement by the rotating head, so walking follows the head's
                // yaw rather than the body's.
                head.rotatingHead = ch.ccBridge.rotationParent = head.transform;
                // The tracked object whose rotation the head copies; tests set its yaw to steer
                // the walk.
                head.stored = Make<CardboardHead>("Tracked", ch.transform).transform;
                ch.footstepAudioSource = ch.gameObject.AddComponent<AudioSource>();
                ch.footstepAudioSource.clip = Example.Placeholder.Clip("step", 0.1f);
                ch.animations = Clips(ch.gameObject, "breathe", "door", "crossUp");
                // Blood and blackout sprites hang from the head; the blackout starts fully
                // transparent so that later alpha checks start from 0.
                ch.healthSprite = Make<tk2dSprite>("Blood", head.transform);
                ch.blackoutSprite = Make<tk2dSprite>("Black", head.transform);
                ch.blackoutSprite.color = new Color(0, 0, 0, 0);
                ch.headBob = Make<HeadBob>("Bob", head.transform);
                ch.headBob.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
                // The camera shake is a child of the head bob, so bob and shake offsets stay
                // apart.
                ch.camShake = Make<Shake>("Cam", ch.headBob.transform);
                ch.camShake.fallX = ch.camShake.fallY = Fall();
            });
            // One step after the build lets every component start before a test acts.
            Driver.Step();
        }

        [Fact]
        public void Job12_WalksAlongTheHeadWithFootstepsAndBobThenStopsToBreathe()
        {
            Scene();
            // A yaw of 90 on the tracked head turns the walk from +z to +x.
            head.stored.localEulerAngles = new Vector3(0, 90, 0);
            Driver.Run(0.5f);
            // The half second before this lets the head take on the tracked yaw before the first
            // move.
            ch.toggleWalk();
            List<float> steps = new List<float>();
            float bob = 0;
            bool was = false;
            // 180 steps of walking at speed 2 should end 3 units along +x, which is the position
            // checked after the loop.
            for (int i = 0; i < 180; i++)
            {
                Driver.Step();
                bool playing = ch.footstepAudioSource.isPlaying;
                // Counts only rising edges of isPlaying; each 0.1-second step clip stops between
                // footsteps, so every footstep is one new entry.
                if (playing && !was)
                    steps.Add(Time.time);
                was = playing;
                // Keeps the largest forward offset of the bob over the walk; the check after the
                // loop expects it between 0.2 and 0.26.
                bob = System.Math.Max(bob, System.Math.Abs(ch.headBob.transform.localPosition.z));
            }
            Near(new Vector3(3, 1, 0), ch.transform.position);
            // Four footsteps over the walk, each 0.69 to 0.92 seconds after the one before.
            Assert.Equal(4, steps.Count);
            for (int i = 1; i < steps.Count; i++)
                Assert.InRange(steps[i] - steps[i - 1], 0.69f, 0.92f);
            Assert.InRange(bob, 0.2f, 0.26f);
            // With the legs jammed, the toggle must leave the walk running.
            ch.legsJammed = true;
            ch.toggleWalk();
            Assert.True(ch.isWalking);
            ch.legsJammed = false;
            // Unjammed, the same toggle stops the walk and switches to the breathe animation.
            ch.toggleWalk();
            Assert.True(ch.animations.IsPlaying("breathe"));
            // A second walk and stop must return to breathe again, so the stop path cannot depend
            // on this being the first walk.
            ch.toggleWalk();
            ch.toggleWalk();
            Assert.True(ch.animations.IsPlaying("breathe"), "breathes again after a second walk");
            // After the stop the body must not drift and the bob must settle back to its rest pose
            // within a second.
            Vector3 stop = ch.transform.position;
            Driver.Run(1f);
            Near(stop, ch.transform.position);
            Near(Vector3.zero, ch.headBob.transform.localPosition);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WithoutABridgeTheWalkingMessageReachesTheMover(bool cardboard)
        {
            Scene();
            // The bridge is switched off and cleared so that walk and stopWalking have to reach
            // whichever mover is added next.
            ch.ccBridge.enabled = false;
            ch.ccBridge = null;
            if (cardboard)
            {
                // The controller-based mover gets the same CharacterController, head and a slow
                // speed of 0.1.
                cardboardInputController legs = ch.gameObject.AddComponent<cardboardInputController>();
                legs.chController = ch.chController;
                legs.rotationParent = head.transform;
                legs.speed = 0.1f;
            }
            else
            {
                CharController legs = ch.gameObject.AddComponent<CharController>();
                legs.rotationParent = head.transform;
                legs.speed = 0.1f;
                // layerToMove is layer 8, the wall's layer, and the wall stands 1.2 ahead at head
                // height, so this mover runs into it.
                legs.layerToMove = 1 << 8;
                BoxCollider wall = Make<BoxCollider>("Wall");
                wall.gameObject.layer = 8;
                wall.transform.position = new Vector3(0, 1, 1.2f);
            }
            Driver.Step();
            ch.walk();
            Driver.Run(1f);
            // Both movers must have gone between 0.55 and 1.05 along +z in one second; neither
            // gets through the wall at 1.2.
            Assert.InRange(ch.transform.position.z, 0.55f, 1.05f);
            ch.stopWalking();
            float z = ch.transform.position.z;
            Driver.Run(0.5f);
            // After stopWalking, z must hold to four decimals for half a second.
            Assert.Equal(z, ch.transform.position.z, 4);
            // Only CharController has interrupted; with the controller-based mover no
            // CharController exists, and ?? false makes the expected value false.
            Assert.Equal(!cardboard, ch.GetComponent<CharController>()?.interrupted ?? false);
        }

        [Fact]
        public void GoToPointCallsBackMoveToKeepsHeightAndFreezeHolds()
        {
            Scene();
            bool arrived = false;
            ch.walk();
            // goToPoint must stop the free walk at once, before the scripted move takes over.
            ch.goToPoint(new Vector3(2, 1, 0), 1, () => arrived = true);
            Assert.False(ch.isWalking);
            // The callback must not fire in the first 1.5 seconds and must fire by 2 seconds, when
            // the body stands on (2, 1, 0).
            Driver.Run(1.5f);
            Assert.False(arrived);
            Driver.Run(0.5f);
            Assert.True(arrived);
            Near(new Vector3(2, 1, 0), ch.transform.position);
            // moveTo ignores the target's height: the target is at y 5 but the body must stay at y
            // 1.
            ch.moveTo(new Vector3(2, 5, 3));
            Driver.Run(0.7f);
            Near(new Vector3(2, 1, 3), ch.transform.position);
            // freeze leaves manual control off and holds the body where it is.
            ch.freeze();
            Assert.False(ch.manuallyControlled);
            // A direct write of the transform must be undone within two steps, back to the frozen
            // position.
            ch.transform.position = new Vector3(9, 1, 9);
            Driver.Step(2);
            Near(new Vector3(2, 1, 3), ch.transform.position);
        }

        [Fact]
        public void HealthClampsShowsTheOverlayHealsByTensAndDeathReachesChapterTwo()
        {
            Scene();
            // Starting from 100, -60 leaves 40 health; the overlay alpha checked next is 0.6, that
            // is 1 - 40/100.
            ch.affectHealth(-60);
            Assert.Equal(0.6f, ch.healthSprite.color.a, 4);
            // Values outside 0 to 100 clamp: 150 gives 100 and -20 gives 0, with a full overlay at
            // 0.
            ch.setHealth(150);
            Assert.Equal(100, ch.health);
            ch.setHealth(-20);
            Assert.Equal(0, ch.health);
            Assert.Equal(1f, ch.healthSprite.color.a);
            // heal adds 10 at once and another 10 every half second, so 20 after 0.5 s and full
            // 100 after a further 5 s.
            ch.heal();
            Assert.Equal(10, ch.health);
            Driver.Run(0.5f);
            Assert.Equal(20, ch.health);
            Driver.Run(5f);
            Assert.Equal(100, ch.health);

            // The chapter-two manager has to exist before the fatal hit, because death goes
            // through its game-over message.
            GameManagerC2 game = Chapter2();
            // A hit of 100 from full health is fatal: it logs the game-over text, jams the legs
            // and resets health to 100.
            ch.affectHealth(-100);
            Assert.True(Logged("[Over] You Died!"));
            Assert.True(ch.legsJammed);
            Assert.Equal(100, ch.health);
            // Dismissing the game-over message is what frees the legs again.
            game.gameOverMsg.dismiss();
            Assert.False(ch.legsJammed);
        }

        [Fact]
        public void BlackoutFadesInAndRecoveryFadesOut()
        {
            Scene();
            // blackout with no argument turns the sprite fully black in the same call.
            ch.blackout();
            Assert.Equal(Color.black, ch.blackoutSprite.color);
            // A recovery of 0.5 s must have cleared the sprite by 0.9 s.
            ch.RecBlackout(0.5f);
            Driver.Run(0.9f);
            Assert.Equal(0f, ch.blackoutSprite.color.a);
            // blackout(1) fades in over time, so half a second in the alpha must be between 0.2
            // and 0.6.
            ch.blackout(1);
            Driver.Run(0.5f);
            Assert.InRange(ch.blackoutSprite.color.a, 0.2f, 0.6f);
        }

        [Fact]
        public void OpeningADoorLooksMovesOpensAndWalksOnAfterFourSeconds()
        {
            Scene();
            door d = Make<door>("Door");
            // "right" must leave the head at yaw 90 once the door sequence has turned it.
            d.direction = "right";
            d.transform.position = new Vector3(0, 0, 5);
            new GameObject("Spot").transform.SetParent(d.transform, false);
            // The door's first child is its standing spot: door at z 5 plus local z -1 gives (0,
            // 0, 4), and the player keeps his height of 1 there.
            d.transform.GetChild(0).localPosition = new Vector3(0, 0, -1);
            Animation anim = Clips(d.gameObject, "doorOpen");
            AudioSource creak = d.gameObject.AddComponent<AudioSource>();
            ch.walk();
            // The call must stop the walk; within 1.1 s the player has lost manual control,
            // looked, moved to the spot and started the door's clip and sound.
            ch.openTheDoor(d, "doorOpen", Root.ins.sfxLib.doorOpen);
            Assert.False(ch.isWalking);
            Driver.Run(1.1f);
            Assert.False(ch.manuallyControlled);
            Assert.Equal(90f, head.transform.localEulerAngles.y, 1);
            Near(new Vector3(0, 1, 4), ch.transform.position);
            Assert.True(anim.IsPlaying("doorOpen"));
            Assert.Equal("doorOpen", creak.OneShots[0].name);
            Assert.Equal("door", ch.currentAnimation);
            // About four seconds after the call, control and the walk come back.
            Driver.Run(3f);
            Assert.True(ch.manuallyControlled);
            Assert.True(ch.isWalking);
        }

        [Theory]
        [InlineData("front", 0f)]
        [InlineData("right", 90f)]
        [InlineData("back", 180f)]
        [InlineData("left", 270f)]
        public void LookTurnsTheHeadAndHandsBackTracking(string where, float yaw)
        {
            Scene();
            CardboardHead tracking = head.stored.GetComponent<CardboardHead>();
            // During the turn, head tracking is switched off so that the headset cannot fight the
            // scripted yaw.
            head.look(where);
            Assert.False(tracking.trackRotation);
            // By 0.3 s the turn is done and tracking is back on, with the head at the yaw for that
            // direction.
            Driver.Run(0.3f);
            Assert.True(tracking.trackRotation);
            Assert.Equal(yaw, head.transform.localEulerAngles.y, 1);
            // The yaw must still hold 0.3 s later, after tracking has resumed.
            Driver.Run(0.3f);
            Assert.Equal(yaw, head.transform.localEulerAngles.y, 1);
        }

        [Fact]
        public void PicksOneChairAndDropsItOnItsPose()
        {
            Scene();
            // The hold point a picked chair is parented to.
            ch.c1.chairTarget = new GameObject("Hands").transform;
            GameObject c1 = new GameObject("Chapter1");
            // The chapter-one manager is created inactive, so only its exorcism's poses parent is
            // reached.
            c1.SetActive(false);
            Root.ins.game = c1.AddComponent<GameManager>();
            Root.ins.game.ev_exo = c1.AddComponent<Event_Exorcism>();
            Transform pose = Root.ins.game.ev_exo.exoChairPosesParent = new GameObject("Poses").transform;
            exoChair chair = Make<exoChair>("Chair");
            chair.pickTrigger = new GameObject("Pick");
            // A second pick while a chair is already held is ignored: the first chair stays picked
            // and no second pick sound plays.
            ch.pickChair(chair.transform);
            ch.pickChair(new GameObject("Other").transform);
            Assert.Same(chair.transform, ch.c1.pickedChair);
            Assert.Same(ch.c1.chairTarget, chair.transform.parent);
            ch.dropChair(pose);
            Assert.Same(pose, chair.transform.parent);
            Assert.False(chair.pickTrigger.activeSelf);
            Assert.False(ch.c1.liftingAChair);
            // The alert sounds must be exactly one pick and one drop, in that order.
            Assert.Equal(new[] { "chairPick", "chairDrop" }, Root.ins.musicPlayer.alertSounds.OneShots.Select(c => c.name));
        }

        [Fact]
        public void ShootsEveryThirdOfASecondWithAGunShakeUntilStopped()
        {
            Scene();
            PoolObject bullet = Make<PoolObject>("bullet");
            // The bullet template is inactive, so only copies spawned by the pool count.
            bullet.gameObject.SetActive(false);
            Pool pool = null;
            // The pool is built inside Driver.Build so that its startup sees the bullet entry and
            // sets up the bullet key.
            Driver.Build(() => (pool = Make<Pool>("Pool")).objects = new[] { new Pool.objectDetails { m_object = bullet } });
            Chapter2().commonPool = pool;
            Gun gun = ch.c2.gun = Make<Gun>("Gun", head.transform);
            gun.nozzle = gun.transform;
            gun.flash = new GameObject("Flash");
            gun.flash_s = gun.flash.AddComponent<tk2dSprite>();
            gun.sound = gun.gameObject.AddComponent<AudioSource>();
            // A second shoot call must not start a second stream: one second of firing still gives
            // three bullets.
            ch.shoot();
            ch.shoot();
            Assert.True(ch.animations.IsPlaying("crossUp"));
            // At 0.35 s the gun shake has moved the camera off its rest position.
            Driver.Run(0.35f);
            Assert.NotEqual(Vector3.zero, Cam.localPosition);
            Driver.Run(0.65f);
            // Firing every third of a second from time 0 gives shots near 0, 0.33 and 0.67, three
            // by the one-second mark.
            Assert.Equal(3, pool.objectsDictionary["bullet"].spawnedObjects.Count);
            // Stopping returns to breathe, no bullet is spawned after it, and the camera settles
            // back to zero.
            ch.stopShooting();
            Assert.True(ch.animations.IsPlaying("breathe"));
            Driver.Run(1f);
            Assert.Equal(3, pool.objectsDictionary["bullet"].spawnedObjects.Count);
            Near(Vector3.zero, Cam.localPosition);
        }

        [Fact]
        public void AFallOverATenthRaisesLandedWithItsHeightAndTheCameraShakes()
        {
            // Starting at height 3 above a floor at 0, the body drops about 2 before landing at
            // its resting height of 1.
            Scene(3);
            List<float> falls = new List<float>();
            // landed is a static event; the list collects every fall height it raises.
            CharacterControllerBridge.landed += falls.Add;
            Driver.Run(0.8f);
            // Exactly one landing, with a reported height between 1.95 and 2.
            Assert.InRange(Assert.Single(falls), 1.95f, 2f);
            Assert.NotEqual(Vector3.zero, Cam.localPosition);
            Driver.Run(1f);
            Near(Vector3.zero, Cam.localPosition);
            // A drop of 0.08 is under a tenth, so no second landing is raised.
            ch.transform.position = new Vector3(0, 1.08f, 0);
            Driver.Run(0.5f);
            Assert.Single(falls);
            // With the shake object inactive, a further fall must still raise landed.
            ch.camShake.gameObject.SetActive(false);
            ch.transform.position = new Vector3(0, 3, 0);
            Driver.Run(0.8f);
            Assert.Equal(2, falls.Count);
            // The log must carry no message about the inactive object, which a shake still trying
            // to run would produce.
            Assert.False(Logged("inactive"), "a disabled shake no longer hears landings");
        }

        [Fact]
        public void AnInteractionEndedAtItsLastPointLeavesTheNextOneInCharge()
        {
            Scene();
            charInteract first = Make<charInteract>("Lever"), second = Make<charInteract>("Chest");
            // The first interaction has one point waiting 1 s; the second has two points, the
            // first waiting 5 s.
            first.interactionPoints = new[] { new charInteract.InteractionPoint { waitTime = 1 } };
            second.interactionPoints = new[] { new charInteract.InteractionPoint { waitTime = 5 }, new charInteract.InteractionPoint() };
            first.interact();
            Driver.Run(0.5f);
            // The second starts while the first is still at its only point; when the first ends
            // there, the second must still be current.
            second.interact();
            Driver.Run(1f);
            Assert.Same(second, ch.c2.currentlyInteractingWith);
        }

        [Fact]
        public void EyeLidsTakeTheirColoursAsTheyOpenAndClose()
        {
            Scene();
            Eye eye = Make<Eye>("Eyes", head.transform);
            eye.upperLid = new GameObject("Upper").transform;
            // Upper and bottom lids share one sprite, so a single colour check covers both.
            eye.upperLidSprite = eye.bottomLidSprite = Make<tk2dSprite>("Lids");
            eye.brightnessSprite = Make<tk2dSprite>("Dim");
            eye.lidOpenColor = new Color(1, 0.8f, 0.8f, 0);
            eye.lidCloseColor = new Color(0.5f, 0, 0, 1);
            eye.animComp = Clips(eye.gameObject, "eyeOpen", "eyeClose");
            // The upper lid starts raised by 0.1 before Open; it is set back to zero before Close.
            eye.upperLid.localPosition = new Vector3(0, 0.1f, 0);
            eye.Open();
            Driver.Step();
            Assert.True(eye.animComp.IsPlaying("eyeOpen"));
            Assert.Equal(eye.lidOpenColor, eye.upperLidSprite.color);
            Assert.Equal(eye.transparent, eye.brightnessSprite.color);
            // Opening gives the lids the open colour and the brightness sprite the transparent
            // colour.
            eye.upperLid.localPosition = Vector3.zero;
            // Within 0.1 s the close must give the lids the close colour and the brightness sprite
            // black.
            eye.Close();
            Driver.Run(0.1f);
            Assert.Equal(eye.lidCloseColor, eye.upperLidSprite.color);
            Assert.Equal(Color.black, eye.brightnessSprite.color);
        }

        [Fact]
        public void VibrateHeadBobAndShakeMoveAroundTheirRestPoseAndReturn()
        {
            Scene();
            // A fixed seed makes the random offsets of the vibrations and the shake repeat from
            // run to run.
            Driver.Seed(3);
            Vibrate v = null, sway = null;
            Driver.Build(() =>
            {
                v = Make<Vibrate>("Lamp");
                v.transform.localPosition = new Vector3(1, 2, 3);
                // The lamp vibrates on x and y by up to 0.1; after 0.3 s it must be 0.001 to 0.15
                // from (1, 2, 3).
                v.beginOnEnable = v.position = v.xPos = v.yPos = true;
                v.positionIntensity = 0.1f;
                sway = Make<Vibrate>("Sway");
                sway.transform.localEulerAngles = new Vector3(0, 30, 0);
                // The sway moves its position only, smoothly on x, so its yaw of 30 must not
                // change.
                sway.beginOnEnable = sway.position = sway.xPos = sway.smooth = true;
            });
            ch.camShake.amount = 0.05f;
            ch.camShake.frequency = 20;
            ch.camShake.xDir = ch.camShake.yDir = true;
            // amount 0.05 at frequency 20 on x and y for 0.5 s keeps the camera within 0.08 of
            // rest.
            ch.camShake.start(0.5f);
            Driver.Run(0.3f);
            Assert.InRange(Vector3.Distance(new Vector3(1, 2, 3), v.transform.localPosition), 0.001f, 0.15f);
            Assert.Equal(30f, sway.transform.localEulerAngles.y, 1);
            Assert.InRange(Cam.localPosition.magnitude, 0.001f, 0.08f);
            Assert.NotEqual(Vector3.zero, ch.headBob.transform.localPosition);
            // The lamp is stopped by message name and the bob by direct call; all three must be
            // back at their rest poses 0.3 s later.
            v.SendMessage("End");
            ch.headBob.End();
            Driver.Run(0.3f);
            Near(new Vector3(1, 2, 3), v.transform.localPosition);
            Near(Vector3.zero, ch.headBob.transform.localPosition);
            Near(Vector3.zero, Cam.localPosition);
        }
    }
}
