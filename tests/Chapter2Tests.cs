/*
 * Builds the chapter-two scene in code and drives it frame by frame to check what the game does in
 * each pyramid chamber. Scene registers a builder with Driver. The builder creates Root's
 * services, a floor, the player with head, gaze caster, gun and controller, and a GameManagerC2
 * with its menus, key, corridor bookmark and pool, then runs a per-test callback that adds the
 * pieces under test. Fill, Chamber, Zone, Diamond and Target stand in for inspector wiring, using
 * reflection and method names. Every Driver.LoadScene reruns the builder and callback, so fields
 * and captured locals then point at rebuilt objects, and what survives a reload is what the game
 * saved to DataManager or PlayerPrefs.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Example.Placeholder;

namespace GameTests;

/// <summary>Chapter 2, the pyramid (jobs 20 to 24), on a scene built as the chapter holds it.</summary>
public class Chapter2Tests : GameTest
{
    /// <summary>
    /// Every point made through At shares this x, so moving the player along z carries it through
    /// every zone in turn.
    /// </summary>
    const float X = 1f; // the corridor's line; a saved X of 0 reads as "no checkpoint"
    /// <summary>
    /// These four are assigned by the scene builder on each load; after a reload they refer to the
    /// new objects, never the old ones.
    /// </summary>
    Root root;
    GameManagerC2 gm;
    Character jon;
    Transform head;

    /// <summary>
    /// Fill adds one of these components, on a child of its own, for each unset public field of
    /// that exact type; subclasses of these types are not matched.
    /// </summary>
    static readonly Type[] media = { typeof(AudioSource), typeof(Animation), typeof(ParticleSystem), typeof(Light),
        typeof(tk2dSprite), typeof(tk2dSlicedSprite), typeof(tk2dTextMesh), typeof(lookAt) };

    /// <summary>As the inspector would: each unset Transform, GameObject, clip or media field gets a child named after it.</summary>
    T Fill<T>(T m) where T : Component
    {
        // Only public instance fields are filled; private, serialized-private and static fields
        // keep whatever they had.
        foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            // A field that is already set is left alone, so anything assigned before Fill
            // survives, and calling Fill twice on one component does nothing more for the set
            // fields.
            if (f.GetValue(m) != null)
                continue;
            // An AudioClip field gets a clip named after the field and then falls through;
            // AudioClip is not in media, so the next check skips it without making a child.
            if (t == typeof(AudioClip))
                f.SetValue(m, Clip(f.Name));
            if (t != typeof(Transform) && t != typeof(GameObject) && Array.IndexOf(media, t) < 0)
                continue;
            GameObject go = new GameObject(f.Name);
            go.transform.SetParent(m.transform, false);
            // A GameObject field receives the child, a Transform field its transform, and a media
            // field a new component of that type added to the child.
            f.SetValue(m, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.AddComponent(t));
            // An Animation gets every listed clip, and because a.clip is reassigned on each pass,
            // its default clip ends up as the last one, crossUp.
            if (go.GetComponent<Animation>() is Animation a)
                foreach (string n in "idle walk death aliveAgain fly roar run attack takeHit die crawl breathe crossUp".Split(' '))
                    a.clips.Add(a.clip = new AnimationClip(n, 1f));
            // This reads jon, so Fill must only run on components with a lookAt field after the
            // builder has set jon; the scene builder sets jon before every Fill call.
            if (go.GetComponent<lookAt>() is lookAt l)
                l.target = jon.transform;
        }
        return m;
    }

    /// <summary>
    /// The floor's top is at y 0, so the default y of 1 puts points one unit above it.
    /// </summary>
    static Vector3 At(float z, float y = 1f) { return new Vector3(X, y, z); }

    /// <summary>
    /// Returns a bare, unparented transform at a world position, used for respawn points, boxes and
    /// path points.
    /// </summary>
    static Transform Point(string name, Vector3 pos)
    {
        Transform t = new GameObject(name).transform;
        t.position = pos;
        return t;
    }

    static T Place<T>(T c, Vector3 pos) where T : Component { c.transform.position = pos; return c; }

    /// <summary>A trigger box 2 wide, 2 high and 1 deep at z on the line, holding a T.</summary>
    static T Zone<T>(string name, float z) where T : Component
    {
        // BoxCollider's unit box scaled 2 by 2 by 1 around At(z) spans x 0 to 2, y 0 to 2 and z
        // from z-0.5 to z+0.5, so the player at At(z) stands inside it.
        BoxCollider box = Place(Make<BoxCollider>(name), At(z));
        box.isTrigger = true;
        box.transform.localScale = new Vector3(2f, 2f, 1f);
        // The component goes on the collider's own object so that it receives that collider's
        // trigger messages.
        return box.gameObject.AddComponent<T>();
    }

    static colliderBridge On(GameObject trigger, UnityAction action)
    {
        // The trigger object must already carry a colliderBridge; the bridge is returned so
        // callers can add more listeners or set its tag filter.
        colliderBridge b = trigger.GetComponent<colliderBridge>();
        b.onTriggerEnter.AddListener(action);
        return b;
    }

    /// <summary>
    /// A chamber script T on a GameEvent under key, wired by method names as the inspector does: each stage
    /// "setup>action" ("+" between calls), onReset to T.reset; trigger i lies at z 2 + 2i, trigger 0 moves it on.
    /// </summary>
    T Chamber<T>(string key, int triggers, params string[] stages) where T : MonoBehaviour
    {
        // In a stage string the text before '>' becomes the setup event and the text after it the
        // action; for example "stage1setUp>stage1setUp+stage1" calls stage1setUp on setup, then
        // stage1setUp and stage1 on action, and ">stage2" has an empty setup.
        GameEvent ev = Make<GameEvent>(key);
        T c = Fill(ev.gameObject.AddComponent<T>());
        // T must have a public field named baseEvent; GetField would otherwise return null and
        // SetValue would throw.
        typeof(T).GetField("baseEvent").SetValue(c, ev);
        ev.info.key = key;
        // A stage string without '>' makes Split return one part, and indexing [1] throws.
        ev.stages = Array.ConvertAll(stages, s => new GameEvent.Stage { setup = Calls(c, s.Split('>')[0]), action = Calls(c, s.Split('>')[1]) });
        // Chambers without a public reset method get an empty onReset event.
        ev.onReset = Calls(c, typeof(T).GetMethod("reset") != null ? "reset" : "");
        ev.triggers = new GameObject[triggers];
        // With four triggers they sit at z 2, 4, 6 and 8; only trigger 0 starts active, and the
        // chamber's stages decide which others turn on later.
        for (int i = 0; i < triggers; i++)
            (ev.triggers[i] = Zone<colliderBridge>(key + i, 2f + 2 * i).gameObject).SetActive(i == 0);
        // Only trigger 0 is wired to move the event on; tests wire any further trigger themselves.
        On(ev.triggers[0], ev.event_forward);
        return c;
    }

    static UnityEvent Calls(object target, string names)
    {
        UnityEvent e = new UnityEvent();
        // Names are split on '+' with empty entries dropped, so an empty string yields an event
        // with no listeners.
        foreach (string n in names.Split('+', StringSplitOptions.RemoveEmptyEntries))
            e.AddListener(() => target.GetType().GetMethod(n).Invoke(target, null));
        return e;
    }

    diamondC2 Diamond(string key, float z)
    {
        diamondC2 d = Place(Fill(Make<diamondC2>(key)), At(z));
        d.info.key = key;
        // The pick trigger starts hidden; the tests expect it to show once the diamond is unlocked
        // or its chamber is completed.
        d.pickTrigger.SetActive(false);
        return d;
    }

    /// <summary>A shootable box (layer 8, which the gaze sees) 1 above parent.</summary>
    static shootable Target(Transform parent, UnityAction tookBullet)
    {
        // Layer 8 is the only layer in the head's gazeCaster mask, so this box is what the gaze
        // can hit; a scale of 2 and one unit up puts it level with the head of a player on the
        // same line.
        BoxCollider box = Make<BoxCollider>("Target", parent);
        box.isTrigger = true;
        box.gameObject.layer = 8;
        box.transform.localPosition = Vector3.up;
        box.transform.localScale = Vector3.one * 2f;
        shootable s = box.gameObject.AddComponent<shootable>();
        // A bullet reaching the box raises tookBullet, which reaches the listener given by the
        // caller.
        s.tookBullet.AddListener(tookBullet);
        return s;
    }

    /// <summary>Loads "chapter2": Root's services, the player on the floor at z 0, the chapter's game manager, then extra.</summary>
    void Scene(Action extra = null, bool firstRun = false)
    {
        // Unless firstRun is set, FirstTimeC2 is written as 1 before loading; only Job20 passes
        // true, and it is the test that sees the intro stickies.
        if (!firstRun)
            PlayerPrefs.SetInt("FirstTimeC2", 1);
        // The builder is kept by name and runs again on every Driver.LoadScene("chapter2"),
        // including the reloads inside tests.
        Driver.RegisterScene("chapter2", () =>
        {
            root = Example.Services.Build();
            // A 200 by 1 by 200 floor centred at y -0.5 has its top at y 0.
            Place(Make<BoxCollider>("Floor"), Vector3.down * 0.5f).transform.localScale = new Vector3(200f, 1f, 200f);
            jon = root.character = Place(Make<Character>("Jon"), At(0f));
            jon.tag = "character";
            jon.chController = jon.gameObject.AddComponent<CharacterController>();
            // The head is a child of the player at eye height 1.6; the gun and camera hang from
            // it, so turning the head aims both.
            head = Place(Make<gazeCaster>("Head", jon.transform), At(0f, 1.6f)).transform;
            // The gaze sees layer 8 only, the layer Target puts shootable boxes on.
            head.GetComponent<gazeCaster>().mask = 1 << 8;
            jon.ccBridge = jon.gameObject.AddComponent<CharacterControllerBridge>();
            jon.ccBridge.chController = jon.chController;
            // The controller bridge moves along the head's facing at speed 4, so a walk from z 0
            // to the checkpoint at z 4 takes about a second.
            jon.ccBridge.rotationParent = head;
            jon.ccBridge.speed = 4f;
            // Fill runs after the hand-set fields above, so it only creates children for what is
            // still unset; a lookAt it makes here targets the player itself.
            Fill(jon);
            jon.camShake = Make<Shake>("Camera", head);
            jon.camShake.fallX = jon.camShake.fallY = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            jon.c2.gun = Fill(Make<Gun>("Gun", head));
            // The nozzle sits 0.3 below and 0.8 ahead of the head, which is where Job23 measures
            // shots from.
            jon.c2.gun.nozzle.localPosition = new Vector3(0f, -0.3f, 0.8f);
            // The keyboard bridge feeds key input into this controller, which turns the head;
            // Job23 holds D through it to look away.
            controller pad = Make<controller>("Controller");
            pad.target = head;
            pad.moveSensitivity = 3f;
            Make<controllerKeyboardBridge>("Keyboard").Controller = pad;
            Make<ButtonsC2>("ButtonsC2");

            gm = root.gameC2 = Fill(Make<GameManagerC2>("GameManagerC2"));
            gm.root = root;
            gm.ocMain = Make<OCMain>("Culling");
            gm.ocMain.curBlock = Make<OCBlock>("Block", gm.ocMain.transform);
            // The hint menu component goes on the object Fill made for hintMenuObj, and that
            // object starts hidden until a failure or a chamber marker shows it.
            gm.hintMenu = Fill(gm.hintMenuObj.gameObject.AddComponent<hintMenuChapter2>());
            gm.hintMenuObj.gameObject.SetActive(false);
            gm.hintMeneGoPos.position = At(-1f, 2f);
            gm.gameOverMsg = Fill(Make<GameOverMsg>("GameOver"));
            gm.gameOverMsg.boxGameObject.SetActive(false);
            gm.key = Fill(Make<keyC2>("Key"));
            gm.key.keyObject.SetActive(false);
            // The current chamber starts as the corridor bookmark, the one Job24 expects the game
            // to return to on leaving a chamber.
            gm.currentChamber = gm.corridorRef = Make<chamberBookmark>("Corridor");
            gm.corridorRef.key = chamberBookmark.Key.corridor;
            gm.commonPool = Make<Pool>("Pool");
            // Each pool entry holds three objects, so at most three bullets and three splashes can
            // be out at once.
            gm.commonPool.objects = new[] { Pooled("bullet"), Pooled("bloodSplash") };
            // The test's own pieces are added last, so they can reach the finished player and
            // manager.
            extra?.Invoke();
        });
        Driver.LoadScene("chapter2");
        // One step lets the scene's first frame run before the test looks at it.
        Driver.Step();
    }

    /// <summary>A pool entry whose object is kept as a prefab; a "bullet" is a small tagged body.</summary>
    static Pool.objectDetails Pooled(string name)
    {
        PoolObject po = Make<PoolObject>(name);
        // AssignVariables is called before the object is tagged, given parts or hidden.
        po.AssignVariables();
        if (name == "bullet")
        {
            po.tag = name;
            po.gameObject.AddComponent<bullet>();
            po.gameObject.AddComponent<BoxCollider>();
            po.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            po.transform.localScale = Vector3.one * 0.2f;
        }
        // The object is hidden so that it serves as a prefab; the pool's copies are what appear in
        // the scene.
        po.gameObject.SetActive(false);
        return new Pool.objectDetails { m_object = po, amount = 3 };
    }

    /// <summary>The player is put at z on the line; the physics steps it into what is there.</summary>
    void Put(float z)
    {
        // The player is moved straight to the point, and three steps let the physics report the
        // trigger it now stands in.
        jon.transform.position = At(z);
        Driver.Step(3);
    }

    static void Until(Func<bool> done, float seconds)
    {
        // The loop steps at most seconds × 60 times at 60 steps per second, so Until(done, 4f)
        // waits up to 240 steps and stops early once done holds; on failure the whole Driver log
        // is the message.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Driver.Step();
        Assert.True(done(), string.Join("\n", Driver.Log));
    }

    /// <summary>
    /// Counts log lines that contain the text, so a message logged twice counts twice.
    /// </summary>
    static int Count(string text) { return Enumerable.Count(Driver.Log, l => l.Contains(text)); }

    static string S(string key) { return Localizer.getString(key); }

    /// <summary>
    /// Find returns null for an unsaved key and reading stage then throws; the tests expect -1
    /// after a failed chamber and the last stage index once one is completed.
    /// </summary>
    static int Saved(string key) { return DataManager.persistentData.eventsInfo.Find(i => i.key == key).stage; }

    /// <summary>
    /// Only completion events of the form Complete:Chapter2:&lt;name&gt; are checked.
    /// </summary>
    static bool Sent(string ev) { return GameAnalyticsSDK.GameAnalytics.Sent.Contains("Complete:Chapter2:" + ev); }

    void AssertFailed(string title, string msg, chamberBookmark.Key key)
    {
        // An empty msg skips the message line, for deaths that show a title alone.
        Assert.True(Logged("[titleTextMesh] " + title) && (msg == "" || Logged("[msgTextMesh] " + msg)), string.Join("\n", Driver.Log));
        // After a failure the player is frozen, the game-over box is up and health is already back
        // at 100.
        Assert.True(jon.legsJammed && gm.gameOverMsg.boxGameObject.activeSelf && jon.health == 100);
        Assert.Equal(key, gm.hintMenu.requestedChamberKey);
        // The hint menu is shown only for a real chamber key; Key.none leaves it hidden.
        Assert.Equal(key != chamberBookmark.Key.none, gm.hintMenuObj.gameObject.activeSelf);
    }

    [Fact]
    public void Job20_StartsAtTheCheckpointDiesAndReplays()
    {
        Scene(() =>
        {
            // The checkpoint at z 4 lies before the kill zone at z 9, whose respawn point at z 6
            // lies between them.
            Zone<gameCheckpoint>("Checkpoint", 4f);
            killZoneC2 kz = Zone<killZoneC2>("KillZone", 9f);
            kz.respawnPoint = Point("Respawn", At(6f));
            kz.gameObject.AddComponent<colliderBridge>().onTriggerEnter.AddListener(kz.killAndRespawn);
        }, true);
        PersistedData data = DataManager.persistentData;
        // A first run saves the starting position, At(0), as the checkpoint.
        Assert.Equal(At(0f), new Vector3(data.lastSavedPosX, data.lastSavedPosY, data.lastSavedPosZ));
        Assert.True(Sent("StartedPyramid"));
        Driver.Run(2.5f);
        Assert.True(Logged("[Sticky] " + S("IntroOne")) && !Logged(S("IntroTwo")));
        Driver.TapKey(KeyCode.Space);
        Driver.Run(1f);
        Assert.True(Logged("[Sticky] " + S("IntroTwo")));
        Driver.TapKey(KeyCode.Space);
        Driver.Run(1f);

        // The walk goes on until the kill zone stops it, so the checkpoint is saved on the way.
        Driver.TapKey(KeyCode.Space); // walk into the checkpoint, then the kill zone
        Until(() => data.lastSavedPosZ == 4f, 4f);
        Until(() => jon.legsJammed, 5f);
        Assert.False(jon.isWalking);
        // The kill zone saves its respawn point, z 6, over the checkpoint's z 4.
        Assert.Equal(6f, data.lastSavedPosZ);
        Assert.Equal(At(6f, 1.1f), jon.transform.position);
        AssertFailed("You Died!", "", chamberBookmark.Key.none);
        Assert.True(Logged("[actionTextMesh] Try Again?"));
        // Space while the game-over box is up must not start a walk.
        Driver.TapKey(KeyCode.Space);
        Assert.False(jon.isWalking);
        gm.gameOverMsg.dismiss();
        Assert.False(jon.legsJammed || gm.gameOverMsg.boxGameObject.activeSelf || gm.hintMenuObj.gameObject.activeSelf);
        Driver.TapKey(KeyCode.Space);
        Assert.True(jon.isWalking);

        // The intro count below covers both loads, so a count of 1 means it was shown on the first
        // run only.
        Driver.LoadScene("chapter2"); // the next run starts at the checkpoint, without the intro
        Driver.Step();
        Assert.True(jon.transform.position.z == 6f && jon.transform.position.y > 1f);
        Driver.Run(3f);
        Assert.Equal(1, Count(S("IntroOne")));
    }

    [Fact]
    public void Job21_SpiderChamberWalksSavesAndSetsUpItsStages()
    {
        event_makdaa em = null;
        Scene(() =>
        {
            // Four stages over four triggers at z 2, 4, 6 and 8; stage 0's action runs stage1setUp
            // again and then stage1.
            em = Chamber<event_makdaa>("ev_spider", 4, "stage1setUp>stage1setUp+stage1", ">stage2", ">stage3", "stage4setup>stage4");
            // Triggers 1 and 2 also move the event on, so the stages advance at z 4 and z 6.
            On(em.baseEvent.triggers[1], em.baseEvent.event_forward);
            On(em.baseEvent.triggers[2], em.baseEvent.event_forward);
            // The diamond at z 8 is where the spider drops to, mk.diamondPos.
            em.diamond = Diamond("dia_spider", 8f);
            makdaa mk = em.m_makdaa = Fill(Make<makdaa>("Makdaa"));
            mk.baseEvent = em.baseEvent;
            mk.makdaaTransform.position = At(12f);
            mk.pbmComp = mk.makdaaTransform.gameObject.AddComponent<PointBasedMover>();
            mk.trigger.transform.SetParent(mk.makdaaTransform, false);
            mk.trigger.AddComponent<makdaaSensor>().m_makdaa = mk;
            mk.trigger.AddComponent<BoxCollider>().isTrigger = true;
            mk.trigger.transform.localScale = Vector3.one * 2f;
            mk.diamondPos.position = At(8f);
            // Two patrol points at z 9 and 11, each reachable from the other, so the spider walks
            // back and forth between them.
            PointForMover a = Place(Make<PointForMover>("P1"), At(9f)), b = Place(Make<PointForMover>("P2"), At(11f));
            a.approachablePoints.Add(b);
            b.approachablePoints.Add(a);
            mk.movePoints = new[] { a, b };
        });
        Put(2f);
        // Entering trigger 0 saves stage 0 and makes this the player's current event.
        Assert.True(Saved("ev_spider") == 0 && jon.c2.currentEvent == em.baseEvent);
        // After the reload the saved stage 0 is set up again: triggers 1 and 3 are on, trigger 0
        // is off, and the spider is active.
        Driver.LoadScene("chapter2"); // stage 0 is set up again
        Driver.Step(2);
        GameObject[] t = em.baseEvent.triggers;
        Assert.True(jon.c2.currentEvent == em.baseEvent && em.m_makdaa.gameObject.activeSelf && t[1].activeSelf && t[3].activeSelf && !t[0].activeSelf);
        Put(4f); // the spider drops on the diamond
        Driver.Run(2f);
        Assert.Equal(At(8f), em.m_makdaa.makdaaTransform.position);
        Put(6f); // it patrols
        makdaa mk = em.m_makdaa;
        Assert.True(mk.trigger.activeSelf);
        // A first hit, then another one second later; 2.5 seconds on, the spider's sensor trigger
        // is still off.
        mk.takeHitSpidey();
        Driver.Run(1f);
        mk.takeHitSpidey(); // a hit while down keeps it down its whole wait
        Driver.Run(2.5f);
        Assert.False(mk.trigger.activeSelf);
        for (int i = 0; i < 2; i++) // a death while it is down or dropping resets it, and it stays up
        {
            // A loss of 100 health is a death for the player.
            jon.affectHealth(-100);
            Driver.Run(4f);
            Assert.True(mk.makdaaTransform.position == mk.topPos && !mk.trigger.activeSelf);
            gm.gameOverMsg.dismiss();
            // The player walks triggers 0 and 1 again, which drops the spider afresh before the
            // next pass.
            Put(2f);
            Put(4f);
        }
        Driver.Run(2f);
        Put(6f); // five bullets bring it down
        jon.shoot();
        // The gun keeps firing while held, and the test allows up to 40 seconds for the five hits.
        Until(() => em.baseEvent.completed, 40f);
        jon.stopShooting();
        mk.takeHitSpidey(); // no hit after its death
        Assert.Equal(0, mk.health);
        // Stage 3 is the last of the four stages, so the completed chamber is saved at index 3,
        // with its diamond ready to pick.
        Assert.True(Saved("ev_spider") == 3 && em.diamond.pickTrigger.activeSelf && Logged("[Sticky] " + S("LeverIntro")) && Sent("SpiderChamber"));
        Assert.DoesNotContain(t, g => g.activeSelf);
        Driver.LoadScene("chapter2");
        Driver.Step(2);
        // On reload a completed chamber stays completed: no current event, no spider, and the
        // diamond still ready.
        Assert.True(em.baseEvent.completed && jon.c2.currentEvent == null && !em.m_makdaa.gameObject.activeSelf && em.diamond.pickTrigger.activeSelf);
    }

    [Fact]
    public void Job21_BatFliesOffUnlessTrappedThenFallsToTwoBullets()
    {
        event_looteraBat eb = null;
        looteraBat bat = null;
        Scene(() =>
        {
            // Two stages; trigger 0 at z 2 starts the chamber, and trigger 1 at z 4 lights the
            // torch instead of moving the event on.
            eb = Chamber<event_looteraBat>("ev_bat", 2, "setup>setup", "finishSetup>finish");
            On(eb.baseEvent.triggers[1], eb.lightTheMashaal);
            eb.mashaalFlickererComp = eb.mashaal.AddComponent<flickerer>();
            eb.mashaalFlickererComp.lightToFlickr = eb.mashaalPL;
            eb.mashaalFlickererComp.amount = 0.2f;
            eb.mashaal.SetActive(false);
            eb.lever = Fill(Make<lever>("Lever"));
            // A pull traps the bat and a pull back frees it; a single lever therefore toggles
            // batIsTrapped.
            eb.lever.pulled.AddListener(() => eb.trapTheBat(true));
            eb.lever.pulledBack.AddListener(() => eb.trapTheBat(false));
            bat = eb.theBat = Fill(Make<looteraBat>("Bat"));
            bat.baseEventExt = eb;
            bat.diamond = eb.diamond = Diamond("dia_bat", 8f);
            bat.pbm = bat.movingTransform.gameObject.AddComponent<PointBasedMover>();
            // The bat spawns high at z 14 and flies for the diamond at z 8, its kiss point.
            bat.spawnPoint.position = At(14f, 3f);
            bat.kissPoint.position = At(8f);
            bat.pfm_t = Place(Make<PointForMover>("Trap"), At(10f));
            // The trap point at z 10 lists only itself, and the away point at z 40 is where a free
            // bat leaves to.
            bat.pfm_t.approachablePoints.Add(bat.pfm_t);
            bat.pfm_f = Place(Make<PointForMover>("Away"), At(40f));
            bat.diamondPoint.SetParent(bat.movingTransform, false);
            // The bat's shootable box rides on its moving transform and calls takeBullet.
            bat.shootTarget = Target(bat.movingTransform, bat.takeBullet).gameObject;
            bat.gameObject.SetActive(false);
        });
        Put(2f);
        Put(4f); // the torch is lit, then the bat comes for the diamond
        Until(() => bat.gameObject.activeSelf, 3f);
        // With a flicker amount of 0.2 the torch's light stays between 2.7 and 3.3.
        Assert.InRange(eb.mashaalPL.intensity, 2.7f, 3.3f);
        Driver.Run(7.8f);
        // At 7.8 seconds the bat holds the diamond but the chamber has not yet failed; 0.4 seconds
        // later it has.
        Assert.True(!jon.legsJammed && eb.diamond.elements.parent == bat.diamondPoint);
        Driver.Run(0.4f);
        AssertFailed(S("YouFailed"), S("BatFlewC2"), chamberBookmark.Key.bat);
        Assert.Equal(gm.hintMeneGoPos.position, gm.hintMenuObj.position);
        // A failed chamber saves -1, re-arms trigger 0, puts out the torch and hides the bat.
        Assert.True(Saved("ev_bat") == -1 && eb.baseEvent.triggers[0].activeSelf && !eb.mashaal.activeSelf && !bat.gameObject.activeSelf);
        // The diamond goes back under its own parent rather than staying on the bat.
        Assert.Same(eb.diamond.realParent, eb.diamond.elements.parent);

        gm.gameOverMsg.dismiss();
        for (int i = 0; i < 3; i++) // pulled, back, then pulled again: trapped
        {
            // Before each pull the trap state reads false, true, false, so each pull flips it and
            // the third leaves the bat trapped.
            Assert.Equal(i == 1, eb.batIsTrapped);
            eb.lever.pull();
            // 1.8 seconds lets each lever motion finish before the next pull.
            Driver.Run(1.8f);
        }
        Put(2f);
        Put(4f);
        Until(() => bat.gameObject.activeSelf, 3f);
        Driver.Run(3.8f);
        // The shoot target comes on between 3.8 and 4.2 seconds after the bat appears.
        Assert.False(bat.shootTarget.activeSelf);
        Driver.Run(0.4f);
        Assert.True(bat.shootTarget.activeSelf);
        jon.shoot();
        Until(() => eb.baseEvent.completed, 3f);
        Assert.True(bat.health == 0 && eb.diamond.pickTrigger.activeSelf && eb.diamond.elements.parent == eb.diamond.realParent && Sent("BatChamber"));
    }

    [Fact]
    public void Job21_ReptileChargesHurtsOnlyWhileSwingingAndFallsToFiveBullets()
    {
        event_reptileFight er = null;
        Scene(() =>
        {
            // Triggers at z 2, 4 and 6; trigger 0 starts the fight, trigger 1 starts the charge
            // and trigger 2 is where the swing lands.
            er = Chamber<event_reptileFight>("ev_reptile", 3, "setupStart>start", "setupFinish>finish");
            er.diamond = Diamond("dia_reptile", 12f);
            reptile rp = er.theReptile = Fill(Make<reptile>("Reptile"));
            rp.baseEventExt = er;
            rp.elements.position = At(10f);
            rp.hitPos.position = At(7f);
            rp.shootableCollider = Target(rp.elements, rp.tookBulletFromJon).GetComponent<Collider>();
            (rp.bodyCollider = rp.elements.gameObject.AddComponent<BoxCollider>()).enabled = false;
            On(er.baseEvent.triggers[1], rp.attackJon);
            On(er.baseEvent.triggers[2], rp.damageJon);
        });
        reptile r = er.theReptile;
        Put(2f);
        Assert.True(r.animComp.IsPlaying("roar"));
        Put(6f); // where it swings, but before the swing
        Put(4f); // it charges
        Driver.Run(1.8f);
        // The charge ends at z 7, hitPos's z, at floor height.
        Assert.Equal(new Vector3(X, 0f, 7f), r.elements.position);
        Put(6f);
        Driver.Run(4f);
        jon.shoot();
        Until(() => er.baseEvent.completed, 15f);
        jon.stopShooting();
        Assert.True(r.health == 0 && r.bodyCollider.enabled && !r.shootableCollider.enabled && Sent("ReptileChamber"));
        // Health ends at 80, although the player also stood at z 6 once before any charge or
        // swing.
        Assert.Equal(80, jon.health);
    }

    [Fact]
    public void Job21_SnakeFailsWithBothBoxesDownAndDiesToATrap()
    {
        event_anaconda ea = null;
        Scene(() =>
        {
            // Trigger 0 at z 2 sets up and starts the chamber; trigger 1 at z 4 sends the snake to
            // attack.
            ea = Chamber<event_anaconda>("ev_snake", 2, "setupStart>start", "setupFinish>finish");
            ea.diamond = Diamond("dia_snake", 14f);
            anaconda an = ea.theAnaconda = Fill(Make<anaconda>("Anaconda"));
            On(ea.baseEvent.triggers[1], an.attack);
            an.baseEventExt = ea;
            an.appearPosRef.position = an.snakesTransform.position = At(20f);
            an.attackPosRef.position = At(6f);
            // The tag, collider and rigidbody let the box death triggers, which compare against
            // "snake", detect the snake's body.
            an.snakesTransform.tag = "snake";
            an.snakesTransform.gameObject.AddComponent<BoxCollider>();
            an.snakesTransform.gameObject.AddComponent<Rigidbody>();
            foreach (Transform t in new[] { an.snakesTransform, an.ast, an.mst, ea.snakeInvoker.transform })
                t.gameObject.SetActive(false);
            // Boxes hang at height 5 and drop to height 1.
            ea.heightUp = 5f;
            ea.heightDropped = 1f;
            ea.droppedBox = new bool[2];
            // Box 0 at z 12 lies between the snake's appear point at z 20 and its attack point at
            // z 6; box 1 at z 30 lies outside that path.
            ea.Boxes = new[] { Point("Box0", At(12f, 5f)), Point("Box1", At(30f, 5f)) };
            ea.BoxDeathTriggers = new GameObject[2];
            ea.anims = new tk2dSpriteAnimator[2];
            ea.splashes = new AudioSource[2];
            for (int i = 0; i < 2; i++)
            {
                // Each death trigger sits under its box and starts hidden, and entering it calls
                // trapHit.
                colliderBridge death = On(Zone<colliderBridge>("Death" + i, ea.Boxes[i].position.z).gameObject, an.trapHit);
                death.tagToCompare = "snake";
                (ea.BoxDeathTriggers[i] = death.gameObject).SetActive(false);
                ea.anims[i] = death.gameObject.AddComponent<tk2dSpriteAnimator>();
                ea.splashes[i] = death.gameObject.AddComponent<AudioSource>();
            }
        });
        Put(2f);
        Assert.True(ea.snakeInvoker.activeSelf && ea.theAnaconda.ast.gameObject.activeSelf);
        ea.dropBox(0);
        Driver.Run(2.5f);
        // 2.5 seconds is enough for a box to fall from height 5 to 1.
        Assert.Equal(1f, ea.Boxes[0].localPosition.y, 3);
        ea.dropBox(1);
        Driver.Run(1.2f);
        // With both boxes down the chamber fails between 1.2 and 2.4 seconds after the second
        // drop.
        Assert.False(jon.legsJammed);
        Until(() => jon.legsJammed, 1.2f);
        AssertFailed(S("YouFailed"), S("AnacondaSpared"), chamberBookmark.Key.snake);
        // Failing saves -1, hauls box 0 back up to 5, hides its death trigger and the snake
        // invoker.
        Assert.True(Saved("ev_snake") == -1 && ea.Boxes[0].localPosition.y == 5f && !ea.BoxDeathTriggers[0].activeSelf && !ea.snakeInvoker.activeSelf);
        gm.gameOverMsg.dismiss();
        Put(2f);
        ea.dropBox(0);
        Driver.Run(0.3f);
        ea.dropBox(1); // the second while the first falls fails it once too
        Driver.Run(2.5f);
        // The count covers this failure and the earlier one.
        Assert.Equal(2, Count("You failed!"));

        gm.gameOverMsg.dismiss();
        Put(2f);
        Driver.Run(15f); // once it has shown itself it comes at the player, across a dropped box
        ea.dropBox(0);
        Driver.Run(1.2f);
        Put(4f);
        // The snake is expected to die in a trap, unlocking the diamond without the player being
        // frozen.
        Until(() => ea.baseEvent.completed, 9f);
        Assert.True(ea.theAnaconda.dead && ea.diamond.info.unlocked && !ea.snakeInvoker.activeSelf && !jon.legsJammed && Sent("SnakeChamber"));
    }

    [Fact]
    public void Job21_AnubisAttacksOnSightAndItsGateSinksOnceItsDiamondIsSaved()
    {
        event_hideFromAnibus eh = null;
        GameObject pillar = null;
        Scene(() =>
        {
            // Stage 0 runs setupStart and start on its action; trigger 1 at z 4 calls verifySight.
            eh = Chamber<event_hideFromAnibus>("ev_anubis", 2, "setupStart>setupStart+start", "setupFinish>finish");
            eh.diamond = Diamond("dia_anu", 14f);
            eh.door = Fill(Make<VerticalDoor>("Gate"));
            anibus an = eh.theAnibus = Place(Fill(Make<anibus>("Anubis")), At(10f));
            On(eh.baseEvent.triggers[1], an.verifySight);
            an.baseEventExt = eh;
            an.randomAnims = new[] { "idle" };
            an.associatedSounds = new[] { Clip("growl"), Clip("roar") };
            PointForMover[] w = an.wanderPoints = new PointForMover[8];
            // The step jumps from 1 to 7, so only w[0], w[1] and w[7] are made, at z 10, 11 and 12
            // (Math.Min caps the offset at 2); the other five entries stay null.
            for (int i = 0; i < 8; i += i == 1 ? 6 : 1)
                w[i] = Place(Make<PointForMover>("W" + i), At(10f + Math.Min(i, 2)));
            w[0].approachablePoints.Add(w[1]);
            w[1].approachablePoints.Add(w[0]);
            an.currentpoint = an.defPoint = w[0];
            an.visionPoint.SetParent(an.elements, false);
            an.visionPointTarget = head;
            // Only layer 9, the pillar's layer, can block the line from Anubis to the head.
            an.visionMask = 1 << 9;
            an.hitPos.position = At(5f);
            an.elements.gameObject.SetActive(false);
            // The pillar at z 7 stands between the player at z 4 and Anubis at z 10, and at 6 high
            // it covers the head.
            pillar = Place(Make<BoxCollider>("Pillar"), At(7f)).gameObject;
            pillar.layer = 9;
            pillar.transform.localScale = new Vector3(2f, 6f, 1f);
        });
        anibus a = eh.theAnibus;
        Put(2f);
        Assert.True(a.elements.gameObject.activeSelf && Logged("[Sticky] " + S("HeadsUpAnubisC2")));
        Put(4f); // hidden by the pillar
        Put(2f);
        pillar.SetActive(false);
        Put(4f); // in clear sight
        Until(() => jon.legsJammed, 4f);
        AssertFailed(S("YouDied"), S("AnubisFoundYou"), chamberBookmark.Key.anubis);
        // Besides the failure, the test expects the logged line "dikh gaya hero" exactly once,
        // stage -1, trigger 0 re-armed and Anubis back at its local origin.
        Assert.True(Count("dikh gaya hero") == 1 && Saved("ev_anubis") == -1 && eh.baseEvent.triggers[0].activeSelf && a.elements.localPosition == Vector3.zero);

        gm.gameOverMsg.dismiss();
        Put(2f);
        Until(() => eh.baseEvent.completed, 40f); // four random walks, then out to the last point
        Assert.True(!a.elements.gameObject.activeSelf && eh.diamond.pickTrigger.activeSelf && Sent("AnubisChamber"));
        eh.diamond.pick();
        // After the diamond is picked and the scene reloaded, the gate is expected 4.5 lower
        // within 4 seconds.
        float y = eh.gGate.position.y;
        Driver.LoadScene("chapter2");
        Driver.Run(4f);
        Assert.Equal(y - 4.5f, eh.gGate.position.y, 3);
        Assert.False(eh.gateTrigger.gameObject.activeSelf);
    }

    [Fact]
    public void Job21_CrushersCycleAndACrushKillsAndResetsTheChamber()
    {
        event_crushers ec = null;
        Scene(() =>
        {
            ec = Chamber<event_crushers>("ev_crushers", 2, "setupStart>start", "setupFinish>finish");
            // Trigger 1 at z 4 moves the event on; the test expects the chamber completed once the
            // player reaches it.
            On(ec.baseEvent.triggers[1], ec.baseEvent.event_forward);
            ec.leftPoint.position = ec.rightPoint.position = At(0f);
            ec.blocks = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                // Blocks 0 to 2 sit at z 6, 7 and 8 four units to one side of the line, and blocks
                // 3 to 5 face them four units to the other, making three pairs.
                ec.blocks[i] = Zone<colliderBridge>("Block" + i, 6f + i % 3).transform;
                ec.blocks[i].position += new Vector3(i < 3 ? 4f : -4f, 0f, 0f);
                // Entering any block crushes the player.
                On(ec.blocks[i].gameObject, ec.crushJon);
            }
        });
        Put(2f);
        Put(6f); // between the first pair
        Until(() => jon.legsJammed, 2f);
        AssertFailed("You Died!", "", chamberBookmark.Key.none);
        Assert.Equal(-1, Saved("ev_crushers"));
        Driver.Run(4.5f); // the pair comes back, the cycle ends, and the machine stays still
        // After the crush the first block is back at its rest position, four units off the line.
        Assert.Equal(X + 4f, ec.blocks[0].position.x, 3);
        Assert.Contains(ec.hitSound, ec.audComp.OneShots);
        Driver.Run(2f);
        Assert.Equal(X + 4f, ec.blocks[0].position.x, 3);
        gm.gameOverMsg.dismiss();
        Put(2f);
        Put(4f); // through to the end
        Assert.True(ec.baseEvent.completed);
    }

    [Fact]
    public void Job21_ValleyMummyHitsInRangeAndComesBackAfterDying()
    {
        event_cleoChela ecc = null;
        mummyValley mv = null;
        Scene(() =>
        {
            ecc = Chamber<event_cleoChela>("ev_valley", 2, "setupStart>start", "setupFinish>finish");
            cleopatra cl = ecc.m_cleo = Fill(Make<cleopatra>("Cleopatra"));
            // Cleopatra rises from y -5 to y 3 at z 20.
            cl.valleyDownPos.position = At(20f, -5f);
            cl.valleyUpPos.position = At(20f, 3f);
            cl.cleopatra_t.gameObject.SetActive(false);
            mv = cl.chela = Fill(Make<mummyValley>("Mummy"));
            // The mummy's trigger at z 6 starts hidden; the test expects it shown after Cleopatra
            // rises and gone once the mummy acts.
            On(mv.trigger = Zone<colliderBridge>("MummyTrigger", 6f).gameObject, mv.act);
            mv.trigger.SetActive(false);
            // Each path holds two points, A at z 12 and B at z 10, both at floor height.
            mv.pps = new Transform[3]; // each of two points
            for (int p = 0; p < 3; p++)
            {
                mv.pps[p] = new GameObject("Path" + p).transform;
                Point("A", At(12f, 0f)).SetParent(mv.pps[p]);
                Point("B", At(10f, 0f)).SetParent(mv.pps[p]);
            }
            mv.targetPos.position = At(9.8f, 0f);
            // The range zone at z 8 sets the in-range flag on entry and clears it on exit.
            colliderBridge range = On(Zone<colliderBridge>("Range", 8f).gameObject, () => mv.setCharInRange(true));
            range.onTriggerExit.AddListener(() => mv.setCharInRange(false));
            mv.mummyTransform.gameObject.SetActive(false);
        });
        Transform cleo = ecc.m_cleo.cleopatra_t;
        Put(2f);
        Driver.Run(3.5f);
        Assert.True(cleo.gameObject.activeSelf && cleo.position.y > 2.8f && mv.trigger.activeSelf);
        Put(6f);
        Put(8f);
        Driver.Run(2.9f);
        Assert.False(mv.trigger.activeSelf || mv.mummyTransform.gameObject.activeSelf);
        Until(() => jon.health < 100, 6f); // it crawled up: a hit every second while in range
        Driver.Run(1.02f);
        // Each hit costs 10: from the first hit, one second more in range brings health from 90 to
        // 80.
        Assert.Equal(80, jon.health);
        Put(4f);
        Driver.Run(2f);
        Put(8f);
        Driver.Run(1f);
        // Leaving the range at z 4 and coming back costs exactly one more hit, 80 to 70.
        Assert.Equal(70, jon.health);
        mv.die();
        Driver.Run(5.9f);
        // After a death the mummy stays down about six seconds before crawling again, and health
        // stays at 70 meanwhile.
        Assert.False(mv.animComp.IsPlaying("crawl"));
        Driver.Run(0.2f);
        Assert.True(mv.animComp.IsPlaying("crawl") && jon.health == 70);
        mv.die();
        jon.affectHealth(-100); // a death, even while the mummy dies, sends Cleopatra and her mummy away
        Driver.Run(6.1f);
        Assert.True(!cleo.gameObject.activeSelf && !mv.mummyTransform.gameObject.activeSelf && ecc.baseEvent.triggers[0].activeSelf);
    }

    VerticalDoor Gate(string key)
    {
        VerticalDoor door = Fill(Make<VerticalDoor>(key));
        door.info.key = key;
        // The gate opens to three units above its rest position.
        door.openPos = Vector3.up * 3f;
        return door;
    }

    [Fact]
    public void Job22_FourDiamondsEarnTheKeyThatOpensADoorWhichStaysOpen()
    {
        diamondC2[] d = new diamondC2[4];
        VerticalDoor door = null;
        Scene(() =>
        {
            for (int i = 0; i < 4; i++)
                d[i] = Diamond("dia" + i, 4f + i);
            door = Gate("door_key");
            gm.key.actionUnlocked.AddListener(door.open);
        });
        Driver.Run(2.1f);
        // Before the key is collected, its unlocked action only shows the KeyRequired notice.
        gm.key.unlockedAction();
        Assert.True(Logged("[Notice] " + S("KeyRequired")));
        for (int i = 0; i < 3; i++)
        {
            d[i].unlock();
            Driver.Step();
            // Unlocking shows the pick trigger and the rings; the next frame is stepped first so
            // those show.
            Assert.True(d[i].pickTrigger.activeSelf && d[i].ringsHolder.gameObject.activeSelf);
            d[i].pick();
        }
        Driver.Run(0.3f); // it flies to the player
        Assert.True(Vector3.Distance(d[0].elements.position, jon.transform.position) < 3f);
        Driver.Run(1f);
        Assert.False(d[0].elements.gameObject.activeSelf || d[0].ringsHolder.gameObject.activeSelf || gm.key.keyObject.activeSelf);
        d[3].unlock(); // with three collected, the key comes to it
        Assert.True(gm.key.keyObject.activeSelf && gm.key.keyObject.transform.parent == d[3].elements);
        d[3].pick();
        // Picking the fourth diamond collects the key and saves that it was collected.
        Assert.True(gm.key.collected && DataManager.persistentData.keyC2Collected && !gm.key.keyObject.activeSelf);
        Driver.Run(0.5f);
        Assert.True(Logged("[Sticky] " + S("KeyCollected")));
        gm.key.unlockedAction();
        Driver.Run(2.2f);
        // The key's action opens the door, and the door saves its open state under its key.
        Assert.Equal(door.openPos, door.rods.localPosition);
        Assert.True(DataManager.persistentData.doorsInfo.Find(i => i.key == "door_key").open);

        Driver.LoadScene("chapter2"); // all comes back as saved, with no new notices
        Driver.Run(3f);
        Assert.Equal(door.openPos, door.rods.localPosition);
        Assert.True(gm.diamondsCollected == 4 && gm.key.collected && !d[2].elements.gameObject.activeSelf && Count(S("KeyCollected")) == 1);
    }

    /// <summary>
    /// The opening angle of a door's first leaf about y.
    /// </summary>
    static float Leaf(Door door) { return door.elements[0].trnsfrm.localEulerAngles.y; }

    [Fact]
    public void Job22_DoorsToggleStayBlockedAndASingularOneClosesForAnother()
    {
        Door a = null, b = null;
        Scene(() =>
        {
            foreach (Door door in new[] { a = Make<Door>("DoorA"), b = Make<Door>("DoorB") })
            {
                Clips(door);
                door.audioComp = door.gameObject.AddComponent<AudioSource>();
                door.openTime = 1f;
                // One leaf per door, opening 90 degrees about y over one second.
                door.elements = new[] { new Door.Element { trnsfrm = Point("Leaf", Vector3.zero), openAngle = Vector3.up * 90f } };
            }
            // Door a is the singular one; the test expects it to close when b opens.
            a.openedSingularity = true;
        });
        a.focused();
        a.focused(); // while it swings: only the locked sound
        Driver.Run(2f);
        Assert.Equal(90f, Leaf(a), 2);
        // Exactly one locked sound, from the second focus that came mid-swing.
        Assert.Single(a.audioComp.OneShots, c => c == a.isLockedSound);
        b.focused();
        Driver.Run(2f);
        Assert.True(Leaf(b) > 89.9f && Leaf(a) < 0.1f);
        // While locked, an interaction plays only the locked sound; once unlocked, it closes the
        // open door.
        b.Lock();
        b.Interacted();
        Assert.Contains(b.isLockedSound, b.audioComp.OneShots);
        b.Unlock();
        b.Interacted();
        Driver.Run(2f);
        Assert.Equal(0f, Leaf(b), 2);
    }

    [Fact]
    public void Job22_ReflectorChainEndsTheGameAndUnlocksChapter3()
    {
        event_final ef = null;
        treasureBoxC2 chest = null;
        Scene(() =>
        {
            ef = Chamber<event_final>("ev_final", 2, "setupStart>start", "setupFinish>finish");
            new GameObject("Statue").transform.SetParent(ef.anibus.transform);
            // Six reflectors, each linked to the next through nxtRef; the last is marked lastInRow
            // and needs the diamond.
            ef.reflectors = new reflectorKC[6];
            for (int i = 0; i < 6; i++)
            {
                reflectorKC r = ef.reflectors[i] = Fill(Make<reflectorKC>("Reflector" + i));
                r.baseEventExt = ef;
                r.index = i;
                // With rotations at 0, 90, 180 and 270 degrees, one rotate() is expected to reach
                // rotation 1, the on-rotation here.
                r.onOnRotation = r.waitTime = 1;
                r.rotations = new[] { Quaternion.identity, Quaternion.Euler(0f, 90f, 0f), Quaternion.Euler(0f, 180f, 0f), Quaternion.Euler(0f, 270f, 0f) };
                r.ray.gameObject.SetActive(false);
                if (i > 0)
                    ef.reflectors[i - 1].nxtRef = r;
            }
            ef.reflectors[5].lastInRow = true;
            FinishPatch fp = ef.fPatch = Fill(Make<FinishPatch>("FinishPatch"));
            fp.finalEvent = ef;
            fp.kingChamberEntryDoor = Gate("door_king");
            fp.goHomeBtn.SetActive(false);
            chest = Fill(Make<treasureBoxC2>("Chest"));
            chest.pickTrigger.SetActive(false);
        });
        // The ray object of reflector i, which shows when light passes through it.
        GameObject Ray(int i) => ef.reflectors[i].ray.gameObject;
        Put(2f);
        jon.affectHealth(-100); // a death resets it, and a load then puts nothing of the end back
        Driver.LoadScene("chapter2");
        Driver.Step(2);
        Assert.False(DataManager.persistentData.Chapter3Unlocked || ef.fPatch.goHomeBtn.activeSelf);
        Put(2f);
        Assert.True(Logged("[Sticky] " + S("OsirisHeadsUp")) && !ef.diamonds.activeSelf && !ef.anibus.activeSelf);
        // Reflector 2 is left off, so the light starting at 0 passes 0 and 1 and stops there.
        foreach (int i in new[] { 0, 1, 3, 4 })
            ef.reflectors[i].rotate();
        Driver.Run(3.5f); // each at its on-rotation passes the light on, up to one still off
        Assert.True(Ray(1).activeSelf && !Ray(3).activeSelf && !Ray(4).activeSelf);
        // With 2 turned, the light runs up to 4; reflector 5 stays dark until the diamond is set.
        ef.reflectors[2].rotate();
        Driver.Run(6f);
        Assert.True(Ray(4).activeSelf && !ef.baseEvent.completed);
        Assert.Equal(0.4f, ef.gate1Pivot.rotation.y, 1); // the gates opened at the start
        ef.diamondset(); // the diamond lights the last one
        Until(() => ef.baseEvent.completed, 1.5f);
        Driver.Run(5f);
        Assert.True(Logged("[Notice] Congrats! You've finished the game.") && ef.anibus.activeSelf && !ef.anibus.transform.GetChild(0).gameObject.activeSelf);
        // The end unlocks chapter three, shows the go-home button and hides the final passage.
        Assert.True(DataManager.persistentData.Chapter3Unlocked && ef.fPatch.goHomeBtn.activeSelf && !ef.fPatch.finalPassage.activeSelf);
        Assert.Equal(ef.fPatch.kingChamberEntryDoor.openPos, ef.fPatch.kingChamberEntryDoor.rods.localPosition);

        // The flag is cleared so that the reload has to put it back from the saved end.
        DataManager.persistentData.Chapter3Unlocked = false;
        Driver.LoadScene("chapter2"); // the saved end is put back, and the chest opens
        Driver.Run(3f);
        Assert.True(DataManager.persistentData.Chapter3Unlocked && ef.fPatch.goHomeBtn.activeSelf && chest.pickTrigger.activeSelf);
        chest.pick();
        Assert.True(DataManager.persistentData.c2ChestCollected && !chest.pickTrigger.activeSelf);
    }

    [Fact]
    public void Job23_GazingAtAShootableFiresPooledBulletsUntilTheGazeLeaves()
    {
        shootable target = null;
        int hits = 0;
        Scene(() =>
        {
            // The enemy stands at z 10 on the floor, with its shootable box raised to head height
            // by Target.
            target = Target(Point("Enemy", At(10f, 0f)), () => hits++);
            target.animations = Fill(target).animations;
            target.shootAnimationName = "takeHit";
            gazeInteract gaze = target.gameObject.AddComponent<gazeInteract>();
            gaze.onGazeEnter.AddListener(target.shootAtMe);
            gaze.onGazeExit.AddListener(target.stopShootingAtMe);
            // The wall at z 14 lies behind the target, so bullets that pass it are absorbed there.
            Place(Make<bulletAbsorber>("Wall"), At(14f)).gameObject.AddComponent<BoxCollider>().transform.localScale = new Vector3(4f, 4f, 1f);
        });
        Pool.objectDetails bullets = gm.commonPool.objectsDictionary["bullet"];
        Gun gun = jon.c2.gun;
        Driver.Run(0.32f); // the first shot leaves the nozzle with a flash and a shake
        Vector3 shot = bullets.spawnedObjects[0].transform.position - gun.nozzle.position;
        // The first bullet sits straight ahead of the nozzle, less than two units out, and the
        // flash is showing.
        Assert.True(bullets.spawnedObjects.Count == 1 && shot.x == 0f && shot.y == 0f && shot.z < 2f && gun.flash.activeSelf);
        Driver.Step(3);
        // A few steps later the camera has moved from its rest position.
        Assert.NotEqual(Vector3.zero, jon.camShake.transform.localPosition);
        Driver.Run(0.3f); // it hits: the target plays its animation, and a splash faces the player
        Assert.True(hits == 1 && target.animations.IsPlaying("takeHit"));
        Transform splash = gm.commonPool.objectsDictionary["bloodSplash"].spawnedObjects[0].transform;
        // The splash faces the player within about eight degrees.
        Assert.True(Vector3.Dot(splash.forward, (jon.transform.position - splash.position).normalized) > 0.99f);
        Driver.Run(0.2f); // the wall sends it back to the pool
        // A bullet that reached the wall past z 12 is back in the ready list and inactive.
        Assert.Contains(bullets.readyToSpawnObjects, o => o.transform.position.z > 12f && !o.gameObject.activeSelf);
        Driver.Run(1f);
        // With the gaze still on the target, four or five hits land in about 1.8 seconds.
        Assert.InRange(hits, 4, 5);

        Driver.PressKey(KeyCode.D); // looking away stops it
        Driver.Run(0.3f);
        Driver.ReleaseKey(KeyCode.D);
        Driver.Run(1f);
        int fired = hits;
        Driver.Run(1f);
        // Once the gaze leaves, no more hits land and every bullet has gone back.
        Assert.True(hits == fired && bullets.spawnedObjects.Count == 0);
        gun.shoot(); // a bullet flies 50 units, then goes back to the pool
        PoolObject b = bullets.spawnedObjects[0];
        Driver.Run(1.7f);
        Assert.False(b.gameObject.activeSelf);
        // The bullet stopped exactly 50 units from the nozzle.
        Assert.Equal(50f, Vector3.Distance(gun.nozzle.position, b.transform.position), 2);
        gun.shoot();
        gun.shoot(); // a shot mid-flash flashes at full size again
        Driver.Run(0.1f);
        Assert.Equal(Vector3.one, gun.flash_s.scale);
    }

    void Shown(string key)
    {
        // Waits for the sticky to appear, checks it was logged, then taps Space to close it.
        Driver.Run(3.5f);
        Assert.True(Logged("[Sticky] " + S(key)), string.Join("\n", Driver.Log));
        Driver.TapKey(KeyCode.Space);
    }

    [Fact]
    public void Job24_ChamberMarkersAndTheHintMenuGiveTheRightHint()
    {
        chamberBookmark mark = null;
        Scene(() =>
        {
            // The spider marker at z 4 has a hint; the test expects its background sprite named
            // "chn_" followed by spriteName.
            mark = Fill(Zone<chamberBookmark>("SpiderMarker", 4f));
            mark.key = chamberBookmark.Key.spider;
            mark.spriteName = "spider";
            mark.hasHint = true;
        });
        hintMenuChapter2 menu = gm.hintMenu;
        Put(4f);
        Assert.True(mark.bg.spriteName == "chn_spider" && gm.currentChamber == mark && gm.hintMenuObj.gameObject.activeSelf);
        // Stepping back to the corridor restores it as the current chamber and hides the hint
        // menu.
        Put(0f);
        Assert.True(gm.currentChamber == gm.corridorRef && !gm.hintMenuObj.gameObject.activeSelf);
        Put(4f);
        menu.open();
        Assert.True(Logged("[actionTextMesh] " + S("GetHint")) && menu.elements.activeSelf);
        menu.action(); // no hint held: the store is asked, and answers unpaid
        Assert.True(Logged("[Notice] Billing currently not available.") && !menu.elements.activeSelf);
        menu.open();
        Driver.Run(10.1f);
        // An open menu closes by itself within 10.1 seconds.
        Assert.False(menu.elements.activeSelf);

        // A successful purchase of the c1Hint product stores one unused hint.
        root.inApp.purchaseSuccessfull(root.inApp.productsList.Find(p => p.key == "c1Hint"));
        Assert.Equal(1, PlayerPrefs.GetInt(menu.hintUnusedSavedKey));
        menu.open();
        Assert.True(Logged("[actionTextMesh] " + S("UseHint")));
        // Using the hint shows HintAdded, then the hint for the current chamber, the spider.
        menu.action();
        Shown("HintAdded");
        Shown("SpiderChamberHint");
        gm.failed(S("YouFailed"), "", S("TryAgain"), chamberBookmark.Key.bat);
        menu.giveHint(); // the chamber failed in wins
        Shown("BatChamberHint");
        gm.gameOverMsg.dismiss();
        Put(0f); // a requested chamber is kept on leaving
        Assert.Same(mark, gm.currentChamber);
        Put(4f);
        // Back in the marked chamber the menu returns to its default position.
        Assert.Equal(gm.hintMenuDefPos.position, gm.hintMenuObj.position);
        Put(0f);
        menu.giveHint(); // none for the corridor
        gm.key.unlock(mark.transform);
        menu.giveHint(); // the key is out: the doors
        // With the key out, the doors hint is given.
        Shown("DoorsChamberHint");
        // Four stickies were shown in all, yet the stored hint count still reads 1 until
        // hintMayHaveBeenUsed clears it.
        Assert.True(Count("[Sticky] ") == 4 && PlayerPrefs.GetInt(menu.hintUnusedSavedKey) == 1);
        menu.hintMayHaveBeenUsed();
        Assert.Equal(0, PlayerPrefs.GetInt(menu.hintUnusedSavedKey));
    }
    [Fact]
    public void Job21_CorridorPiecesScareAndMove()
    {
        mummyCorridor mc = null;
        rocks rk = null;
        wallHand wh = null;
        rotatingBridge rb = null;
        chainedPlatform cp = null;
        Scene(() =>
        {
            mc = Fill(Make<mummyCorridor>("Mummy"));
            mc.gOutPos.position = At(10f);
            mc.mummyTransform.gameObject.SetActive(false);
            rk = Fill(Make<rocks>("Rocks"));
            wh = Fill(Make<wallHand>("WallHand"));
            // The hand slides out to local x 1.
            wh.finLocalX = 1f;
            rb = Fill(Make<rotatingBridge>("Bridge"));
            event_final ef = Make<event_final>("Final");
            ef.reflectors = new[] { Fill(Make<reflectorKC>("Reflector")) };
            ef.reflectors[0].baseEventExt = ef;
            cp = Fill(Make<chainedPlatform>("Platform"));
            cp.reflectorComp = ef.reflectors[0];
            // The platform moves one unit down and back; its own box doubles as a kill zone whose
            // trigger flag the test checks.
            cp.downPos = Vector3.down;
            cp.kz = cp.gameObject.AddComponent<BoxCollider>();
        });
        mc.triggerHit(false); // alone, the second trigger does not arm the coffin
        mc.act();
        Assert.True(mc.trigger.activeSelf && !mc.animCompCoffin.isPlaying);
        foreach (int seed in new[] { 1, 0 }) // armed, one act in three brings the mummy out
        {
            mc.triggerHit(true);
            mc.triggerHit(false);
            // The seed is set just before act, so each pass gets a fixed random draw; seed 0
            // brings the mummy out and seed 1 does not.
            Driver.Seed(seed);
            mc.act();
            Driver.Step();
            Assert.True(mc.animCompCoffin.isPlaying && !mc.trigger.activeSelf);
            Assert.Equal(seed == 0, mc.mummyTransform.gameObject.activeSelf);
        }
        Driver.Run(7f);
        // Seven seconds later the mummy has gone back and hidden, the trigger is on again, and it
        // ended at gOutPos.
        Assert.True(!mc.mummyTransform.gameObject.activeSelf && mc.trigger.activeSelf && mc.mummyTransform.position.z > 9.9f);
        mc.damage();
        // One hit from the corridor mummy takes 50 health.
        Assert.Equal(50, jon.health);

        rk.fall(); // dust, then the rocks
        Driver.Run(1.2f);
        Assert.True(rk.animComp.isPlaying && rk.dustCloud.isPlaying);
        Driver.Run(1f);
        // The dust is stopped by hand, so a second fall that started it again would show.
        rk.fallingDust.Stop();
        rk.fall(); // once only
        Assert.False(rk.fallingDust.isPlaying);
        wh.surprise();
        Driver.Run(0.45f);
        // The hand is out and the cavity shown at 0.45 seconds; three seconds later both are back.
        Assert.True(wh.hand.localPosition.x == 1f && wh.cavity.gameObject.activeSelf);
        Driver.Run(3f);
        Assert.True(wh.hand.localPosition.x == 0f && !wh.cavity.gameObject.activeSelf);
        rb.rotate();
        Driver.Run(5.2f);
        // The bridge ends at a fixed local rotation after 5.2 seconds.
        Assert.Equal(new Quaternion(-0.5f, -0.5f, -0.5f, 0.5f), rb.bridgeTransform.localRotation);
        cp.moveUp(); // the platform's reflector lights at once, the platform is solid when it stops
        Assert.True(cp.reflectorComp.isOn && cp.reflectorComp.ray.gameObject.activeSelf);
        Driver.Run(5.5f);
        // Raised, the platform sits at downPos with a solid box; lowered, it is back at zero with
        // a trigger box and the reflector's ray off.
        Assert.True(cp.transform.localPosition == Vector3.down && !cp.kz.isTrigger);
        cp.moveDown();
        Driver.Run(5.5f);
        Assert.True(cp.transform.localPosition == Vector3.zero && cp.kz.isTrigger && !cp.reflectorComp.ray.gameObject.activeSelf);
    }
}
