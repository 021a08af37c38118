/*
 * Creates the Root object with one child per service under it and builds the sub-objects and
 * components each service's fields point at. It stores those references on Root or on the service.
 * Everything is wired by direct field assignment, so order matters only where a line reads an
 * earlier field, such as the notifier's sprites before the text meshes parented to them. Parts
 * that must start hidden are switched off only after their children exist.
 */
using System.IO;
using UnityEngine;
using static Example.Placeholder;

namespace Example
{
    /// <summary>
    /// Root and the services it hands out, as every scene of the game holds them: notices, popups,
    /// fades, sounds, the store, saving and the dictionary. Called inside a scene build.
    /// </summary>
    public static class Services
    {
        public static Root Build()
        {
            Root root = Make<Root>("Root");
            Transform t = root.transform;

            root.CB = Make<Cardboard>("Cardboard", t);
            root.CB_SC = root.CB.gameObject.AddComponent<StereoController>();
            new GameObject("CardboardHead").transform.SetParent(root.CB.transform, false);
            root.TH = root.CB.gameObject.AddComponent<touchLook>();
            root.blackHole = new GameObject("BlackHole").transform;
            root.blackHole.SetParent(t, false);
            root.blackHole.localPosition = new Vector3(0f, -100f, 0f);

            root.animations = Make<AnimationsLibrary>("Animations", t);
            // Evaluated as Hermite curves, easeIn starts flat and ends at slope 2, and easeOut
            // does the reverse: at time 0.5 easeIn gives 0.25, easeOut 0.75 and linear 0.5.
            root.animations.linear = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            root.animations.easeIn = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
            root.animations.easeOut = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
            root.toolkit = Make<Toolkit>("Toolkit", t);

            root.sfxLib = Make<AudioLibrary>("AudioLibrary", t);
            Clips(root.sfxLib);
            root.audioController = Make<AudioController>("AudioController", t);
            Clips(root.audioController.lib);
            // Each AddComponent call makes a new AudioSource, so these fields, like the music
            // controller's three, hold separate sources on the same object.
            root.audioController.sfxPlayer = root.audioController.gameObject.AddComponent<AudioSource>();
            root.audioController.bgMusicPlayer = root.audioController.gameObject.AddComponent<AudioSource>();

            MusicController music = Make<MusicController>("Music", t);
            music.alertSounds = music.gameObject.AddComponent<AudioSource>();
            music.backgroundMusic = music.gameObject.AddComponent<AudioSource>();
            music.ambientSounds = music.gameObject.AddComponent<AudioSource>();
            music.randomBG = Make<Audio_Randomiser>("RandomBG", music.transform);
            music.randomBG.player = music.randomBG.gameObject.AddComponent<AudioSource>();
            music.randomBG.sounds = new[] { Clip("bg1", 5f), Clip("bg2", 5f) };
            root.musicPlayer = music;

            root.notifier = Make<Notifier>("Notifier", t);
            root.notifier.sprite = Make<tk2dSprite>("Note", root.notifier.transform);
            root.notifier.textMesh = Make<tk2dTextMesh>("Notice", root.notifier.sprite.transform);
            root.notifier.animator = root.notifier.sprite.gameObject.AddComponent<tk2dSpriteAnimator>();
            root.notifier.spriteSticky = Make<tk2dSprite>("StickyNote", root.notifier.transform);
            root.notifier.textMeshSticky = Make<tk2dTextMesh>("Sticky", root.notifier.spriteSticky.transform);
            root.notifier.animatorSticky = root.notifier.spriteSticky.gameObject.AddComponent<tk2dSpriteAnimator>();
            root.notifier.stickyDismisser = new GameObject("StickyDismisser");
            root.notifier.stickyDismisser.transform.SetParent(root.notifier.transform, false);
            // Switched off after their children are attached, so the text meshes under the notes
            // are inactive in the hierarchy while keeping their own active flags.
            root.notifier.sprite.gameObject.SetActive(false);
            root.notifier.spriteSticky.gameObject.SetActive(false);
            root.notifier.stickyDismisser.SetActive(false);

            Popup popup = Make<Popup>("Popup", t);
            popup.elements = new GameObject("Elements").transform;
            popup.elements.SetParent(popup.transform, false);
            popup.textElements = new GameObject("TextElements");
            popup.textElements.transform.SetParent(popup.elements, false);
            popup.msgTextMesh = Make<tk2dTextMesh>("Popup", popup.textElements.transform);
            // Hiding the elements root also hides the text group beneath it; the Popup text mesh's
            // object keeps its own flag on but is inactive in the hierarchy.
            popup.textElements.SetActive(false);
            popup.elements.gameObject.SetActive(false);

            root.inApp = Make<InAppBridge>("InApp", t);
            // Each SKU is the key in lower case (Chapter2 gives chapter2), and only c1Hint is
            // consumable.
            foreach (string key in new[] { "Chapter2", "Chapter3", "c1Hint", "torch1", "torch2", "torch3" })
                root.inApp.productsList.Add(new InAppBridge.product { key = key, playStoreSku = key.ToLower(), consumable = key == "c1Hint" });

            Make<DataManager>("Data", t);
            Localizer localizer = Make<Localizer>("Localizer", t);
            localizer.EnglishDictionaryTxtAsset = Dictionary();
            return root;
        }

        /// <summary>The English dictionary shipped with the game.</summary>
        public static TextAsset Dictionary()
        {
            // Reads the resource named English.json from the assembly that defines Localizer, then
            // disposes the reader and the stream. If the resource is missing, the stream is null
            // and the StreamReader constructor throws ArgumentNullException.
            using (Stream s = typeof(Localizer).Assembly.GetManifestResourceStream("English.json"))
            using (StreamReader reader = new StreamReader(s))
                return new TextAsset(reader.ReadToEnd());
        }
    }
}
