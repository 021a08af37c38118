/*
 * Checks the home scene's jobs: the splash screen and the singletons that persist across loads,
 * chapter locks and purchases, brightness and play mode, release notes, downloaded web slides, and
 * gamepad mapping. Tests build objects with Driver.Build or a registered scene, then advance
 * simulated time and assert on sprites, texts, logs and the loaded scene. Persistence is checked
 * with Driver.Reset(dataPath) followed by a rebuild, which shows what the earlier run saved. The
 * helpers and shared fields at each job's heading hold the setup that job's tests have in common.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>The home scene's jobs (1 to 6 of JOBS.md).</summary>
    public class HomeTests : GameTest
    {
        /// <summary>
        /// Creates a white sprite whose alpha defaults to 0, so it starts invisible.
        /// </summary>
        static tk2dSprite Sprite(string name, Transform parent, float alpha = 0f)
        {
            tk2dSprite s = Make<tk2dSprite>(name, parent);
            s.color = new Color(1f, 1f, 1f, alpha);
            return s;
        }

        /// <summary>An inactive loading screen: a clear sprite, then a hidden second child.</summary>
        static Transform LoadingScreen()
        {
            // Child 0 is a fully clear black fade sprite, and child 1 is a hidden text object.
            // Loading tests expect the fade to turn opaque black and the text to appear.
            Transform screen = new GameObject("Loading").transform;
            Sprite("Fade", screen).color = new Color(0f, 0f, 0f, 0f);
            new GameObject("Text").transform.SetParent(screen, false);
            screen.GetChild(1).gameObject.SetActive(false);
            screen.gameObject.SetActive(false);
            return screen;
        }

        static void Marker(string scene)
        {
            // Registers a scene holding only one empty object, so Driver.LoadedScene can report
            // its name once a chapter loads it.
            Driver.RegisterScene(scene, () => new GameObject("marker"));
        }

        static PersistedData Reloaded(string path)
        {
            // Resets the driver onto the same data path and starts a new DataManager. The returned
            // data is what the previous run left behind.
            Driver.Reset(path);
            Driver.Build(() => Make<DataManager>("Data"));
            return DataManager.persistentData;
        }

        // Job 1

        [Fact]
        public void Job01_SplashFadesEachLogoThenAReloadedHomeSkipsIt()
        {
            List<float> logo = new List<float>(), done = new List<float>();
            // The static events record the simulated time of each call. smfLogo fires only once,
            // so the list ends up with a single entry.
            SplashScreen.smfLogo += () => logo.Add(Time.time);
            SplashScreen.finished += () => done.Add(Time.time);
            SplashScreen splash = null;
            GameSingletonsHolder firstHolder = null;
            GameObject kept = null;
            Driver.RegisterScene("home", () =>
            {
                Root root = Services.Build();
                root.gameHome = Make<GameManagerHome>("GameManagerHome");
                root.releaseNotes = Make<ReleaseNotesManager>("ReleaseNotes");
                splash = Make<SplashScreen>("Splash");
                splash.bg = Sprite("Bg", splash.transform, 1f);
                splash.images = new SplashScreen.image[3];
                for (int i = 0; i < 3; i++)
                    splash.images[i] = new SplashScreen.image { sprite = Sprite("Logo" + i, splash.transform), fadeTime = 0.5f, persistTime = 1f };
                Transform prefabs = new GameObject("Prefabs").transform;
                prefabs.gameObject.SetActive(false);
                GameSingletonsHolder holder = Make<GameSingletonsHolder>("Singletons");
                holder.pefab = new GameObject("Singleton").transform;
                holder.pefab.SetParent(prefabs, false);
                // The scene builder runs again on every load, but only the first holder and the
                // Kept object are captured.
                if (firstHolder == null)
                {
                    firstHolder = holder;
                    kept = Make<DontDestroyOnLoad>("Kept").gameObject;
                }
            });
            Driver.LoadScene("home");
            SplashScreen.image[] imgs = splash.images;
            // At 1 s the first logo is expected fully shown while the second is still clear; by
            // 1.8 s the first has faded out.
            Driver.Run(1f);
            Assert.Equal(1f, imgs[0].sprite.color.a);
            Assert.Equal(0f, imgs[1].sprite.color.a);
            Driver.Run(0.8f);
            Assert.Equal(0f, imgs[0].sprite.color.a);
            Driver.Run(7.2f);
            // Each logo takes persist + fade + 0.5 s, so the third starts at 4.1 s; the bg fades 2 s.
            Assert.Equal(new[] { 4.1f }, logo.ConvertAll(t => (float)System.Math.Round(t, 1)));
            // The third logo starts at 4.1 s and takes 2 s, then the background fades for 2 s,
            // giving 8.1 s.
            Assert.Equal(8.1f, done[0], 1);
            Assert.True(splash == null);
            Assert.Equal(0f, imgs[2].sprite.color.a);
            Assert.True(GameManagerHome.splashScreenShown);

            // With the splash already shown, reloading home must finish it within two steps. The
            // new splash is destroyed and its first logo is never made visible.
            Driver.LoadScene("home");
            Driver.Step(2);
            Assert.Equal(2, done.Count);
            Assert.True(splash == null);
            Assert.Equal(0f, splash.images[0].sprite.color.a);
            // The reload must leave exactly one holder, the first one, with its single spawned
            // child, and the Kept object must survive.
            Assert.Single(Object.FindObjectsOfType<GameSingletonsHolder>());
            Assert.True(firstHolder != null && firstHolder.transform.childCount == 1 && kept != null);
        }

        [Fact]
        public void Job01_StopCoroutineByNameStopsTheGazeFill()
        {
            gazeInteract g = null;
            int focus = 0;
            Driver.Build(() => g = Make<gazeInteract>("Button"));
            g.loadingSprite = g.gameObject.AddComponent<tk2dSprite>();
            g.onFocus.AddListener(() => focus++);
            // Looking away after 1 s must stop the fill, so no focus fires in the next 2 s and the
            // loader returns to "tr". A fresh look then needs a full fill before focusing.
            g.rayHit();
            Driver.Run(1f);
            g.rayOut();
            Driver.Run(2f);
            Assert.Equal(0, focus);
            Assert.Equal("tr", g.loadingSprite.spriteName);
            g.rayHit();
            Driver.Run(2.1f);
            Assert.Equal(1, focus);
        }

        // Job 2

        ChapterMenu chapters;
        /// <summary>
        /// These fields are filled by the builders for jobs 2 and 6. buttons is reassigned by
        /// BuildMapper as well.
        /// </summary>
        GameManagerHome home;
        menuButtons buttons;

        void BuildChapterMenu(bool billing = false)
        {
            // Sets whether the in-app billing stub reports support before the menu starts. The
            // default false makes a purchase request log a notice instead.
            OnePF.OpenIAB.SetBillingSupported(billing);
            Marker("chapter1");
            Marker("chapter2");
            Driver.Build(() =>
            {
                Root root = Services.Build();
                home = root.gameHome = Make<GameManagerHome>("GameManagerHome");
                home.loadingScreen = LoadingScreen();
                buttons = Make<menuButtons>("Buttons");
                chapters = Make<ChapterMenu>("Chapters");
                chapters.loadingScreen = LoadingScreen();
                chapters.buyMenu = new GameObject("BuyMenu");
                chapters.buyMenuTextMesh = Make<tk2dTextMesh>("BuyText", chapters.buyMenu.transform);
                chapters.buyMenu.SetActive(false);
            });
            // One step lets the built components run their start logic before the test makes
            // requests.
            Driver.Step();
        }

        [Fact]
        public void Job02_LockedChapterOffersPurchaseThenLoadsOnceBought()
        {
            BuildChapterMenu();
            // Chapter 2 starts locked, so the request opens the buy menu instead of loading.
            chapters.RequestChapter(2);
            Assert.True(chapters.buyMenu.activeSelf);
            Assert.StartsWith("Either complete 'Horror House'", chapters.buyMenuTextMesh.text);
            chapters.PurchaseRequestedChapter();
            Assert.True(Logged("[Notice] Billing currently not available."));
            // The buy menu stays up for roughly 15 s after the failed purchase. It is still open
            // at 14.9 s and closed at 15.1 s.
            Driver.Run(14.9f);
            Assert.True(chapters.buyMenu.activeSelf);
            Driver.Run(0.2f);
            Assert.False(chapters.buyMenu.activeSelf);

            // A successful purchase of the first product unlocks chapter 2. The repeated request
            // then shows the loading screen, with opaque black fade and visible text, by 0.5 s,
            // and loads the scene by 2.1 s.
            Root.ins.inApp.purchaseSuccessfull(Root.ins.inApp.productsList[0]);
            chapters.RequestChapter(2);
            Driver.Run(0.5f);
            Transform screen = chapters.loadingScreen;
            Assert.True(screen.gameObject.activeSelf && screen.GetChild(1).gameObject.activeSelf);
            Assert.Equal(Color.black, screen.GetChild(0).GetComponent<tk2dSprite>().color);
            Driver.Run(1.6f);
            Assert.Equal("chapter2", Driver.LoadedScene);
            Assert.True(Reloaded(dataPath).Chapter2Unlocked);
        }

        [Fact]
        public void Job02_MenuButtonLoadsChapterOneThroughHomeAfterTwoSeconds()
        {
            BuildChapterMenu();
            buttons.load_chapter(1);
            // The home's loading screen shows its text between 0.1 s and 1.9 s. The chapter scene
            // is loaded only after 2 s.
            Driver.Run(0.1f);
            Assert.False(home.loadingScreen.GetChild(1).gameObject.activeSelf);
            Driver.Run(1.8f);
            Assert.True(home.loadingScreen.GetChild(1).gameObject.activeSelf);
            Assert.Equal(Color.black, home.loadingScreen.GetChild(0).GetComponent<tk2dSprite>().color);
            Assert.Equal("", Driver.LoadedScene);
            Driver.Run(0.2f);
            Assert.Equal("chapter1", Driver.LoadedScene);
        }

        [Theory]
        [InlineData(3, "Kill the Anubis")]
        [InlineData(7, "Failed to load!")]
        public void Job02_LockedOrUnknownChapterLoadsNothing(int chapter, string text)
        {
            BuildChapterMenu();
            chapters.RequestChapter(chapter);
            Driver.Run(3f);
            Assert.StartsWith(text, chapters.buyMenuTextMesh.text);
            // The locked chapter 3 opens the buy menu with its unlock hint. An unknown chapter
            // only writes a failure text and leaves the menu hidden.
            Assert.Equal(chapter == 3, chapters.buyMenu.activeSelf);
            Assert.Equal("", Driver.LoadedScene);
        }

        [Fact]
        public void Job02_PurchaseClosesBuyMenuAndRestoreUnlocksChapterThree()
        {
            // The store stub reports chapter 3 as already owned, and billing is switched on.
            OnePF.OpenIAB.AddOwned("chapter3");
            BuildChapterMenu(billing: true);
            chapters.RequestChapter(3);
            // The test expects a purchase success for the third product to close the buy menu
            // within 1.1 s without unlocking chapter 3. Only the later restore of "chapter3"
            // unlocks it and saves the result.
            Root.ins.inApp.purchaseSuccessfull(Root.ins.inApp.productsList[2]);
            Driver.Run(1.1f);
            Assert.False(chapters.buyMenu.activeSelf);
            Assert.False(DataManager.persistentData.Chapter3Unlocked);
            Root.ins.inApp.restorePurchases(new[] { "chapter3" });
            Assert.True(Reloaded(dataPath).Chapter3Unlocked);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Job02_ProgressUnlocksChapterThreeAtStart(bool chest)
        {
            Driver.Build(() =>
            {
                Make<DataManager>("Data");
                Make<ChapterMenu>("Chapters");
            });
            // The progress flag is set after the build and before the step. The chapter menu's
            // start logic sees either the collected chest or a recorded "ev_final" event.
            if (chest)
                DataManager.persistentData.c2ChestCollected = true;
            else
                DataManager.persistentData.eventsInfo.Add(new GameEvent.Info { key = "ev_final" });
            Driver.Step();
            Assert.True(Reloaded(dataPath).Chapter3Unlocked);
        }

        // Job 3

        [Fact]
        public void Job03_BrightnessStepsAndPlayModeAreSaved()
        {
            Menu menu = null;
            ButtonsHelper minus = null;
            // The same build is run again after the reset, so the second half reads only the saved
            // preferences.
            System.Action build = () => Driver.Build(() =>
            {
                Services.Build();
                menu = Make<Menu>("Menu");
                menu.brightnessSprite = Make<tk2dSprite>("Overlay");
                menu.brightnessStatus = Make<tk2dTextMesh>("Brightness");
                minus = Make<tk2dSprite>("Minus").gameObject.AddComponent<ButtonsHelper>();
                minus.pressEffect = true;
            });
            build();
            // At start the brightness shows 100 and play mode is 1.
            Driver.Step();
            Assert.Equal("100", menu.brightnessStatus.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Pref_VRmode"));
            // With pressEffect on, each reduction squashes the button sprite to 0.9 scale. The
            // sprite returns to full size after 0.2 s.
            minus.reduceBrightness();
            Assert.Equal(0.9f * Vector3.one, minus.GetComponent<tk2dSprite>().scale);
            Driver.Run(0.2f);
            Assert.Equal(Vector3.one, minus.GetComponent<tk2dSprite>().scale);
            minus.reduceBrightness();
            minus.reduceBrightness();
            // Three 10-point steps take 100 to 70. The overlay's alpha is expected to be 1 −
            // 70/100 = 0.3.
            Assert.Equal("70", menu.brightnessStatus.text);
            Assert.Equal(0.3f, menu.brightnessSprite.color.a, 3);
            minus.playNormal();

            Driver.Reset(dataPath);
            build();
            Driver.Step();
            Assert.Equal("70", menu.brightnessStatus.text);
            Assert.Equal(0, PlayerPrefs.GetInt("Pref_VRmode"));
            minus.playVR();
            Assert.Equal(1, PlayerPrefs.GetInt("Pref_VRmode"));
        }

        [Fact]
        public void Job03_BrightnessStaysWithinTenToHundred()
        {
            Menu menu = null;
            Driver.Build(() =>
            {
                menu = Make<Menu>("Menu");
                menu.brightnessSprite = Make<tk2dSprite>("Overlay");
                menu.brightnessStatus = Make<tk2dTextMesh>("Brightness");
            });
            Driver.Step();
            // Twelve reductions stop at 10 after nine steps, and the overlay alpha is 0.9. Twelve
            // increases stop at 100, where the overlay alpha is 0.
            for (int i = 0; i < 12; i++)
                menu.reduceBrightness();
            Assert.Equal(10, PlayerPrefs.GetInt("Pref_ScreenBrightness"));
            Assert.Equal(0.9f, menu.brightnessSprite.color.a, 3);
            for (int i = 0; i < 12; i++)
                menu.increaseBrightness();
            Assert.Equal("100", menu.brightnessStatus.text);
            Assert.Equal(0f, menu.brightnessSprite.color.a);
            Marker("Main");
            // The loading coroutine is started by name and must load "Main" within three steps.
            menu.StartCoroutine("loading_c");
            Driver.Step(3);
            Assert.Equal("Main", Driver.LoadedScene);
        }

        // Job 4

        [Fact]
        public void Job04_ReleaseNotesShowOncePerVersion()
        {
            ReleaseNotesManager notes = null;
            int over = 0, calls = 0;
            System.Action build = () =>
            {
                Driver.Build(() =>
                {
                    Root root = Services.Build();
                    root.gameHome = Make<GameManagerHome>("GameManagerHome");
                    Make<SplashScreen>("Splash").bg = Make<tk2dSprite>("Bg");
                    root.releaseNotes = notes = Make<ReleaseNotesManager>("ReleaseNotes");
                    // The first note shows its text for 2 s plus 1 s of extra time. The second
                    // note has no text; it shows for 1 s and runs its function.
                    notes.notes = new[]
                    {
                        new ReleaseNotesManager.Note { description = "Gamepads can be mapped", notificationTime = 2f, additionalTime = 1f },
                        new ReleaseNotesManager.Note { notificationTime = 1f, function = new UnityEngine.Events.UnityEvent() },
                    };
                    notes.notes[1].function.AddListener(() => calls++);
                });
                // The handler is added on each build, and the assertions count its calls.
                ReleaseNotesManager.rNotesOver += () => over++;
                // With no logo, the splash ends when its background has faded: 0.1 s + 2 s.
                Driver.Run(2.1f);
                Assert.False(Logged("[Notice]"));
                // One step after the splash ends, the release notes start, and the first note's
                // text is logged.
                Driver.Step();
            };
            build();
            Assert.True(Logged("[Notice] Gamepads can be mapped"));
            // The function runs between 2.9 s and 3.1 s, when the first note's 3 s is over.
            // rNotesOver fires between 3.9 s and 4.1 s, once the second note's 1 s has passed.
            Driver.Run(2.9f);
            Assert.Equal(0, calls);
            Driver.Run(0.2f);
            Assert.Equal(1, calls);
            Driver.Run(0.8f);
            Assert.Equal(0, over);
            Driver.Run(0.2f);
            Assert.Equal(1, over);

            Driver.Reset(dataPath);
            // After the reset the notes count as already seen. Only the over event fires again,
            // with no notice and no second call to the function.
            build();
            Assert.Equal(2, over);
            Driver.Run(5f);
            Assert.Equal(1, calls);
            Assert.False(Logged("[Notice]"));
        }

        // Job 5

        WebSlide Slides(string url)
        {
            WebSlide web = null;
            Driver.Build(() =>
            {
                Transform prefabs = new GameObject("Prefabs").transform;
                prefabs.gameObject.SetActive(false);
                GoToURL slide = Make<GoToURL>("Slide", prefabs);
                // The slide prefab sits under an inactive parent with its collider disabled. A
                // shown slide is expected to be active with the collider enabled.
                slide.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                slide.gameObject.AddComponent<BoxCollider>().enabled = false;
                web = Make<WebSlide>("WebSlides");
                web.collectionJsonUrl = url;
                web.prefab = slide.transform;
                web.imgsParent = new GameObject("Slides").transform;
            });
            // Three steps give the slide component time to fetch the list and the images.
            Driver.Step(3);
            return web;
        }

        [Fact]
        public void Job05_SlidesAreDownloadedSavedAndShownThenReadBackOffline()
        {
            string src = Directory.CreateDirectory(Path.Combine(dataPath, "web")).FullName;
            // The test writes only a few bytes of image content. They are compared byte for byte
            // after the save and after loading into the texture.
            byte[] png = { 137, 80, 78, 71 };
            File.WriteAllBytes(Path.Combine(src, "a.png"), png);
            string json = "{\"version\":1,\"images\":["
                + "{\"title\":\"Next/Game\",\"description\":\"\",\"imageUrl\":\"" + new System.Uri(Path.Combine(src, "a.png")) + "\",\"redirectUrl\":\"http://example.test/next\"},"
                + "{\"title\":\"Gone\",\"description\":\"\",\"imageUrl\":\"" + new System.Uri(Path.Combine(src, "gone.png")) + "\",\"redirectUrl\":\"\"}]}";
            File.WriteAllText(Path.Combine(src, "images.txt"), json);
            string url = new System.Uri(Path.Combine(src, "images.txt")).AbsoluteUri;

            // In the first run the source folder is available. It is then deleted, so the second
            // run must fall back to the saved list and the saved image.
            for (int run = 0; run < 2; run++)
            {
                WebSlide web = Slides(url);
                Assert.Equal(json, File.ReadAllText(Path.Combine(dataPath, "images.txt")));
                // The slide's title has its slash replaced by an underscore to form the saved file
                // name.
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(dataPath, "Next_Game.png")));
                // The second entry's image cannot be fetched, so only one slide is built.
                Assert.Equal(1, web.imgsParent.childCount);
                Transform shown = web.imgsParent.GetChild(0);
                Assert.True(shown.gameObject.activeInHierarchy && shown.GetComponent<Collider>().enabled);
                Assert.Equal(png, ((Texture2D)shown.GetComponent<Renderer>().material.mainTexture).Bytes);
                shown.GetComponent<GoToURL>().Go();
                Assert.True(Logged("OpenURL: http://example.test/next"));
                Assert.True(Logged(run == 0 ? "Failed to download image Gone" : "Failed to Download json, loading local file"));
                if (run == 0)
                    Directory.Delete(src, true);
                Driver.Reset(dataPath);
            }
        }

        [Fact]
        public void Job05_NoSourceAndNoSavedListShowsNothing()
        {
            // With no reachable list and no saved copy, the failure is logged as a notice rather
            // than an error, and no slides appear.
            WebSlide web = Slides(new System.Uri(Path.Combine(dataPath, "missing.txt")).AbsoluteUri);
            Assert.True(Logged("Failed to retreive json"));
            Assert.False(Logged("Error"));
            Assert.Equal(0, web.imgsParent.childCount);
        }

        [Fact]
        public void Job05_CollectionRoundTripsThroughJson()
        {
            WebSlide web = new GameObject("WebSlides").AddComponent<WebSlide>();
            web.collection = new WebSlide.SlideImageCollection { version = 3, images = new[] { new WebSlide.SlideImage { title = "T", description = "D", imageUrl = "I", redirectUrl = "R" } } };
            // The collection is written to JSON, cleared, then read back. The version and all four
            // slide fields must survive the round trip.
            web.CollectionToJson();
            web.collection = null;
            web.JsonToCollection();
            WebSlide.SlideImage img = web.collection.images[0];
            Assert.Equal("3 T D I R", web.collection.version + " " + img.title + " " + img.description + " " + img.imageUrl + " " + img.redirectUrl);
        }

        [Fact]
        public void Job05_MenuLinksOpenTheStorePages()
        {
            menuButtons buttons = new GameObject("Buttons").AddComponent<menuButtons>();
            buttons.redirectToMoreGames();
            buttons.redirectToRateUs();
            // Each menu link is expected to log an OpenURL with its store page prefix.
            Assert.True(Logged("OpenURL: https://play.google.com/store/apps/developer?id="));
            Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id="));
        }

        // Job 6

        static readonly Color Red = new Color(1f, 0f, 0f, 1f), Green = new Color(0f, 1f, 0f, 1f);
        gamepadMapper mapper;
        controllerGamepadBridge bridge;

        void BuildMapper()
        {
            Driver.Build(() =>
            {
                Make<DataManager>("Data");
                buttons = Make<menuButtons>("Buttons");
                bridge = Make<controllerGamepadBridge>("Gamepad");
                mapper = Make<gamepadMapper>("Mapper");
                mapper.gamepadBridge = bridge;
                mapper.elements = new GameObject("Elements");
                // Four highlight slots lie along x at 0, 1, 2 and 3. The highlighter's position
                // therefore shows which slot is active.
                mapper.buttonsHighligterTransform = new Transform[4];
                for (int i = 0; i < 4; i++)
                {
                    mapper.buttonsHighligterTransform[i] = new GameObject("Slot" + i).transform;
                    mapper.buttonsHighligterTransform[i].position = new Vector3(i, 0f, 0f);
                }
                mapper.msgMesh = Make<tk2dTextMesh>("Message");
                mapper.btnMesh = Make<tk2dTextMesh>("ButtonText");
                mapper.highlighter = Make<tk2dSprite>("Highlighter");
                mapper.redColor = Red;
                mapper.greenColor = Green;
            });
            // The step lets the mapper and the bridge run their start logic, which loads any saved
            // mapping.
            Driver.Step();
        }

        [Fact]
        public void Job06_HighlightedSlotTakesTheReleasedButtonAndIsSaved()
        {
            BuildMapper();
            Assert.False(mapper.elements.activeSelf);
            mapper.open();
            Assert.Equal("Configuring gamepad...", mapper.btnMesh.text);
            // Shortly after 2 s of being open, the mapper highlights slot 1, at x = 1, in red
            // while it waits for a button.
            Driver.Run(2.1f);
            Assert.Equal(Vector3.right, mapper.highlighter.transform.position);
            Assert.Equal(Red, mapper.highlighter.color);
            // Pressing and releasing JoystickButton5 maps it to slot 1. The highlight turns green
            // on the next step.
            Driver.TapKey(KeyCode.JoystickButton5);
            Assert.Equal(KeyCode.JoystickButton5, bridge.buttonsKeyCodes[1]);
            Assert.Equal("Successfully mapped!", mapper.msgMesh.text);
            Driver.Step();
            Assert.Equal(Green, mapper.highlighter.color);
            buttons.changeBridge(2);

            Driver.Reset(dataPath);
            BuildMapper();
            // After the reset the new mapping for slot 1 persists. Slot 0 keeps its default
            // JoystickButton0, and the bridge choice of 2 is saved.
            Assert.Equal(KeyCode.JoystickButton5, bridge.buttonsKeyCodes[1]);
            Assert.Equal(KeyCode.JoystickButton0, bridge.buttonsKeyCodes[0]);
            Assert.Equal(2, DataManager.persistentData.controllerBridge);
        }

        [Fact]
        public void Job06_ClosedMapperIgnoresButtons()
        {
            BuildMapper();
            mapper.open();
            Driver.Run(2.1f);
            mapper.close();
            // A button tapped after close must leave slot 1 at its default JoystickButton1. The
            // elements stay hidden and the button text is reset.
            Driver.TapKey(KeyCode.JoystickButton5);
            Driver.Run(2.1f);
            Assert.Equal(KeyCode.JoystickButton1, bridge.buttonsKeyCodes[1]);
            Assert.False(mapper.elements.activeSelf);
            Assert.Equal("Configure gamepad", mapper.btnMesh.text);
        }
    }
}
