/*
 * Chapter 3 behaviour is checked by scenes built in code and handed to Driver. Their GameAct steps
 * append names to `played`, then simulated time is advanced and the played sequence and component
 * state are compared with expected values. Intro and Game are scene builders. Game wires two room
 * triggers to GameManagerC3.EnteredRoom, and Enter fires them by moving the player. Villa builds a
 * character whose state acts log names, and Visions builds a controller with one or two visions.
 * The shared fields are set only by these builders, so a test must build its scene before reading
 * gm, player, ch, sm or chairHead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Chapter 3: intro acts and room events (job 25), character states (26), visions (27).</summary>
    public class Chapter3Tests : GameTest
    {
        /// <summary>
        /// Act callbacks append names here in firing order; Played joins them with spaces so a
        /// whole run is checked with one string.
        /// </summary>
        readonly List<string> played = new List<string>();
        /// <summary>
        /// Filled by Event. Each event is looked up by its name, and a second event with the same
        /// name would replace the first entry.
        /// </summary>
        readonly Dictionary<string, PortableGameEvent> ev = new Dictionary<string, PortableGameEvent>();
        GameManagerC3 gm;
        Transform player;
        Character ch;
        CharacterStateMachine sm;
        Transform chairHead;

        string Played => string.Join(" ", played);

        /// <summary>An act step as the inspector holds it: now runs at once, later after delay.</summary>
        static GameAct.Step Step(float duration, Action now, Action later = null, float delay = 0)
        {
            // Each callback is paired with its delay so one loop builds both calls. A null
            // callback is skipped, so a step without `later` carries a single call at delay 0. The
            // listener ignores its argument and only runs the action.
            var calls = new List<UnityEventsWithAttrs.UnityEventWithAttrs>();
            foreach (var (call, d) in new[] { (now, 0f), (later, delay) })
                if (call != null)
                {
                    AttrsUnityEvent e = new AttrsUnityEvent();
                    e.AddListener(_ => call());
                    calls.Add(new UnityEventsWithAttrs.UnityEventWithAttrs { ev = e, attrs = new Attributes(), delay = d });
                }
            // The empty animation array and a fresh Sounds leave the step with nothing but its
            // functions to run; Intro overwrites both on the logo step.
            return new GameAct.Step { duration = duration, toDo = new AnimsSoundUnityEvents {
                animsToPlay = new AnimCompsWithAnimClips { animCompsWithAnimClips = new AnimCompsWithAnimClips.AnimCompWithAnimClips[0] },
                soundToPlay = new Sounds(),
                functionsToRun = new UnityEventsWithAttrs { unityEventsWithAttrs = calls.ToArray() } } };
        }

        /// <summary>
        /// Several acts can share one host, as Intro does on the intro object and Villa does on
        /// "Acts".
        /// </summary>
        static GameAct Act(GameObject host, params GameAct.Step[] steps)
        {
            GameAct act = host.AddComponent<GameAct>();
            act.steps.AddRange(steps);
            return act;
        }

        /// <summary>
        /// Each act ends with a zero-length step that calls the C3Intro handler which moves on. The
        /// logo step lasts 3 s and also plays the "logo" animation and a sting delayed by 1 s.
        /// </summary>
        void Intro()
        {
            C3Intro intro = Make<C3Intro>("C3Intro");
            Animation anim = intro.gameObject.AddComponent<Animation>();
            anim.clips.Add(new AnimationClip("logo", 3f));
            GameAct.Step logo = Step(3, () => played.Add("smf"));
            logo.toDo.animsToPlay.animCompsWithAnimClips = new[] { new AnimCompsWithAnimClips.AnimCompWithAnimClips {
                animComp = anim, animClips = new[] { new AnimClip { animClip = anim.clips[0] } } } };
            logo.toDo.soundToPlay.source = intro.gameObject.AddComponent<AudioSource>();
            // With the 1 s delay, the check at 1.5 s expects exactly one sting one-shot while the
            // 3 s logo animation is still playing.
            logo.toDo.soundToPlay.soundClips.Add(new Sounds.SoundClip { soundClip = Placeholder.Clip("sting"), delay = 1 });
            intro.smfIntroAct = Act(intro.gameObject, logo, Step(0, intro.SMFIntroOver));
            intro.isabelleIntroAct = Act(intro.gameObject, Step(5, () => played.Add("isabelle")), Step(0, intro.IsabelleIntroOver));
            intro.loadAct = Act(intro.gameObject, Step(1, () => played.Add("load")), Step(0, intro.LoadGameScene));
        }

        /// <summary>The villa: hall (x 0) with day story s1, day casual c1, night story n1; attic (x 20) with day casual c2.</summary>
        void Game(string time)
        {
            // The player starts at x 10, outside both 4-unit trigger boxes, which span x −2..2
            // (hall) and 18..22 (attic).
            gm = Make<GameManagerC3>("GameManagerC3");
            gm.timeOfDay = time;
            gm.debugTextMesh = Make<tk2dTextMesh>("Debug");
            gm.firstAct = Act(gm.gameObject, Step(1, () => played.Add("first")));
            gm.nightSwitchAct = Act(new GameObject("NightSwitch"), Step(1, () => played.Add("night")));
            // A null story gives the final event no hold callback.
            gm.finalEvent = Event("final", null);
            gm.roomEventsCollections.Add(Room("hall", 0, Event("s1", true), Event("c1", false), Event("n1", true)));
            // The attic passes null for story and night, which Room leaves out; the casual list is
            // always added to.
            gm.roomEventsCollections.Add(Room("attic", 20, null, Event("c2", false), null));
            player = Make<CharacterController>("Player").transform;
            player.tag = "character";
            player.position = new Vector3(10, 0, 0);
        }

        GameManagerC3.RoomEventsCollection Room(string key, float x, PortableGameEvent story, PortableGameEvent casual, PortableGameEvent night)
        {
            // The trigger is named by the room key, and its enter callback passes that same key to
            // EnteredRoom, so it must match the collection's key.
            colliderBridge trigger = Make<colliderBridge>(key);
            trigger.transform.position = new Vector3(x, 0, 0);
            BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * 4;
            trigger.onTriggerEnter.AddListener(() => gm.EnteredRoom(key));
            var room = new GameManagerC3.RoomEventsCollection { key = key };
            if (story != null) room.storyEventsDay.Add(story);
            room.casualEventsDay.Add(casual);
            if (night != null) room.storyEventsNight.Add(night);
            return room;
        }

        /// <summary>A 2 s event whose act puts story or casuals on hold 0.5 s after it ends, as the scene wires it.</summary>
        PortableGameEvent Event(string name, bool? story)
        {
            PortableGameEvent e = Make<PortableGameEvent>(name);
            // null gives no hold, true holds the story and false holds the casuals.
            Action hold = story == null ? null : story.Value ? () => gm.PutStoryOnHold() : () => gm.PutCasualsOnHold();
            e.act = Act(e.gameObject, Step(2, () => played.Add(name), hold, 2.5f));
            // Events start inactive; the tests read activeSelf as "the manager started this
            // event".
            e.gameObject.SetActive(false);
            ev[name] = e;
            return e;
        }

        /// <summary>
        /// The player moves out to x 10 and then back to x, so the room trigger fires again even
        /// when the player was already standing in that room.
        /// </summary>
        void Enter(float x)
        {
            player.position = new Vector3(10, 0, 0);
            Driver.Step(3);
            player.position = new Vector3(x, 0, 0);
            Driver.Step(3);
        }

        /// <summary>
        /// Both runs reset with the same dataPath. The second run is expected to skip the isabelle
        /// act, so it depends on state left under dataPath by the first run.
        /// </summary>
        [Fact]
        public void Job25_IntroActsOnFirstRunOnlyThenChapter3()
        {
            foreach (string expected in new[] { "smf isabelle load first", "smf load first" })
            {
                Driver.Reset(dataPath);
                played.Clear();
                Driver.RegisterScene("c3intro", Intro);
                Driver.RegisterScene("chapter3", () => Game("Day"));
                Driver.LoadScene("c3intro");
                Driver.Run(1.5f);
                C3Intro intro = UnityEngine.Object.FindObjectOfType<C3Intro>();
                Assert.True(intro.GetComponent<Animation>().IsPlaying("logo"));
                Assert.Equal("sting", Assert.Single(intro.GetComponent<AudioSource>().OneShots).name);
                Assert.Equal("smf", Played);
                // Ten more seconds covers logo 3 s, isabelle 5 s and load 1 s, plus chapter 3's 1
                // s first act.
                Driver.Run(10);
                Assert.Equal(expected, Played);
                Assert.Equal("chapter3", Driver.LoadedScene);
            }
        }

        [Fact]
        public void Job25_DayEventsByRoomThenNightThenFinal()
        {
            Driver.Build(() => Game("Day"));
            Enter(0);
            // Enter has already stepped a few frames; at 1.9 s into the 2 s step s1 is unfinished.
            // One more second passes both its end and its hold at 2.5 s.
            Driver.Run(1.9f);
            Assert.False(ev["s1"].finished);
            Driver.Run(1);
            Assert.True(ev["s1"].finished && gm.storyOnHold);
            Assert.True(Logged("[Debug] 1/3"));
            // With the story held, the attic starts its casual c2, and the finished s1 has been
            // turned off.
            Enter(20);
            Assert.False(ev["s1"].gameObject.activeSelf);
            Driver.Run(3);
            // s1 held the story and c2 held the casuals, so re-entering the hall starts nothing
            // and the played list stays "first s1 c2".
            Enter(0);
            Assert.Equal("first s1 c2", Played);
            // 121 s outlasts both 120 s holds. The attic has nothing left, so the hall plays c1,
            // and with every day event done the night act runs.
            Driver.Run(121);
            Enter(20); Enter(0);
            Driver.Run(3);
            Assert.Equal("Night", gm.timeOfDay);
            Assert.True(Logged("[Debug] 3/4"));
            // At night the hall's n1 plays; once it finishes the final event follows.
            Enter(20); Enter(0);
            Driver.Run(3);
            Assert.Equal("first s1 c2 c1 night n1 final", Played);
            Assert.True(Logged("[Debug] 1/1"));
            Assert.False(Logged("Error:"));
        }

        [Fact]
        public void Job25_RoomEnteredAgainWithin100sStartsNothing()
        {
            Driver.Build(() => Game("Day"));
            Driver.Step();
            gm.EnteredRoom("hall");
            Driver.Run(1);
            gm.EnteredRoom("hall");
            Driver.Run(5);
            // Turned off, the event's act and its delayed hold are dropped.
            Assert.False(ev["s1"].gameObject.activeSelf || ev["s1"].finished || gm.storyOnHold);
            // The third entry falls at about 101 s, more than 100 s after the first, so s1 starts
            // again.
            Driver.Run(95);
            gm.EnteredRoom("hall");
            Assert.True(ev["s1"].gameObject.activeSelf);
            Assert.Equal("first s1 s1", Played);
            // Hall at 101 s, attic at 162 s (its casual turned off at 163 s): the hall's hold,
            // replaced, must not free the attic at 201 s; the attic's own ends at 262 s.
            Driver.Run(61);
            gm.EnteredRoom("attic");
            Driver.Run(1);
            gm.EnteredRoom("attic");
            // 163 s + 46 s ≈ 209 s, still inside 100 s of the attic's entry at 162 s (the entry at
            // 163 s only turned c2 off), so c2 stays off.
            Driver.Run(46);
            gm.EnteredRoom("attic");
            Assert.False(ev["c2"].gameObject.activeSelf);
            // 209 s + 54 s ≈ 263 s, past 262 s, so the attic starts c2 again.
            Driver.Run(54);
            gm.EnteredRoom("attic");
            Assert.True(ev["c2"].gameObject.activeSelf);
        }

        [Fact]
        public void Job25_HoldsBlockStoryOrCasualsFor120sFromTheLastHold()
        {
            Driver.Build(() => Game("Day"));
            Driver.Step();
            gm.PutStoryOnHold();
            // The story is held, so entering the hall picks the casual c1, whose own act also
            // holds the casuals at 2.5 s.
            gm.EnteredRoom("hall");
            Driver.Run(100);
            gm.PutCasualsOnHold();
            // At 130 s the story hold from 0 s (120 s) has lapsed. The casual hold renewed at 100
            // s lasts until 220 s, so the attic starts nothing and the hall starts s1.
            Driver.Run(30);
            Assert.False(gm.storyOnHold);
            Assert.True(gm.casualsOnHold);
            gm.EnteredRoom("attic");
            gm.EnteredRoom("hall");
            Assert.Equal("first c1 s1", Played);
        }

        [Fact]
        public void Job25_CasualPickGivesUpAfter26Misses()
        {
            Driver.Build(() => Game("Day"));
            Driver.Step();
            // With c2 marked finished, the attic's only casual can never be picked, so every pick
            // misses.
            ev["c2"].finished = true;
            Driver.Seed(3);
            // Each pick on a one-item list draws Range(0, 1). Replaying 26 such draws from seed 3
            // predicts the next value only if the manager consumed exactly 26 draws before giving
            // up.
            for (int i = 0; i < 26; i++) UnityEngine.Random.Range(0, 1);
            int next = UnityEngine.Random.Range(0, 1000);
            Driver.Seed(3);
            gm.EnteredRoom("attic");
            Assert.Equal(next, UnityEngine.Random.Range(0, 1000));
            Assert.False(ev["c2"].gameObject.activeSelf);
        }

        [Theory]
        [InlineData("Day", "s1", "c1")]
        [InlineData("Night", "n1", "")]
        [InlineData("All", "s1 n1", "c1")]
        public void Job25_TimeOfDayChoosesActiveEvents(string time, string story, string casual)
        {
            // Day gives day story and casual, Night gives only night story, and All joins day and
            // night story with the day casual.
            Driver.Build(() => Game(time));
            GameManagerC3.RoomEventsCollection hall = gm.roomEventManagersDictionary["hall"];
            Assert.Equal(story, string.Join(" ", hall.ActiveStoryEvents.Select(e => e.gameObject.name)));
            Assert.Equal(casual, string.Join(" ", hall.ActiveCasualEvents.Select(e => e.gameObject.name)));
        }

        void Villa()
        {
            // The floor's top face is at y 0 and the character starts at y 1. Its head sits 1 unit
            // above it, so the standing rig point is (0, 2, 0).
            Root root = Services.Build();
            BoxCollider floor = Make<BoxCollider>("Floor");
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.size = new Vector3(100, 1, 100);
            ch = root.character = Make<Character>("Character");
            ch.transform.position = Vector3.up;
            sm = ch.stateMachine = ch.GetComponent<CharacterStateMachine>();
            ch.chController = ch.gameObject.AddComponent<CharacterController>();
            ch.ccBridge = ch.gameObject.AddComponent<CharacterControllerBridge>();
            ch.ccBridge.chController = ch.chController;
            ch.ccBridge.rotationParent = ch.transform;
            ch.ccBridge.speed = 10;
            // The rig holder is a separate object that the state machine moves onto the current
            // state's head transform.
            sm.rigsHolderTransform = new GameObject("Rigs").transform;
            Transform head = new GameObject("Head").transform;
            head.SetParent(ch.transform, false);
            head.localPosition = Vector3.up;
            // The chair point is (3, 1, 0), and ChairHead sits 1 unit above it at (3, 2, 0) with a
            // 90° yaw, which the chair tests expect the rig to match.
            Transform chair = new GameObject("Chair").transform;
            chair.position = new Vector3(3, 1, 0);
            chairHead = new GameObject("ChairHead").transform;
            chairHead.SetParent(chair, false);
            chairHead.localPosition = Vector3.up;
            chairHead.localEulerAngles = new Vector3(0, 90, 0);
            GameObject acts = new GameObject("Acts");
            // Standing has no acts and follows the character's own head.
            State("Standing", null, null, null, head);
            State("Walking", null, Act(acts, Step(0, () => { played.Add("walk"); ch.walk(); })),
                Act(acts, Step(0.5f, () => { played.Add("stop"); ch.stopWalking(); })), null);
            State("OnChair", chair, Act(acts, Step(1, () => played.Add("sit"))), Act(acts, Step(1, () => played.Add("getUp"))), chairHead);
            // KnockedeOut has no undo act and no head to follow; the key is spelled this way
            // throughout.
            State("KnockedeOut", null, Act(acts, Step(2, () => played.Add("knockedOut"))), null, null);
            ch.c3.helper = Make<CharacterHelperC3>("Helper");
            ch.c3.helper.character = ch;
            Make<ButtonsC3>("Buttons");
            controller pad = Make<controller>("Controller");
            // The keyboard bridge routes Driver key taps into the controller, so Space acts as
            // button A.
            pad.gameObject.AddComponent<controllerKeyboardBridge>().Controller = pad;
        }

        void State(string key, Transform point, GameAct act, GameAct undo, Transform head)
        {
            sm.states.Add(new CharacterStateMachine.State { key = key, pointToGoTo = point, actToDo = act, actToUndo = undo,
                headPositionToFollow = head, headRotationToFollow = head });
        }

        [Fact]
        public void Job26_ButtonWalksAndStandsChairSitsMenuGetsUp()
        {
            Driver.Build(Villa);
            Driver.Step(2);
            Assert.Equal("Standing", sm.currentState.key);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1);
            // Walking at speed 10 for 1 s takes the character past z 3.
            Assert.True(ch.isWalking && ch.transform.position.z > 3);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1);
            Assert.Equal("Standing", sm.currentState.key);
            Assert.False(ch.isWalking);
            sm.ChangeState("OnChair");
            Driver.Run(3);
            Assert.Equal(new Vector3(3, 1, 0), ch.transform.position);
            Assert.True(Vector3.Distance(sm.rigsHolderTransform.position, chairHead.position) < 0.01f);
            Assert.Equal(90, sm.rigsHolderTransform.eulerAngles.y, 2);
            // From OnChair the menu toggle runs getUp before walk, as the expected played string
            // shows.
            Make<menuButtons>("Menu").ToggleWalk();
            Driver.Run(2);
            Assert.Equal("walk stop sit getUp walk", Played);
            Assert.True(ch.isWalking);
            Assert.Throws<KeyNotFoundException>(() => sm.ChangeState("Lying"));
            ch.c3.helper.toggleWalk();
            Assert.Equal("Standing", sm.currentState.key);
            Driver.Run(1);
            // A scene with only a pad must accept a Space tap without logging any error.
            Driver.RegisterScene("home", () => { controller pad = Make<controller>("Pad"); pad.gameObject.AddComponent<controllerKeyboardBridge>().Controller = pad; });
            Driver.LoadScene("home");
            Driver.TapKey(KeyCode.Space);
            Assert.False(Logged("Error"));
        }

        [Fact]
        public void Job26_DuringAChangeTheRigWaitsAndNewChangesAreIgnored()
        {
            Driver.Build(Villa);
            Driver.Run(2);
            Transform rig = sm.rigsHolderTransform;
            sm.ChangeState("OnChair");
            Driver.Run(0.3f);
            ch.c3.helper.knockOut();
            // At 0.3 s the knock-out is ignored and the rig still waits at the standing head point
            // (0, 2, 0).
            Assert.True(Vector3.Distance(rig.position, new Vector3(0, 2, 0)) < 0.001f);
            Driver.Run(0.3f);
            Assert.Equal(90, rig.eulerAngles.y, 2);
            // By 0.6 s the rig has turned to 90° and is partway toward ChairHead, and a second
            // knock-out is still ignored.
            Assert.InRange(Vector3.Distance(rig.position, chairHead.position), 0.5f, 2.9f);
            ch.c3.helper.knockOut();
            Driver.Run(1);
            Assert.Equal("OnChair", sm.currentState.key);
            // Once OnChair is settled the knock-out is accepted; leaving the chair runs getUp (1
            // s) before knockedOut.
            ch.c3.helper.knockOut();
            Assert.Equal("KnockedeOut", sm.currentState.key);
            Driver.Run(1.1f);
            Assert.Equal("sit getUp knockedOut", Played);
        }

        [Theory]
        [InlineData("OnChair", "Walking", "Walking")]
        [InlineData("Standing", "Walking", "Walking")]
        [InlineData("Walking", "Standing", "Standing")]
        [InlineData("KnockedeOut", "KnockedeOut", "Walking")]
        public void Job26_ToggleWalkByMenuAndByHelper(string from, string byMenu, string byHelper)
        {
            Driver.Build(Villa);
            Driver.Step(2);
            menuButtons menu = Make<menuButtons>("Menu");
            // In each round the state is set first and 5 s pass so earlier acts and moves finish.
            // Only the KnockedeOut row differs: the menu leaves it while the helper walks.
            foreach (var (toggle, expected) in new (Action, string)[] { (menu.ToggleWalk, byMenu), (ch.c3.helper.toggleWalk, byHelper) })
            {
                sm.ChangeState(from);
                Driver.Run(5);
                toggle();
                Assert.Equal(expected, sm.currentState.key);
                Driver.Run(5);
            }
        }

        VisionsController Visions(Vision.Style style, int count)
        {
            Root root = Services.Build();
            ch = root.character = Make<Character>("Character");
            ch.blackoutSprite = Make<tk2dSprite>("Blackout");
            ch.blackoutSprite.color = Color.black;
            CharacterHead head = ch.c1.head = Make<CharacterHead>("Head");
            head.character = ch;
            head.rotatingHead = new GameObject("Yaw").transform;
            head.rotatingHead.SetParent(head.transform, false);
            head.stored = new GameObject("Tracked").transform;
            // Both the head yaw and the tracked transform start at 90°, which the shown elements
            // are expected to copy.
            head.rotatingHead.eulerAngles = head.stored.eulerAngles = new Vector3(0, 90, 0);
            VisionsController vc = Make<VisionsController>("Visions");
            // Take(count) keeps one or both visions, so a count of 1 leaves nothing to switch to.
            vc.visions = new Vision[] { Shown<Vision_QueenMary>(style), Shown<Vision_RunFromAnubis>(style) }.Take(count).ToArray();
            return vc;
        }

        static Vision Shown<T>(Vision.Style style) where T : Vision
        {
            T v = Make<T>(typeof(T).Name);
            v.appearStyle = v.disappearStyle = style;
            v.elements = new GameObject("Elements").transform;
            v.elements.SetParent(v.transform, false);
            v.elements.gameObject.SetActive(false);
            return v;
        }

        [Theory]
        [InlineData(Vision.Style.fade)]
        [InlineData(Vision.Style.lift)]
        public void Job27_VisionAppearsThenSwitches(Vision.Style style)
        {
            VisionsController vc = null;
            Driver.Build(() => vc = Visions(style, 2));
            // No vision exists at 1.4 s; by 1.55 s the first is shown with its elements active.
            Driver.Run(1.4f);
            Assert.Null(vc.currentVision);
            Driver.Run(0.15f);
            Vision first = vc.currentVision;
            Transform el = first.elements;
            Assert.True(el.gameObject.activeSelf);
            Assert.Equal(90, el.localEulerAngles.y, 2);
            bool lift = style == Vision.Style.lift;
            // A lift vision starts its elements 7 to 8 units below and rises to zero, while a fade
            // vision keeps them at zero.
            Assert.InRange(el.localPosition.y, lift ? -8f : 0f, lift ? -7f : 0f);
            Driver.Run(2);
            Assert.Equal(0, ch.blackoutSprite.color.a);
            Assert.Equal(Vector3.zero, el.localPosition);
            vc.switchVision();
            // 1.4 s into a switch the old vision is still current under a fully opaque blackout;
            // 0.4 s later it is hidden and the other vision is shown.
            Driver.Run(1.4f);
            Assert.Same(first, vc.currentVision);
            Assert.Equal(1, ch.blackoutSprite.color.a);
            Driver.Run(0.4f);
            Assert.False(el.gameObject.activeSelf);
            Assert.NotSame(first, vc.currentVision);
            Assert.True(vc.currentVision.elements.gameObject.activeSelf);
        }

        [Fact]
        public void Job27_SwitchRefusedWithOneVision()
        {
            VisionsController vc = null;
            Driver.Build(() => vc = Visions(Vision.Style.fade, 1));
            Driver.Run(2);
            vc.switchVision();
            Driver.Run(2);
            // With one vision the switch only logs "noVisionsToSwitch" and leaves the vision
            // shown.
            Assert.True(Logged("noVisionsToSwitch"));
            Assert.True(vc.currentVision.elements.gameObject.activeSelf);
        }
    }
}
