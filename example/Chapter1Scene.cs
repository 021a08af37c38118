using UnityEngine;
using static Example.Placeholder;

namespace Example
{
    /// <summary>
    /// Chapter 1, the house, as its start needs it: Root's services, the window's thunder, the
    /// GameManager with its black screen, the Character and Buttons.
    /// </summary>
    public static class Chapter1Scene
    {
        public static void Build()
        {
            Root root = Services.Build();
            Character ch = Player.Body(root, new Vector3(0f, 1f, 0f));

            Event_Window thunder = Make<Event_Window>("Window");
            thunder.window = thunder.gameObject;
            thunder._light = thunder.gameObject.AddComponent<Light>();
            thunder.thunderSound = thunder.gameObject.AddComponent<AudioSource>();
            thunder.thunderSound.clip = Clip("thunder", 3f);
            thunder.parts = new GameObject("Lightning").transform;
            thunder.parts.SetParent(thunder.transform, false);
            thunder.parts.gameObject.SetActive(false);
            root.thunder = thunder;

            root.game = Make<GameManager>("GameManager");
            root.game.blackSprite = Make<tk2dSprite>("Black screen", ch.transform);
            root.game.blackSprite.color = Color.black;
            Program.Show(root.game.blackSprite);
            root.buttons = Make<Buttons>("Buttons");
        }
    }
}
