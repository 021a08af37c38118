using UnityEngine;

namespace Example
{
    /// <summary>
    /// Chapter 2, the pyramid, as its start needs it: Root's services, GameManagerC2 with its
    /// culling's first block, the Character and ButtonsC2.
    /// </summary>
    public static class Chapter2Scene
    {
        public static void Build()
        {
            Root root = Services.Build();
            Player.Body(root, new Vector3(0f, 1f, 0f));

            GameManagerC2 game = Placeholder.Make<GameManagerC2>("GameManagerC2");
            game.root = root;
            game.ocMain = game.gameObject.AddComponent<OCMain>();
            game.ocMain.curBlock = Placeholder.Make<OCBlock>("Entrance", game.transform);
            game.ocMain.curBlock.ocMain = game.ocMain;
            root.gameC2 = game;
            Placeholder.Make<ButtonsC2>("ButtonsC2");
        }
    }
}
