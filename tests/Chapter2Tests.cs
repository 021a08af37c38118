using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Chapter 2, the pyramid: jobs 20 to 24 on a scene built as the chapter holds it.</summary>
    public class Chapter2Tests : GameTest
    {
        const float X = 1f; // the corridor's line; an X of 0 would read as "no checkpoint saved"
        Root root;
        GameManagerC2 gm;
        Character jon;
        Transform head;

        static readonly Type[] media = { typeof(AudioSource), typeof(Animation), typeof(ParticleSystem), typeof(Light),
            typeof(tk2dSprite), typeof(tk2dSlicedSprite), typeof(tk2dSpriteAnimator), typeof(tk2dTextMesh), typeof(lookAt) };

        /// <summary>Wires what the inspector would: each unset Transform, GameObject, clip or media field gets a child of its name.</summary>
        T Fill<T>(T m) where T : Component
        {
            foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(m) != null)
                    continue;
                if (t == typeof(AudioClip))
                    f.SetValue(m, Clip(f.Name));
                if (t != typeof(Transform) && t != typeof(GameObject) && Array.IndexOf(media, t) < 0)
                    continue;
                GameObject go = new GameObject(f.Name);
                go.transform.SetParent(m.transform, false);
                f.SetValue(m, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.AddComponent(t));
                if (go.GetComponent<Animation>() is Animation a)
                    foreach (string n in "idle walk death aliveAgain fly roar run attack takeHit die crawl crawlNattack walkFast breathe crossUp".Split(' '))
                        a.clips.Add(a.clip = new AnimationClip(n, 1f));
                if (go.GetComponent<lookAt>() is lookAt l)
                    l.target = jon.transform;
            }
            return m;
        }

        static Vector3 At(float z, float y = 1f) { return new Vector3(X, y, z); }

        static Transform Point(string name, Vector3 pos)
        {
            Transform t = new GameObject(name).transform;
            t.position = pos;
            return t;
        }

        static T Place<T>(T c, Vector3 pos) where T : Component { c.transform.position = pos; return c; }

        /// <summary>A trigger box (2 wide, 2 high, depth deep) holding a T at z on the corridor's line.</summary>
        static T Zone<T>(string name, float z, float depth = 1f) where T : Component
        {
            BoxCollider box = Place(Make<BoxCollider>(name), At(z));
            box.isTrigger = true;
            box.transform.localScale = new Vector3(2f, 2f, depth);
            return box.GetComponent<T>() ?? box.gameObject.AddComponent<T>();
        }

        /// <summary>A character trigger at z that runs action on entry.</summary>
        static GameObject Trigger(string name, float z, UnityAction action)
        {
            colliderBridge b = Zone<colliderBridge>(name, z);
            b.onTriggerEnter.AddListener(action);
            return b.gameObject;
        }

        /// <summary>A chamber: a GameEvent under key whose trigger 0 at z0 moves it on, with more triggers after it.</summary>
        static GameEvent Chamber(string key, float z0, int stages, int triggers)
        {
            GameEvent ev = Make<GameEvent>(key);
            ev.info.key = key;
            ev.stages = new GameEvent.Stage[stages];
            for (int i = 0; i < stages; i++)
                ev.stages[i] = new GameEvent.Stage();
            ev.triggers = new GameObject[triggers];
            ev.triggers[0] = Trigger(key + "T0", z0, ev.event_forward);
            for (int i = 1; i < triggers; i++)
                (ev.triggers[i] = Zone<colliderBridge>(key + "T" + i, z0 + 2 * i).gameObject).SetActive(false);
            return ev;
        }

        static void Stage(GameEvent ev, int i, UnityAction setup, params UnityAction[] actions)
        {
            if (setup != null)
                ev.stages[i].setup.AddListener(setup);
            foreach (UnityAction a in actions)
                ev.stages[i].action.AddListener(a);
        }

        static void On(GameObject trigger, UnityAction action)
        {
            trigger.GetComponent<colliderBridge>().onTriggerEnter.AddListener(action);
        }

        diamondC2 Diamond(string key, float z)
        {
            diamondC2 d = Place(Fill(Make<diamondC2>(key)), At(z));
            d.info.key = key;
            d.pickTrigger.SetActive(false);
            return d;
        }

        /// <summary>Loads "chapter2": Root's services, the player on the floor at z 0, the chapter's game manager, then extra.</summary>
        void Scene(Action extra = null)
        {
            Driver.RegisterScene("chapter2", () =>
            {
                root = Example.Services.Build();
                Place(Make<BoxCollider>("Floor"), new Vector3(0f, -0.5f, 0f)).transform.localScale = new Vector3(200f, 1f, 200f);
                jon = Place(Make<Character>("Jon"), At(0f));
                jon.tag = "character";
                root.character = jon;
                jon.chController = jon.gameObject.AddComponent<CharacterController>();
                head = Place(Make<gazeCaster>("Head", jon.transform), At(0f, 1.6f)).transform;
                head.GetComponent<gazeCaster>().mask = 1 << 8;
                jon.ccBridge = jon.gameObject.AddComponent<CharacterControllerBridge>();
                jon.ccBridge.chController = jon.chController;
                jon.ccBridge.rotationParent = head;
                jon.ccBridge.speed = 4f;
                Fill(jon);
                jon.camShake = Make<Shake>("Camera", head);
                jon.camShake.fallX = jon.camShake.fallY = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                jon.c2.gun = Fill(Make<Gun>("Gun", head));
                jon.c2.gun.nozzle.localPosition = new Vector3(0f, -0.3f, 0.8f);
                controller pad = Make<controller>("Controller");
                pad.target = head;
                pad.moveSensitivity = 3f;
                Make<controllerKeyboardBridge>("Keyboard").Controller = pad;
                Make<ButtonsC2>("ButtonsC2");

                gm = root.gameC2 = Fill(Make<GameManagerC2>("GameManagerC2"));
                gm.root = root;
                gm.ocMain = Make<OCMain>("Culling");
                gm.ocMain.curBlock = Make<OCBlock>("Block", gm.ocMain.transform);
                gm.ocMain.curBlock.ocMain = gm.ocMain;
                gm.hintMenu = Fill(gm.hintMenuObj.gameObject.AddComponent<hintMenuChapter2>());
                gm.hintMenuObj.gameObject.SetActive(false);
                gm.hintMeneGoPos.position = At(-1f, 2f);
                gm.gameOverMsg = Fill(Make<GameOverMsg>("GameOver"));
                gm.gameOverMsg.boxGameObject.SetActive(false);
                gm.key = Fill(Make<keyC2>("Key"));
                gm.key.keyObject.SetActive(false);
                gm.currentChamber = gm.corridorRef = Make<chamberBookmark>("Corridor");
                gm.corridorRef.key = chamberBookmark.Key.corridor;
                gm.commonPool = Make<Pool>("Pool");
                gm.commonPool.objects = new[] { Pooled("bullet", 4), Pooled("bloodSplash", 2) };
                extra?.Invoke();
            });
            Driver.LoadScene("chapter2");
            Driver.Step();
        }

        /// <summary>A pool entry: its object as a kept prefab, a "bullet" being a small tagged body.</summary>
        static Pool.objectDetails Pooled(string name, int amount)
        {
            PoolObject po = Make<PoolObject>(name);
            po.AssignVariables();
            if (name == "bullet")
            {
                po.tag = "bullet";
                po.gameObject.AddComponent<bullet>();
                po.gameObject.AddComponent<BoxCollider>();
                po.gameObject.AddComponent<Rigidbody>().isKinematic = true;
                po.transform.localScale = Vector3.one * 0.2f;
            }
            po.gameObject.SetActive(false);
            return new Pool.objectDetails { m_object = po, amount = amount };
        }

        /// <summary>The player is put at z on the line, then the physics steps it through.</summary>
        void Put(float z)
        {
            jon.transform.position = At(z);
            Driver.Step(3);
        }

        static void Until(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !done(); i++)
                Driver.Step();
            Assert.True(done(), string.Join("\n", Driver.Log));
        }

        static int Count(string text)
        {
            int n = 0;
            foreach (string line in Driver.Log)
                if (line.Contains(text))
                    n++;
            return n;
        }

        static void Dump(string n) { System.IO.File.WriteAllLines("/tmp/ch2-" + n + ".log", Driver.Log); } // SCRATCH

        static string S(string key) { return Localizer.getString(key); }

        static GameEvent.Info Saved(string key)
        {
            return DataManager.persistentData.eventsInfo.Find(i => i.key == key);
        }

        void AssertFailedWith(string title, string msg, chamberBookmark.Key key)
        {
            Assert.True(Logged("[titleTextMesh] " + title) && (msg == "" || Logged("[msgTextMesh] " + msg)), string.Join("\n", Driver.Log));
            Assert.True(jon.legsJammed && gm.gameOverMsg.boxGameObject.activeSelf);
            Assert.Equal(100, jon.health);
            Assert.Equal(key, gm.hintMenu.requestedChamberKey);
            Assert.Equal(key != chamberBookmark.Key.none, gm.hintMenuObj.gameObject.activeSelf);
        }

        // ---------------------------------------------------------------- job 20

        [Fact]
        public void Job20_StartsAtCheckpointDiesAndReplays()
        {
            Scene(() =>
            {
                Zone<gameCheckpoint>("Checkpoint", 4f);
                killZoneC2 kz = Zone<killZoneC2>("KillZone", 9f);
                kz.respawnPoint = Point("Respawn", At(6f));
                kz.gameObject.AddComponent<colliderBridge>().onTriggerEnter.AddListener(kz.killAndRespawn);
            });
            PersistedData data = DataManager.persistentData;
            Assert.Equal(At(0f), new Vector3(data.lastSavedPosX, data.lastSavedPosY, data.lastSavedPosZ));
            Assert.Contains("Complete:Chapter2:StartedPyramid", GameAnalyticsSDK.GameAnalytics.Sent);

            Driver.Run(2.5f);
            Assert.True(Logged("[Sticky] " + S("IntroOne")) && !Logged(S("IntroTwo")));
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1f);
            Assert.True(Logged("[Sticky] " + S("IntroTwo")));
            Driver.TapKey(KeyCode.Space);
            Driver.Run(1f);

            Driver.TapKey(KeyCode.Space); // walk on into the checkpoint, then the kill zone
            Until(() => data.lastSavedPosZ == 4f, 4f);
            Until(() => jon.legsJammed, 5f);
            Assert.False(jon.isWalking);
            Assert.Equal(6f, data.lastSavedPosZ);
            Assert.Equal(At(6f, 1.1f), jon.transform.position);
            AssertFailedWith("You Died!", "", chamberBookmark.Key.none);
            Assert.True(Logged("[actionTextMesh] Try Again?"));

            Driver.TapKey(KeyCode.Space);
            Assert.False(jon.isWalking);
            gm.gameOverMsg.dismiss();
            Assert.False(jon.legsJammed || gm.gameOverMsg.boxGameObject.activeSelf || gm.hintMenuObj.gameObject.activeSelf);
            Driver.TapKey(KeyCode.Space);
            Assert.True(jon.isWalking);

            Driver.LoadScene("chapter2");
            Driver.Step();
            Assert.Equal(At(6f, 1.1f).z, jon.transform.position.z);
            Assert.True(jon.transform.position.y > 1f);
            Driver.Run(3f);
            Assert.Equal(1, Count(S("IntroOne")));
            Dump("20");
        }
            // ---------------------------------------------------------------- job 21

        [Fact]
        public void Job21_SpiderChamberWalksItsStagesSavesAndSetsThemUpOnLoad()
        {
            GameEvent ev = null;
            makdaa mk = null;
            diamondC2 dia = null;
            Scene(() =>
            {
                ev = Chamber("ev_spider", 2f, 4, 4);
                event_makdaa em = Fill(ev.gameObject.AddComponent<event_makdaa>());
                em.baseEvent = ev;
                em.diamond = dia = Diamond("dia_spider", 8f);
                mk = em.m_makdaa = Fill(Make<makdaa>("Makdaa"));
                mk.baseEvent = ev;
                mk.makdaaTransform.position = At(12f);
                mk.pbmComp = mk.makdaaTransform.gameObject.AddComponent<PointBasedMover>();
                mk.trigger.transform.SetParent(mk.makdaaTransform, false);
                mk.trigger.AddComponent<makdaaSensor>().m_makdaa = mk;
                mk.trigger.AddComponent<BoxCollider>().isTrigger = true;
                mk.trigger.transform.localScale = Vector3.one * 2f;
                mk.diamondPos.position = At(8f);
                PointForMover a = Place(Make<PointForMover>("P1"), At(9f)), b = Place(Make<PointForMover>("P2"), At(11f));
                a.approachablePoints.Add(b);
                b.approachablePoints.Add(a);
                mk.movePoints = new[] { a, b };
                Stage(ev, 0, em.stage1setUp, em.stage1setUp, em.stage1);
                Stage(ev, 1, null, em.stage2);
                Stage(ev, 2, null, em.stage3);
                Stage(ev, 3, em.stage4setup, em.stage4);
                ev.onReset.AddListener(em.reset);
                On(ev.triggers[1], ev.event_forward);
                On(ev.triggers[2], ev.event_forward);
            });
            Put(2f);
            Assert.Equal(0, Saved("ev_spider").stage);
            Assert.Same(ev, jon.c2.currentEvent);

            Driver.LoadScene("chapter2"); // the next load sets stage 0 up again
            Driver.Step(2);
            Assert.Same(ev, jon.c2.currentEvent);
            Assert.True(mk.gameObject.activeSelf && ev.triggers[1].activeSelf && ev.triggers[3].activeSelf && !ev.triggers[0].activeSelf);

            Put(4f); // the spider drops on the diamond
            Driver.Run(2f);
            Assert.Equal(At(8f), mk.makdaaTransform.position);
            Put(6f); // and starts its patrol; five bullets bring it down
            Assert.True(mk.trigger.activeSelf);
            jon.shoot();
            Until(() => ev.completed, 40f);
            jon.stopShooting();
            Assert.Equal(3, Saved("ev_spider").stage);
            Assert.True(mk.health <= 0 && dia.pickTrigger.activeSelf && Logged("[Sticky] " + S("LeverIntro")));
            Assert.Contains("Complete:Chapter2:SpiderChamber", GameAnalyticsSDK.GameAnalytics.Sent);
            Assert.DoesNotContain(ev.triggers, t => t.activeSelf);

            Driver.LoadScene("chapter2");
            Driver.Step(2);
            Assert.True(ev.completed && jon.c2.currentEvent == null && !mk.gameObject.activeSelf && dia.pickTrigger.activeSelf);
            Dump("21spider");
        }
            /// <summary>A shootable box (layer 8, seen by the gaze) at local y 1 under parent.</summary>
        static shootable Target(Transform parent, UnityAction tookBullet)
        {
            BoxCollider box = Make<BoxCollider>("Target", parent);
            box.isTrigger = true;
            box.gameObject.layer = 8;
            box.transform.localPosition = Vector3.up;
            box.transform.localScale = Vector3.one * 2f;
            shootable s = box.gameObject.AddComponent<shootable>();
            s.tookBullet.AddListener(tookBullet);
            return s;
        }

        [Fact]
        public void Job21_BatFliesOffWithTheDiamondUnlessTrappedThenFallsToTwoBullets()
        {
            GameEvent ev = null;
            event_looteraBat eb = null;
            looteraBat bat = null;
            Scene(() =>
            {
                ev = Chamber("ev_bat", 2f, 2, 2);
                eb = Fill(ev.gameObject.AddComponent<event_looteraBat>());
                eb.baseEvent = ev;
                eb.mashaalFlickererComp = eb.mashaal.AddComponent<flickerer>();
                eb.mashaalFlickererComp.lightToFlickr = eb.mashaalPL;
                eb.mashaalFlickererComp.amount = 0.2f;
                eb.mashaalFlickererComp.freq = 0.1f;
                eb.mashaal.SetActive(false);
                eb.lever = Fill(Make<lever>("Lever"));
                eb.lever.pulled.AddListener(() => eb.trapTheBat(true));
                eb.lever.pulledBack.AddListener(() => eb.trapTheBat(false));
                bat = eb.theBat = Fill(Make<looteraBat>("Bat"));
                bat.baseEventExt = eb;
                bat.diamond = eb.diamond = Diamond("dia_bat", 8f);
                bat.pbm = bat.movingTransform.gameObject.AddComponent<PointBasedMover>();
                bat.spawnPoint.position = At(14f, 3f);
                bat.kissPoint.position = At(8f);
                bat.pfm_t = Place(Make<PointForMover>("Trap"), At(10f));
                bat.pfm_t.approachablePoints.Add(bat.pfm_t);
                bat.pfm_f = Place(Make<PointForMover>("Away"), At(40f));
                bat.diamondPoint.SetParent(bat.movingTransform, false);
                bat.shootTarget = Target(bat.movingTransform, bat.takeBullet).gameObject;
                bat.gameObject.SetActive(false);
                Stage(ev, 0, eb.setup, eb.setup);
                Stage(ev, 1, eb.finishSetup, eb.finish);
                ev.onReset.AddListener(eb.reset);
                On(ev.triggers[1], eb.lightTheMashaal);
            });
            Put(2f);
            Put(4f); // the torch is lit, then the bat comes for the diamond
            Until(() => bat.gameObject.activeSelf, 3f);
            Assert.InRange(eb.mashaalPL.intensity, 2.7f, 3.3f);
            Driver.Run(7.8f);
            Assert.False(jon.legsJammed);
            Assert.Same(bat.diamondPoint, eb.diamond.elements.parent);
            Driver.Run(0.4f);
            AssertFailedWith(S("YouFailed"), S("BatFlewC2"), chamberBookmark.Key.bat);
            Assert.Equal(gm.hintMeneGoPos.position, gm.hintMenuObj.position);
            Assert.Equal(-1, Saved("ev_bat").stage);
            Assert.True(ev.triggers[0].activeSelf && !eb.mashaal.activeSelf && !bat.gameObject.activeSelf);
            Assert.Same(eb.diamond.realParent, eb.diamond.elements.parent);

            gm.gameOverMsg.dismiss();
            eb.lever.pull(); // pulled and pulled back leaves the bat free; pulled again traps it
            Driver.Run(1.8f);
            eb.lever.pull();
            Driver.Run(1.8f);
            Assert.False(eb.batIsTrapped);
            eb.lever.pull();
            Driver.Run(1.8f);
            Put(2f);
            Put(4f);
            Until(() => bat.gameObject.activeSelf, 3f);
            Driver.Run(3.8f);
            Assert.False(bat.shootTarget.activeSelf);
            Driver.Run(0.4f);
            Assert.True(bat.shootTarget.activeSelf);
            jon.shoot();
            Until(() => ev.completed, 3f);
            Assert.Equal(0, bat.health);
            Assert.True(eb.diamond.info.unlocked && eb.diamond.pickTrigger.activeSelf && !jon.legsJammed);
            Assert.Same(eb.diamond.realParent, eb.diamond.elements.parent);
            Assert.Contains("Complete:Chapter2:BatChamber", GameAnalyticsSDK.GameAnalytics.Sent);
            Dump("21bat");
        }

        [Fact]
        public void Job21_ReptileRoarsChargesHurtsOnlyWhileSwingingAndFallsToFiveBullets()
        {
            GameEvent ev = null;
            reptile rp = null;
            Scene(() =>
            {
                ev = Chamber("ev_reptile", 2f, 2, 3);
                event_reptileFight er = ev.gameObject.AddComponent<event_reptileFight>();
                er.baseEvent = ev;
                er.diamond = Diamond("dia_reptile", 12f);
                rp = er.theReptile = Fill(Make<reptile>("Reptile"));
                rp.baseEventExt = er;
                rp.elements.position = At(10f);
                rp.hitPos.position = At(7f);
                rp.shootableCollider = Target(rp.elements, rp.tookBulletFromJon).GetComponent<Collider>();
                rp.bodyCollider = rp.elements.gameObject.AddComponent<BoxCollider>();
                rp.bodyCollider.enabled = false;
                Stage(ev, 0, er.setupStart, er.start);
                Stage(ev, 1, er.setupFinish, er.finish);
                ev.onReset.AddListener(er.reset);
                On(ev.triggers[1], rp.attackJon);
                On(ev.triggers[2], rp.damageJon);
            });
            Put(2f);
            Assert.True(rp.animComp.IsPlaying("roar"));
            Assert.Contains(rp.roarClip, rp.sounds.OneShots);
            Put(6f); // standing where it swings does nothing before the swing
            Assert.Equal(100, jon.health);
            Put(4f); // it charges
            Driver.Run(1.8f);
            Assert.Equal(0f, rp.elements.position.y);
            Assert.Equal(7f, rp.elements.position.z, 3);
            Put(6f);
            Assert.Equal(80, jon.health);
            Driver.Run(4f);
            jon.shoot();
            Until(() => ev.completed, 15f);
            jon.stopShooting();
            Assert.True(rp.health == 0 && rp.bodyCollider.enabled && !rp.shootableCollider.enabled);
            Assert.Equal(80, jon.health);
            Assert.Contains("Complete:Chapter2:ReptileChamber", GameAnalyticsSDK.GameAnalytics.Sent);
            Dump("21reptile");
        }

        [Fact]
        public void Job21_SnakeChamberFailsWithBothBoxesDownAndEndsWhenATrapHitsTheSnake()
        {
            GameEvent ev = null;
            event_anaconda ea = null;
            Scene(() =>
            {
                ev = Chamber("ev_snake", 2f, 2, 2);
                ea = Fill(ev.gameObject.AddComponent<event_anaconda>());
                ea.baseEvent = ev;
                ea.diamond = Diamond("dia_snake", 14f);
                anaconda an = ea.theAnaconda = Fill(Make<anaconda>("Anaconda"));
                an.baseEventExt = ea;
                an.appearPosRef.position = At(20f);
                an.attackPosRef.position = At(6f);
                an.snakesTransform.position = At(20f);
                an.snakesTransform.tag = "snake";
                an.snakesTransform.gameObject.AddComponent<BoxCollider>();
                an.snakesTransform.gameObject.AddComponent<Rigidbody>().isKinematic = true;
                foreach (Transform t in new[] { an.snakesTransform, an.ast, an.mst })
                    t.gameObject.SetActive(false);
                ea.heightUp = 5f;
                ea.heightDropped = 1f;
                ea.droppedBox = new bool[2];
                ea.Boxes = new[] { Point("Box0", At(12f, 5f)), Point("Box1", At(30f, 5f)) };
                ea.BoxDeathTriggers = new GameObject[2];
                ea.anims = new tk2dSpriteAnimator[2];
                ea.splashes = new AudioSource[2];
                for (int i = 0; i < 2; i++)
                {
                    colliderBridge death = Zone<colliderBridge>("Death" + i, i == 0 ? 12f : 30f);
                    death.tagToCompare = "snake";
                    death.onTriggerEnter.AddListener(an.trapHit);
                    (ea.BoxDeathTriggers[i] = death.gameObject).SetActive(false);
                    ea.anims[i] = death.gameObject.AddComponent<tk2dSpriteAnimator>();
                    ea.splashes[i] = death.gameObject.AddComponent<AudioSource>();
                }
                ea.snakeInvoker.SetActive(false);
                Stage(ev, 0, ea.setupStart, ea.start);
                Stage(ev, 1, ea.setupFinish, ea.finish);
                ev.onReset.AddListener(ea.reset);
                On(ev.triggers[1], an.attack);
            });
            Put(2f);
            Assert.True(ea.snakeInvoker.activeSelf && ea.theAnaconda.ast.gameObject.activeSelf);
            ea.dropBox(0);
            Driver.Run(2.5f);
            Assert.Equal(1f, ea.Boxes[0].localPosition.y, 3);
            ea.dropBox(1);
            Driver.Run(1.2f);
            Assert.False(jon.legsJammed);
            Until(() => jon.legsJammed, 1.2f);
            AssertFailedWith(S("YouFailed"), S("AnacondaSpared"), chamberBookmark.Key.snake);
            Assert.Equal(-1, Saved("ev_snake").stage);
            Assert.True(ea.Boxes[0].localPosition.y == 5f && !ea.BoxDeathTriggers[0].activeSelf && !ea.snakeInvoker.activeSelf);

            gm.gameOverMsg.dismiss();
            Put(2f);
            Driver.Run(15f); // it has shown itself: now it comes at the player, across the dropped box
            ea.dropBox(0);
            Driver.Run(1.2f);
            Put(4f);
            Assert.True(ea.theAnaconda.snakesTransform.gameObject.activeSelf);
            Until(() => ev.completed, 9f);
            Assert.True(ea.theAnaconda.dead && ea.diamond.info.unlocked && !ea.snakeInvoker.activeSelf && !jon.legsJammed);
            Assert.Contains("Complete:Chapter2:SnakeChamber", GameAnalyticsSDK.GameAnalytics.Sent);
            Dump("21snake");
        }
            [Fact]
        public void Job21_AnubisWandersAttacksWhenItSeesThePlayerAndTheGateSinksOnceItsDiamondIsSaved()
        {
            GameEvent ev = null;
            event_hideFromAnibus eh = null;
            anibus an = null;
            GameObject pillar = null;
            Scene(() =>
            {
                ev = Chamber("ev_anubis", 2f, 2, 2);
                eh = Fill(ev.gameObject.AddComponent<event_hideFromAnibus>());
                eh.baseEvent = ev;
                eh.diamond = Diamond("dia_anu", 14f);
                eh.door = Fill(Make<VerticalDoor>("Gate"));
                an = eh.theAnibus = Place(Fill(Make<anibus>("Anubis")), At(10f));
                an.baseEventExt = eh;
                an.randomAnims = new[] { "idle" };
                an.associatedSounds = new[] { Clip("growl"), Clip("roar") };
                an.wanderPoints = new PointForMover[8];
                for (int i = 0; i < 8; i += i == 1 ? 6 : 1)
                    an.wanderPoints[i] = Place(Make<PointForMover>("W" + i), At(10f + Math.Min(i, 2)));
                an.wanderPoints[0].approachablePoints.Add(an.wanderPoints[1]);
                an.wanderPoints[1].approachablePoints.Add(an.wanderPoints[0]);
                an.currentpoint = an.defPoint = an.wanderPoints[0];
                an.visionPoint.SetParent(an.elements, false);
                an.visionPoint.localPosition = new Vector3(0f, 0.8f, 0f);
                an.visionPointTarget = head;
                an.visionMask = 1 << 9;
                an.hitPos.position = At(5f);
                an.elements.gameObject.SetActive(false);
                pillar = Place(Make<BoxCollider>("Pillar"), At(7f)).gameObject;
                pillar.layer = 9;
                pillar.transform.localScale = new Vector3(2f, 6f, 1f);
                Stage(ev, 0, eh.setupStart, eh.setupStart, eh.start);
                Stage(ev, 1, eh.setupFinish, eh.finish);
                ev.onReset.AddListener(eh.reset);
                On(ev.triggers[1], an.verifySight);
            });
            Put(2f);
            Assert.True(an.elements.gameObject.activeSelf && Logged("[Sticky] " + S("HeadsUpAnubisC2")));
            Put(4f); // the pillar hides the player
            Put(2f);
            pillar.SetActive(false);
            Put(4f); // now in clear sight
            Until(() => jon.legsJammed, 4f);
            AssertFailedWith(S("YouDied"), S("AnubisFoundYou"), chamberBookmark.Key.anubis);
            Assert.Equal(1, Count("dikh gaya hero"));
            Assert.Equal(-1, Saved("ev_anubis").stage);
            Assert.True(ev.triggers[0].activeSelf && an.elements.localPosition == Vector3.zero);

            gm.gameOverMsg.dismiss();
            Put(2f);
            Until(() => ev.completed, 40f); // four random walks, then out to the last point
            Assert.True(!an.elements.gameObject.activeSelf && eh.diamond.pickTrigger.activeSelf);
            Assert.Contains("Complete:Chapter2:AnubisChamber", GameAnalyticsSDK.GameAnalytics.Sent);
            eh.diamond.pick();
            float y = eh.gGate.position.y;
            Driver.LoadScene("chapter2");
            Driver.Run(4f);
            Assert.Equal(y - 4.5f, eh.gGate.position.y, 3);
            Assert.False(eh.gateTrigger.gameObject.activeSelf);
            Dump("21anubis");
        }

        [Fact]
        public void Job21_CrushersCycleAndACrushKillsAndResetsTheChamber()
        {
            GameEvent ev = null;
            event_crushers ec = null;
            Scene(() =>
            {
                ev = Chamber("ev_crushers", 2f, 2, 2);
                ec = Fill(ev.gameObject.AddComponent<event_crushers>());
                ec.baseEvent = ev;
                ec.leftPoint.position = ec.rightPoint.position = At(0f);
                ec.blocks = new Transform[6];
                for (int i = 0; i < 6; i++)
                {
                    colliderBridge b = Zone<colliderBridge>("Block" + i, 6f + i % 3);
                    b.transform.position += new Vector3(i < 3 ? 4f : -4f, 0f, 0f);
                    b.onTriggerEnter.AddListener(ec.crushJon);
                    ec.blocks[i] = b.transform;
                }
                On(ev.triggers[1], ev.event_forward);
                Stage(ev, 0, ec.setupStart, ec.start);
                Stage(ev, 1, ec.setupFinish, ec.finish);
                ev.onReset.AddListener(ec.reset);
            });
            Put(2f);
            Put(6f); // between the first pair
            Until(() => jon.legsJammed, 2f);
            AssertFailedWith("You Died!", "", chamberBookmark.Key.none);
            Assert.Equal(-1, Saved("ev_crushers").stage);
            Driver.Run(3f);
            Assert.Equal(X + 4f, ec.blocks[0].position.x, 3);
            Assert.Contains(ec.hitSound, ec.audComp.OneShots);
            Driver.Run(4f); // the running cycle ends, then the machine stays still
            Assert.Equal(X + 4f, ec.blocks[2].position.x, 3);
            Driver.Run(2f);
            Assert.Equal(X + 4f, ec.blocks[0].position.x, 3);

            gm.gameOverMsg.dismiss();
            Put(2f);
            Put(12f);
            Assert.True(ev.completed);
            Dump("21crushers");
        }

        [Fact]
        public void Job21_ValleyCleopatraRisesWithAMummyThatHitsInRangeAndComesBackAfterDying()
        {
            GameEvent ev = null;
            cleopatra cl = null;
            mummyValley mv = null;
            Scene(() =>
            {
                ev = Chamber("ev_valley", 2f, 2, 2);
                event_cleoChela ecc = ev.gameObject.AddComponent<event_cleoChela>();
                ecc.baseEvent = ev;
                cl = ecc.m_cleo = Fill(Make<cleopatra>("Cleopatra"));
                cl.valleyDownPos.position = At(20f, -5f);
                cl.valleyUpPos.position = At(20f, 3f);
                cl.cleopatra_t.gameObject.SetActive(false);
                mv = cl.chela = Fill(Make<mummyValley>("Mummy"));
                mv.trigger = Trigger("MummyTrigger", 6f, mv.act);
                mv.trigger.SetActive(false);
                mv.pps = new Transform[2];
                for (int p = 0; p < 2; p++)
                {
                    mv.pps[p] = new GameObject("Path" + p).transform;
                    Point("A", At(12f, 0f)).SetParent(mv.pps[p]);
                    Point("B", At(10f, 0f)).SetParent(mv.pps[p]);
                }
                mv.targetPos.position = At(9.5f);
                colliderBridge range = Zone<colliderBridge>("Range", 8f);
                range.onTriggerEnter.AddListener(() => mv.setCharInRange(true));
                range.onTriggerExit.AddListener(() => mv.setCharInRange(false));
                mv.mummyTransform.gameObject.SetActive(false);
                Stage(ev, 0, ecc.setupStart, ecc.start);
                Stage(ev, 1, ecc.setupFinish, ecc.finish);
                ev.onReset.AddListener(ecc.reset);
            });
            Put(2f);
            Driver.Run(3.5f);
            Assert.True(cl.cleopatra_t.gameObject.activeSelf && mv.trigger.activeSelf);
            Assert.InRange(cl.cleopatra_t.position.y, 2.8f, 3f);
            Put(6f);
            Assert.False(mv.trigger.activeSelf);
            Put(8f);
            Driver.Run(2.9f);
            Assert.False(mv.mummyTransform.gameObject.activeSelf);
            Until(() => jon.health < 100, 6f); // it crawled up: a hit every second while in range
            Driver.Run(1.02f);
            Assert.Equal(80, jon.health);
            Put(4f);
            Driver.Run(2f);
            Assert.Equal(80, jon.health);
            Put(8f);
            Driver.Run(1f);
            Assert.Equal(70, jon.health);
            mv.die();
            Driver.Run(5.9f);
            Assert.False(mv.animComp.IsPlaying("crawl"));
            Driver.Run(0.2f);
            Assert.True(mv.animComp.IsPlaying("crawl"));
            Assert.Equal(70, jon.health);

            jon.affectHealth(-100); // a death in the valley sends Cleopatra and her mummy away
            Assert.True(!cl.cleopatra_t.gameObject.activeSelf && !mv.mummyTransform.gameObject.activeSelf && ev.triggers[0].activeSelf);
            Dump("21valley");
        }
    }
}
