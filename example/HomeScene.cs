using UnityEngine;
using UnityEngine.Events;
using static Example.Placeholder;

namespace Example
{
    /// <summary>
    /// The home scene: Root's services, the splash, the chapter menu with its buy menu and loading
    /// screen, the brightness menu, and the head whose gaze picks the buttons around it.
    /// </summary>
    public static class HomeScene
    {
        public static void Build()
        {
            Root root = Services.Build();
            Transform head = new GameObject("Head").transform;
            head.position = new Vector3(0f, 1.6f, 0f);
            head.gameObject.AddComponent<gazeCaster>().mask = 1 << Player.GazeLayer;
            Player.Controls(root, head);

            SplashScreen splash = Make<SplashScreen>("Splash");
            splash.bg = Sprite("Splash screen", splash.transform, 1f);
            Program.Show(splash.bg);
            splash.images = new SplashScreen.image[3];
            string[] logos = { "Engine logo", "Headset logo", "Studio logo" };
            for (int i = 0; i < 3; i++)
            {
                splash.images[i] = new SplashScreen.image { sprite = Sprite(logos[i], splash.transform, 0f), fadeTime = 0.5f, persistTime = 1f };
                Program.Show(splash.images[i].sprite);
            }

            Transform loading = new GameObject("LoadingScreen").transform;
            Program.Show(Sprite("Loading screen", loading, 0f));
            Sprite("Loading", loading, 1f).gameObject.SetActive(false);
            loading.gameObject.SetActive(false);
            root.gameHome = Make<GameManagerHome>("GameManagerHome");
            root.gameHome.loadingScreen = loading;
            root.releaseNotes = Make<ReleaseNotesManager>("ReleaseNotes");
            root.releaseNotes.notes = new[]
            {
                new ReleaseNotesManager.Note { description = "New: set the brightness from the home menu." },
                new ReleaseNotesManager.Note { description = "New: map your gamepad's buttons." },
            };

            ChapterMenu chapters = Make<ChapterMenu>("ChapterMenu");
            chapters.loadingScreen = loading;
            chapters.buyMenu = new GameObject("BuyMenu");
            chapters.buyMenu.transform.SetParent(chapters.transform, false);
            chapters.buyMenuTextMesh = Make<tk2dTextMesh>("Buy menu", chapters.buyMenu.transform);
            Button("Buy", 0f, head, chapters.buyMenu.transform, chapters.PurchaseRequestedChapter);
            chapters.buyMenu.SetActive(false);
            for (int n = 1; n <= 3; n++)
            {
                int chapter = n;
                // As the inspector's call with its argument, skipped once its target is gone: the
                // button gazed when the scene changed stays on button A (gazeInteract never leaves it).
                Button("Chapter " + n, 5f + 20f * n, head, chapters.transform, () => { if (chapters != null) chapters.RequestChapter(chapter); });
            }

            Menu menu = Make<Menu>("Menu");
            menu.brightnessSprite = Make<tk2dSprite>("Brightness overlay", menu.transform);
            menu.brightnessStatus = Make<tk2dTextMesh>("Brightness", menu.transform);
            Button("Brightness down", -45f, head, menu.transform, menu.reduceBrightness);
            Button("Brightness up", -25f, head, menu.transform, menu.increaseBrightness);
        }

        static tk2dSprite Sprite(string name, Transform parent, float alpha)
        {
            tk2dSprite sprite = Make<tk2dSprite>(name, parent);
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            return sprite;
        }

        /// <summary>A gaze button 4 m from the head at that yaw: it grows while looked at, and button A clicks it.</summary>
        static void Button(string name, float yaw, Transform head, Transform parent, UnityAction click)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.position = head.position + Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * 4f;
            go.layer = Player.GazeLayer;
            go.AddComponent<BoxCollider>();
            go.AddComponent<tk2dSprite>();
            menuButton highlight = go.AddComponent<menuButton>();
            gazeInteract gaze = go.AddComponent<gazeInteract>();
            gaze.onGazeEnter.AddListener(highlight.hlButtoon);
            gaze.onGazeExit.AddListener(highlight.resetHlButton);
            gaze.onClick.AddListener(click);
        }
    }
}
