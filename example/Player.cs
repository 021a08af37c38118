using UnityEngine;
using static Example.Placeholder;

namespace Example
{
    /// <summary>
    /// What every scene holds of the player: the controller with its keyboard bridge turning the
    /// head, and in the chapters the Character standing on a floor.
    /// </summary>
    public static class Player
    {
        /// <summary>The layer the gaze buttons are on and the gaze caster looks for.</summary>
        public const int GazeLayer = 5;

        public static controller Controls(Root root, Transform head)
        {
            controller c = Make<controller>("Controller");
            c.target = head;
            c.moveSensitivity = 2f;
            controllerKeyboardBridge keyboard = Make<controllerKeyboardBridge>("KeyboardBridge", c.transform);
            keyboard.Controller = c;
            c.bridges = new[] { keyboard.gameObject };
            root.gameController = c;
            return c;
        }

        /// <summary>The Character at position, walking where its head looks.</summary>
        public static Character Body(Root root, Vector3 position)
        {
            BoxCollider floor = Make<BoxCollider>("Floor");
            floor.size = new Vector3(200f, 1f, 200f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);

            Character ch = Make<Character>("Character");
            ch.transform.position = position;
            Transform head = new GameObject("Head").transform;
            head.SetParent(ch.transform, false);
            head.localPosition = new Vector3(0f, 0.7f, 0f);
            ch.chController = ch.gameObject.AddComponent<CharacterController>();
            ch.ccBridge = ch.gameObject.AddComponent<CharacterControllerBridge>();
            ch.ccBridge.chController = ch.chController;
            ch.ccBridge.rotationParent = head;
            ch.ccBridge.speed = 2f;
            ch.stateMachine = ch.GetComponent<CharacterStateMachine>();
            ch.footstepAudioSource = ch.gameObject.AddComponent<AudioSource>();
            ch.footstepAudioSource.clip = Clip("footsteps", 0.5f);
            ch.healthSprite = Make<tk2dSprite>("Damage", head);
            ch.healthSprite.color = new Color(1f, 1f, 1f, 0f);
            ch.blackoutSprite = Make<tk2dSprite>("Blackout", head);
            ch.blackoutSprite.color = new Color(0f, 0f, 0f, 0f);
            root.character = ch;
            Controls(root, head);
            return ch;
        }
    }
}
