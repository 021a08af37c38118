/*
 * Assembles the objects the start of chapter 3 reads and links them by direct field assignment.
 * Services.Build runs first because Player.Body takes the Root it returns. The character's
 * blackout sprite is then coloured and handed to Program.Show, so the console reports whether it
 * shows. The two state-machine entries and the manager's first act are GameActs that Act builds
 * from lambdas, and the finished manager is stored on root.
 */
using UnityEngine;
using UnityEngine.Events;
using static Example.Placeholder;

namespace Example
{
    /// <summary>
    /// Chapter 3, the villa, as its start needs it: Root's services, GameManagerC3 with its first
    /// act (fade in from black), the Character with its standing and walking states,
    /// and ButtonsC3.
    /// </summary>
    public static class Chapter3Scene
    {
        public static void Build()
        {
            Root root = Services.Build();
            Character ch = Player.Body(root, new Vector3(0f, 1f, 0f));
            // Alpha 1 passes Program's test of alpha 0.5 or more, so while the sprite is active
            // the first Watch prints it as shown.
            ch.blackoutSprite.color = Color.black;
            Program.Show(ch.blackoutSprite);
            ch.c3.helper = Make<CharacterHelperC3>("HelperC3", ch.transform);
            ch.c3.helper.character = ch;
            // Both lambdas ignore their Attributes argument and act on the character captured as
            // ch.
            ch.stateMachine.states.Add(new CharacterStateMachine.State { key = "Standing", actToDo = Act("Stand", a => ch.stopWalking()) });
            ch.stateMachine.states.Add(new CharacterStateMachine.State { key = "Walking", actToDo = Act("Walk", a => ch.walk()) });

            GameManagerC3 game = Make<GameManagerC3>("GameManagerC3");
            game.timeOfDay = "Day";
            game.firstAct = Act("FirstAct", a => ch.RecBlackout(1f));
            root.gameC3 = game;
            Make<ButtonsC3>("ButtonsC3");
        }

        /// <summary>A one-step act that runs the calls as its step's events.</summary>
        static GameAct Act(string name, params UnityAction<Attributes>[] calls)
        {
            GameAct act = Make<GameAct>(name);
            // One event per call, in the order given; with no calls the step still exists, holding
            // an empty event array.
            UnityEventsWithAttrs.UnityEventWithAttrs[] events = new UnityEventsWithAttrs.UnityEventWithAttrs[calls.Length];
            for (int i = 0; i < calls.Length; i++)
            {
                events[i] = new UnityEventsWithAttrs.UnityEventWithAttrs { ev = new AttrsUnityEvent(), attrs = new Attributes() };
                events[i].ev.AddListener(calls[i]);
            }
            act.steps.Add(new GameAct.Step
            {
                toDo = new AnimsSoundUnityEvents
                {
                    animsToPlay = new AnimCompsWithAnimClips { animCompsWithAnimClips = new AnimCompsWithAnimClips.AnimCompWithAnimClips[0] },
                    soundToPlay = new Sounds(),
                    functionsToRun = new UnityEventsWithAttrs { unityEventsWithAttrs = events }
                }
            });
            return act;
        }
    }
}
