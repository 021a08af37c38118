using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    public class ScratchSvc2 : GameTest
    {
        static void W(string s) { File.AppendAllText("/tmp/svc2-scratch.txt", s + "\n"); }

        [Fact]
        public void RunAll()
        {
            File.WriteAllText("/tmp/svc2-scratch.txt", "");
            Driver.Seed(1);
            AnimationsLibrary lib = null;
            Driver.Build(() =>
            {
                lib = Make<AnimationsLibrary>("Anims");
                lib.linear = AnimationCurve.Linear(0, 0, 1, 1);
            });
            // flickerer
            Light light = Make<Light>("Light");
            light.intensity = 1f;
            flickerer fl = null;
            Driver.Build(() => { fl = Make<flickerer>("Flick"); fl.lightToFlickr = light; fl.freq = 0.1f; fl.amount = 0.2f; });
            string vals = "";
            for (int i = 0; i < 5; i++) { Driver.Run(0.1f); vals += light.intensity.ToString("F2") + " "; }
            fl.enabled = false;
            W("flickerer: " + vals + " after disable " + light.intensity);
            // SpriteFlickerer
            tk2dSprite spr = Make<tk2dSprite>("Spr");
            SpriteFlickerer sf = null;
            Driver.Build(() => { sf = Make<SpriteFlickerer>("SF"); sf.spriteToFlickr = spr; sf.colors = new[] { Color.black, Color.magenta }; sf.freq = 0.2f; sf.smooth = true; sf.flickerOnEnable = true; });
            vals = "";
            for (int i = 0; i < 5; i++) { Driver.Run(0.1f); vals += spr.color + " "; }
            sf.End(); Color c0 = spr.color; Driver.Run(0.5f);
            W("SpriteFlickerer smooth: " + vals + " end stops: " + (c0 == spr.color));
            // MaterialFlickerer
            Material mat = new Material(new Shader());
            mat.SetColor("_Emission", Color.white);
            MaterialFlickerer mf = null;
            Driver.Build(() => { mf = Make<MaterialFlickerer>("MF"); mf.materialToFlickr = mat; mf.colors = new[] { Color.black, Color.magenta }; mf.freq = 0.2f; mf.colorPropertyName = "_Emission"; });
            mf.Begin(); vals = "";
            for (int i = 0; i < 4; i++) { Driver.Run(0.2f); vals += mat.GetColor("_Emission") + " "; }
            mf.gameObject.SetActive(false);
            W("MaterialFlickerer: " + vals + " after deactivate " + mat.GetColor("_Emission"));
            // Water
            Material water = new Material(new Shader());
            water.SetFloat("_BumpScale", 1f);
            Water_Standard ws = null;
            Driver.Build(() => { ws = Make<Water_Standard>("Water"); ws.layers = new[] { new Water_Standard.Layer { material = water, normals = 0.5f, speedFactor = new Vector2(2, 1) } }; ws.speed = new Vector2(0.001f, 0.002f); ws.flowOnEnable = true; });
            vals = "";
            for (int i = 0; i < 4; i++) { Driver.Run(1f); vals += water.mainTextureOffset + "/" + water.GetFloat("_BumpScale").ToString("F2") + " "; }
            ws.StopFlow(); Vector2 off = water.mainTextureOffset; Driver.Run(1f);
            W("Water: " + vals + " flowing=" + ws.flowing + " stopped offset same: " + (off == water.mainTextureOffset) + " bump " + water.GetFloat("_BumpScale"));
            // SunShaft
            Transform sun = new GameObject("Sun").transform; sun.position = new Vector3(-10, 10, 10);
            SunShaft ss = null;
            Driver.Build(() => { ss = Make<SunShaft>("Shaft"); ss.LightSourceTransform = sun; });
            Driver.Run(0.1f);
            W("SunShaft y: angle " + ss.shaftAngle + " euler " + ss.transform.eulerAngles + " forward " + ss.transform.forward);
            // CustomFlare
            Transform cam = Make<BoxCollider>("Cam").transform; cam.gameObject.tag = "character"; cam.position = new Vector3(0, 0, 10);
            GameObject el = new GameObject("FlareEl");
            CustomFlare cf = null;
            Driver.Build(() => { cf = Make<CustomFlare>("Flare"); cf.cameraTransform = cam; cf.elements = new[] { el }; cf.mask = -1; });
            Driver.Run(0.1f);
            bool seen = el.activeSelf;
            BoxCollider wall = Make<BoxCollider>("Wall"); wall.transform.position = new Vector3(0, 0, 5);
            Driver.Run(0.1f);
            W("CustomFlare: visible " + seen + " blocked " + el.activeSelf);
            // FlareBridge
            LensFlare lf = Make<LensFlare>("LF"); lf.brightness = 2f;
            FlareBridge fb = null;
            Driver.Build(() => { fb = lf.gameObject.AddComponent<FlareBridge>(); fb.randomizeBrightness = 0.5f; fb.randomizeFrequency = 0.1f; });
            vals = ""; for (int i = 0; i < 3; i++) { Driver.Run(0.1f); vals += lf.brightness.ToString("F2") + " "; }
            fb.enabled = false;
            W("FlareBridge: " + vals + " after disable " + lf.brightness);
            // MaterialBridge
            MeshRenderer mr = Make<MeshRenderer>("MR"); mr.sharedMaterial = new Material(new Shader());
            MaterialBridge mb = mr.gameObject.AddComponent<MaterialBridge>();
            mb.AnimateColor("", Color.black, Color.white, 1f);
            Driver.Run(0.5f); Color mid = mr.sharedMaterial.color; Driver.Run(0.6f);
            mb.AnimateColor("_Emission", Color.white, Color.black, 0.5f); Driver.Run(0.6f);
            W("MaterialBridge: mid " + mid + " end " + mr.sharedMaterial.color + " emission " + mr.sharedMaterial.GetColor("_Emission"));
            // SpriteBridge
            tk2dSprite sp2 = Make<tk2dSprite>("Sp2");
            SpriteBridge sb = sp2.gameObject.AddComponent<SpriteBridge>();
            sb.ChangeOpacity(0f, 0.5f); Driver.Run(0.25f); float am = sp2.color.a; Driver.Run(0.3f);
            float a1 = sp2.color.a;
            sb.ChangeOpacityFrom(0.2f, 0.6f); Driver.Step();
            float a2 = sp2.color.a;
            sb.ChangeScale(new Vector3(2, 2, 2), 0.5f); Driver.Run(0.6f);
            W("SpriteBridge: mid a " + am + " end a " + a1 + " instant " + a2 + " scale " + sp2.scale);
            sb.ChangeScaleFrom(Vector3.zero, Vector3.one, 0f); Driver.Run(0.1f);
            W("SpriteBridge ChangeScaleFrom time 0: " + sp2.scale);
            // TransformBridge
            TransformBridge tb = Make<TransformBridge>("TB");
            Transform par = new GameObject("Par").transform; par.position = new Vector3(1, 1, 1);
            tb.transform.position = new Vector3(5, 5, 5);
            tb.gameObject.SetActive(false);
            tb.ChangeParent(par, true, true, true);
            W("TB ChangeParent: pos " + tb.transform.position + " active " + tb.gameObject.activeSelf);
            Transform tgt = new GameObject("Tgt").transform; tgt.position = new Vector3(3, 0, 0); tgt.eulerAngles = new Vector3(0, 45, 0); tgt.localScale = new Vector3(2, 2, 2);
            tb.Mirror(tgt, true, true, true);
            W("TB Mirror: " + tb.transform.position + " " + tb.transform.eulerAngles + " " + tb.transform.localScale);
            tb.MoveToTransform(par, 0.5f); Driver.Run(0.6f); W("TB MoveToTransform: " + tb.transform.position);
            tb.MoveToPosition(new Vector3(0, 2, 0), 0.5f); Driver.Run(0.6f); W("TB MoveToPosition local: " + tb.transform.localPosition);
            tb.MoveToFromTransform(tgt, par, 0.2f); Driver.Run(0.3f); W("TB MoveToFromTransform: " + tb.transform.position);
            tb.MoveToFromPosition(Vector3.zero, Vector3.one, 0.2f); Driver.Run(0.3f); W("TB MoveToFromPosition: " + tb.transform.localPosition);
            tb.ScaleToSize(new Vector3(3, 3, 3), 0.2f); Driver.Run(0.3f); W("TB ScaleToSize: " + tb.transform.localScale);
            tb.ScaleToFromSize(Vector3.one, new Vector3(4, 4, 4), 0.2f); Driver.Run(0.3f); W("TB ScaleToFromSize: " + tb.transform.localScale);
            tb.setPosition(new Vector3(9, 9, 9)); W("TB setPosition: " + tb.transform.position);
            tb.ChangeParent(); W("TB ChangeParent null: parent " + (tb.transform.parent == null));
            // AnimationBridge
            Animation anim = Make<Animation>("Door"); anim.clips.Add(new AnimationClip("open", 1f));
            AnimationBridge ab = anim.gameObject.AddComponent<AnimationBridge>();
            ab.PlayByClip(new AnimationClip("open", 1f));
            W("AnimationBridge: playing " + anim.IsPlaying("open"));
            // CollisionBridge
            CollisionBridge cb = Make<BoxCollider>("Crate").gameObject.AddComponent<CollisionBridge>();
            cb.transform.position = new Vector3(100, 0, 0);
            int enter = 0, exit = 0; cb.onCollisionEnter.AddListener(() => enter++); cb.onCollisionExit.AddListener(() => exit++);
            CharacterController ch = Make<CharacterController>("Char"); ch.gameObject.tag = "character"; ch.transform.position = new Vector3(100, 5, 0);
            Driver.Run(0.1f); ch.transform.position = new Vector3(100, 0, 0); Driver.Run(0.1f); ch.transform.position = new Vector3(100, 50, 0); Driver.Run(0.1f);
            W("CollisionBridge: enter " + enter + " exit " + exit);
            // colliderBridge
            colliderBridge clb = Make<BoxCollider>("Zone").gameObject.AddComponent<colliderBridge>();
            clb.GetComponent<BoxCollider>().isTrigger = true; clb.transform.position = new Vector3(200, 0, 0);
            int te = 0, tx = 0; clb.onTriggerEnter.AddListener(() => te++); clb.onTriggerExit.AddListener(() => tx++);
            ch.transform.position = new Vector3(200, 0, 0); Driver.Run(0.1f); ch.transform.position = new Vector3(200, 50, 0); Driver.Run(0.1f);
            W("colliderBridge: enter " + te + " exit " + tx);
            // rendererBridge
            MessegeSender target = Make<MessegeSender>("Target");
            rendererBridge rb = Make<rendererBridge>("RB"); rb.script = target.transform; rb.functionForOBV = "invokeEv1"; rb.functionForOBIv = "invokeEv1";
            int ev1 = 0; target.ev1.AddListener(() => ev1++);
            rb.SendMessage("OnBecameVisible"); rb.SendMessage("OnBecameInvisible");
            W("rendererBridge (messages sent by hand): ev1 " + ev1);
            // wanderer
            wanderer wd = null;
            Driver.Build(() => { wd = Make<wanderer>("Wand"); wd.transform.position = new Vector3(0, 10, 0); wd.range = 2; wd.freezeY = true; });
            vals = ""; for (int i = 0; i < 4; i++) { Driver.Run(2f); vals += wd.transform.position + " "; }
            W("wanderer: " + vals);
            // followRotation
            Transform head = new GameObject("Head").transform; head.eulerAngles = new Vector3(10, 80, 5);
            followRotation fr = null;
            Driver.Build(() => { fr = Make<followRotation>("Follow"); fr.parent = head; fr.y = true; });
            Driver.Step(); W("followRotation y: " + fr.transform.eulerAngles);
            // rotator
            rotator rt = Make<rotator>("Rot"); rt.parent = head; rt.follower = rt.transform; rt.transform.eulerAngles = new Vector3(0, 350, 0); head.eulerAngles = new Vector3(0, 20, 0);
            rt.follow(); Driver.Run(0.6f); string mid2 = rt.transform.eulerAngles.ToString(); Driver.Run(1f);
            W("rotator: mid " + mid2 + " end " + rt.transform.eulerAngles + " following " + rt.isFollowing);
            rt.unFollow(); Driver.Run(1.2f); W("rotator unFollow: cooling " + rt.isCoolingDown);
            // lookAt
            lookAt la = null;
            Driver.Build(() => { la = Make<lookAt>("Look"); la.target = tgt; });
            la.transform.position = Vector3.zero; tgt.position = new Vector3(10, 0, 0); Driver.Step();
            W("lookAt: forward " + la.transform.forward);
            // spawnNearby
            spawnNearby sn = Make<spawnNearby>("Spawner"); sn.objectToSpawn = new GameObject("Bat").transform; sn.count = 3; sn.xRadius = 1; sn.zRadius = 2;
            sn.spawn();
            W("spawnNearby: children " + sn.transform.childCount + " " + string.Join(",", Enumerable.Range(0, sn.transform.childCount).Select(i => sn.transform.GetChild(i).name + sn.transform.GetChild(i).localPosition)));
            // CycleChildsActiveState + UIEventGOBased
            MessegeSender ms = Make<MessegeSender>("MS");
            int e1 = 0; ms.ev1.AddListener(() => e1++);
            CycleChildsActiveState cyc = null;
            Driver.Build(() =>
            {
                cyc = Make<CycleChildsActiveState>("Cycle");
                for (int i = 0; i < 3; i++) new GameObject("C" + i).transform.SetParent(cyc.transform);
                cyc.interval = 1f;
                cyc.functionAtIndexes = new[] { new CycleChildsActiveState.FunctionAtIndex { childIndex = 0, functionToInvoke = new UIEventGOBased { ev = new UIEventDelegate.EventDelegate(ms, "invokeEv1"), delay = 0.5f } } };
            });
            vals = "";
            for (int i = 0; i < 4; i++) { vals += Enumerable.Range(0, 3).First(k => cyc.transform.GetChild(k).gameObject.activeSelf) + " "; Driver.Run(1f); }
            W("Cycle: shown " + vals + " ev1 " + e1);
            // MessegeSender
            ms.message = "invokeEv1"; ms.message1 = "nothing"; ms.sendMsg(); ms.sendMsg1();
            ms.ev2 = new UIEventGOBased { ev = new UIEventDelegate.EventDelegate(ms, "invokeEv1"), delay = 0.2f, reqActiveGO = el };
            el.SetActive(false); ms.invokeEv2(); Driver.Run(0.3f);
            W("MessegeSender: ev1 " + e1 + " errors " + string.Join("|", Driver.Log.Where(l => l.StartsWith("Error"))));
            // Toolkit
            Toolkit tk = Make<Toolkit>("Toolkit"); tk2dSprite sp3 = Make<tk2dSprite>("Sp3");
            tk.fadeOut(sp3, 0.5f, true); Driver.Run(0.6f);
            W("Toolkit: a " + sp3.color.a + " active " + sp3.gameObject.activeSelf);
            // IPDadjust
            IPDadjust ipd = Make<IPDadjust>("IPD"); ipd.ipds = new[] { 0.03f, 0.032f }; ipd.lCam = new GameObject("L").transform; ipd.rCam = new GameObject("R").transform; ipd.textm = Make<tk2dTextMesh>("IPDText");
            ipd.toggleIPD(); string p1 = ipd.rCam.localPosition.ToString(); ipd.toggleIPD();
            W("IPD: " + p1 + " then " + ipd.lCam.localPosition + " index " + ipd.currentIpdIndex);
            // setActiveOnStart / deactiveOnStart
            GameObject hidden = new GameObject("Hidden"); hidden.SetActive(false);
            setActiveOnStart sao = null; deactiveOnStart dao = null;
            Driver.RegisterScene("s", () =>
            {
                sao = Make<setActiveOnStart>("SAO"); sao.objects = new[] { hidden };
                dao = Make<deactiveOnStart>("DAO", new GameObject("Parent").transform);
            });
            Driver.LoadScene("s"); Driver.Step();
            W("setActiveOnStart: hidden active " + hidden.activeSelf + " (destroyed on load? " + (hidden == null) + "); deactiveOnStart active " + dao.gameObject.activeSelf + " log " + Logged("deactivate Parent/DAO"));
            deactiveOnStart late = null; Driver.Run(1f);
            late = Make<deactiveOnStart>("Late");
            W("deactiveOnStart late: active " + late.gameObject.activeSelf);
            // Cubemapper
            Cubemapper cm = Make<Cubemapper>("CM"); cm.sourceCamera = Make<Camera>("Cam2"); cm.cubemap = new Cubemap();
            cm.setCubemap(); W("Cubemapper: ok");
            // job 33 extras
            dfgdgf d = Make<dfgdgf>("D");
            d.evs = new UIEvents(); d.evs.events.Add(new UIEventGOBased { ev = new UIEventDelegate.EventDelegate(ms, "invokeEv1") });
            d.test(); d.testEditor();
            lever lv = Make<lever>("Lever"); lv.gameObject.AddComponent<AudioSource>();
            d.doorThing();
            W("ms name [" + ms.name + "] " + ms.gameObject.name + " destroyed " + (ms == null)); W("dfgdgf: names " + string.Join(",", d.evs.names) + " rolloff " + lv.GetComponent<AudioSource>().rolloffMode + " last " + Driver.Log.Last());
            Transform a = new GameObject("A").transform, b = new GameObject("B").transform; b.eulerAngles = new Vector3(0, 90, 0);
            lerpTest lt = null;
            Driver.Build(() => { lt = Make<lerpTest>("Lerp"); lt.objectToRotate = lt.transform; lt.initRotTransform = a; lt.finRotTransform = b; });
            Driver.Run(0.5f); string lmid = lt.transform.eulerAngles.ToString(); Driver.Run(1f);
            W("lerpTest: mid " + lmid + " end " + lt.transform.eulerAngles);
            gamepadTest gt = null;
            Driver.Build(() => { gt = Make<gamepadTest>("GT"); gt.ts = "Horizontal"; });
            Driver.SetAxis("Horizontal", 0.5f);
            Driver.TapKey(KeyCode.Space); Driver.TapKey(KeyCode.JoystickButton2);
            W("gamepadTest: hor " + gt.hor + " t " + gt.t + " logs " + Logged("space") + Logged("enter"));
            aaabbbccc abc = null;
            Driver.Build(() => { abc = Make<BoxCollider>("ABC").gameObject.AddComponent<aaabbbccc>(); abc.GetComponent<BoxCollider>().isTrigger = true; abc.transform.position = new Vector3(300, 2, 0); });
            ch.transform.position = new Vector3(299.5f, 1, 0.5f); Driver.Run(0.1f);
            W("aaabbbccc: dir " + abc.dir + " yAngle " + abc.yAngle + " height " + abc.height);
            W("ERRORS: " + string.Join("\n", Driver.Log.Where(l => l.StartsWith("Error"))));
        }
    }
}
