/*
 * Controller input is driven through Driver keys, axes, touches and mouse clicks, and the tests
 * check head rotation, walking, notifier text and quit requests. Scene builds a controller with a
 * keyboard bridge, Buttons or ButtonsC2, and a character with cardboardInputController legs. It
 * then counts button A presses through the static btn_a event.
 */
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 10: the bridges feed controller's head stick and button A; Buttons and ButtonsC2 answer.</summary>
    public class ControlsTests : GameTest
    {
        /// <summary>
        /// Counts btn_a invocations; the subscription is made only after the scene is built.
        /// </summary>
        int presses;

        controller Scene(bool c2 = false)
        {
            controller c = null;
            Driver.Build(() =>
            {
                Root root = Example.Services.Build();
                c = root.gameController = Make<controller>("Controller");
                c.target = new GameObject("Head").transform;
                Make<controllerKeyboardBridge>("Keys").Controller = c;
                if (c2)
                    Make<ButtonsC2>("Buttons");
                else
                    root.buttons = Make<Buttons>("Buttons");
                root.character = Make<Character>("Player");
                cardboardInputController legs = root.character.gameObject.AddComponent<cardboardInputController>();
                legs.chController = root.character.gameObject.AddComponent<CharacterController>();
                legs.rotationParent = root.character.transform;
                legs.hold = true;
            });
            controller.btn_a += () => presses++;
            Driver.Step();
            return c;
        }

        [Fact]
        public void Job10_KeysTurnTheHeadSpaceWalksAndBackTwiceQuits()
        {
            Transform head = Scene().target;
            Driver.PressKey(KeyCode.D);
            Driver.Run(0.5f);
            // Holding D for 0.5 s turns yaw by 2–3°. Holding W pitches up, which reads as 357–358°
            // after Euler wrap.
            Assert.InRange(head.localEulerAngles.y, 2f, 3f);
            Driver.ReleaseKey(KeyCode.D);
            Driver.PressKey(KeyCode.W);
            Driver.Run(0.5f);
            Assert.InRange(head.localEulerAngles.x, 357f, 358f);
            Driver.ReleaseKey(KeyCode.W);
            Driver.TapKey(KeyCode.Space);
            Assert.True(Root.ins.character.isWalking);
            Driver.TapKey(KeyCode.Space);
            Assert.False(Root.ins.character.isWalking);
            // The first Escape only posts the quit warning; only a second Escape requests quit.
            Driver.TapKey(KeyCode.Escape);
            Assert.Equal("Press the button again to quit the game.", Root.ins.notifier.textMesh.text);
            Assert.False(Driver.QuitRequested);
            Driver.TapKey(KeyCode.Escape);
            Assert.True(Driver.QuitRequested);
        }

        [Fact]
        public void BackAgainAfterTwoSecondsOnlyWarnsAgain()
        {
            Scene();
            Driver.TapKey(KeyCode.Escape);
            // After 2.5 s the earlier warning no longer counts, so this Escape warns again and
            // leaves a single queued notice.
            Driver.Run(2.5f);
            Driver.TapKey(KeyCode.Escape);
            Assert.False(Driver.QuitRequested);
            Assert.Single(Root.ins.notifier.queuedNotifs);
        }

        [Theory]
        [InlineData(0.05f, 0f, 0f, 0f)]
        [InlineData(0f, 1f, 85f, 75f)]
        [InlineData(0f, -1f, 280f, 305f)]
        public void HeadTurnsOutsideTheDeadZoneAndPitchSnapsBackPastItsLimits(float x, float y, float pitch, float after)
        {
            controller c = Scene();
            // Stick x 0.05 leaves the head still. With stick y +1 a pitch of 85° is expected at
            // 75°, and with y −1 a pitch of 280° is expected at 305°. Yaw stays at 0 in every row.
            c.target.localEulerAngles = new Vector3(pitch, 0, 0);
            c.js_head.x = x;
            c.js_head.y = y;
            Driver.Step(2);
            Assert.Equal(after, c.target.localEulerAngles.x, 3);
            Assert.Equal(0f, c.target.localEulerAngles.y, 3);
        }

        [Fact]
        public void GamepadIsReadOnlyOnceAJoystickIsNamed()
        {
            controller c = Scene();
            bool announced = false;
            controllerGamepadBridge.gamepadConnected += () => announced = true;
            Make<controllerGamepadBridge>("Pad").Controller = c;
            // Before any joystick is named the gamepad bridge ignores both the axis and button 0.
            Driver.SetAxis("axis_L_X", 0.5f);
            Driver.TapKey(KeyCode.JoystickButton0);
            Assert.Equal(0f, c.js_head.x);
            Assert.Equal(0, presses);
            Driver.SetJoystickNames("Pad");
            // A bridge made after a joystick is named announces gamepadConnected. It feeds the
            // left stick to js_head and makes button 3 press A.
            Make<controllerGamepadBridge>("Pad2").Controller = c;
            Driver.SetAxis("axis_L_Y", -0.5f);
            Driver.TapKey(KeyCode.JoystickButton3);
            Assert.True(announced);
            Assert.Equal(new[] { 0.5f, -0.5f }, new[] { c.js_head.x, c.js_head.y });
            Assert.Equal(1, presses);
        }

        [Fact]
        public void TouchDragsBecomeFullStrokes()
        {
            controller c = Scene();
            controllerTouchscreenBridge touch = Make<controllerTouchscreenBridge>("Touch");
            touch.Controller = c;
            touch.alive = true;
            Driver.SetTouches(new Vector2(100, 100));
            Driver.Step(2);
            // A drag of +20 x and −5 y gives full strokes (1, −1) from the signs alone. The next
            // frame without movement reads zero, and so does lifting the finger.
            Driver.SetTouches(new Vector2(120, 95));
            Driver.Step();
            Assert.Equal(new[] { 1f, -1f }, new[] { c.js_head.x, c.js_head.y });
            Driver.Step();
            Assert.Equal(new[] { 0f, 0f }, new[] { c.js_head.x, c.js_head.y });
            Driver.SetTouches();
            Driver.Step(2);
            Assert.Equal(new[] { 0f, 0f }, new[] { c.js_head.x, c.js_head.y });
        }

        [Fact]
        public void GearVrTapsAndKeysPressAAndEscapeAsksForAMenuByHold()
        {
            controller c = Scene();
            controllerGearVRBridge gear = Make<controllerGearVRBridge>("Gear");
            gear.Controller = c;
            // A mouse click counts as an A press.
            Driver.ClickMouse();
            Driver.Step();
            Assert.Equal(1, presses);
            gear.gamepadConnected = true;
            // With the gamepad flag set, joystick button 1 presses A. Holding Escape for 1 s asks
            // for the global menu, while a tap asks for the quit confirmation.
            Driver.TapKey(KeyCode.JoystickButton1);
            Driver.PressKey(KeyCode.Escape);
            Driver.Run(1f);
            Driver.ReleaseKey(KeyCode.Escape);
            Driver.Step();
            Assert.Equal(2, presses);
            Assert.True(Logged("OVRPlugin.ShowUI GlobalMenu"));
            Assert.False(Logged("ConfirmQuit"));
            Driver.TapKey(KeyCode.Escape);
            Assert.True(Logged("OVRPlugin.ShowUI ConfirmQuit"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ButtonADismissesAStickyFirstAndIsBlockedByJammedLegsOrDisable(bool c2)
        {
            Scene(c2);
            Character ch = Root.ins.character;
            Root.ins.notifier.stick("Sticky");
            // The first A press only dismisses the sticky notice and does not start walking.
            Driver.TapKey(KeyCode.Space);
            Driver.Run(0.5f);
            Assert.False(Root.ins.notifier.stickyUp);
            Assert.False(ch.isWalking);
            Driver.TapKey(KeyCode.Space);
            Assert.True(ch.isWalking);
            Driver.TapKey(KeyCode.Space);
            ch.legsJammed = true;
            // After walking is stopped, jammed legs block the next start, and Disable blocks it
            // once the legs are free.
            Driver.TapKey(KeyCode.Space);
            Assert.False(ch.isWalking);
            ch.legsJammed = false;
            controller.Disable();
            Driver.TapKey(KeyCode.Space);
            Assert.False(ch.isWalking);
        }
    }
}
