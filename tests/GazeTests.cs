/*
 * Checks the gaze ray and the button it looks at: enter and exit events, the timed loader fill
 * that ends in focus, and clicks sent by a Space key tap. The shared Scene helper places a head at
 * the origin looking down the z axis at a button 5 units away. It also connects a keyboard bridge
 * to the controller so key taps reach the button. One test adds menu scaling and brightness
 * feedback; the other checks the button's distance limit.
 */
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 11: the gaze ray, the loader, focus and click, menu buttons growing.</summary>
    public class GazeTests : GameTest
    {
        /// <summary>
        /// Each button event appends its name and a space. The tests compare the complete ordered
        /// history.
        /// </summary>
        string events = "";
        gazeCaster caster;
        gazeInteract button;

        /// <summary>A head at the origin looking along z at a button 5 units away.</summary>
        void Scene()
        {
            Driver.Build(() =>
            {
                Example.Services.Build();
                controller c = Make<controller>("Controller");
                Make<controllerKeyboardBridge>("Keys").Controller = c;
                caster = Make<gazeCaster>("Head");
                // A mask of ~0 has every bit set, so the ray can hit objects on any layer.
                caster.mask = ~0;
                button = Make<gazeInteract>("Button");
                button.transform.position = new Vector3(0, 0, 5);
                button.gameObject.AddComponent<BoxCollider>();
                // The loader takes 1 s to fill, after which focus fires.
                button.interactionTime = 1;
                button.loadingSprite = Make<tk2dSprite>("Loader");
                button.onGazeEnter.AddListener(() => events += "enter ");
                button.onGazeExit.AddListener(() => events += "exit ");
                button.onFocus.AddListener(() => events += "focus ");
                button.onClick.AddListener(() => events += "click ");
            });
        }

        [Fact]
        public void Job11_LookingFillsTheLoaderFocusesOnceClicksAndLetsGo()
        {
            Scene();
            Menu menu = Make<Menu>("Menu");
            menu.brightnessSprite = Make<tk2dSprite>("Dark");
            menu.brightnessStatus = Make<tk2dTextMesh>("Brightness");
            tk2dSprite face = button.gameObject.AddComponent<tk2dSprite>();
            menuButton grow = button.gameObject.AddComponent<menuButton>();
            ButtonsHelper helper = button.gameObject.AddComponent<ButtonsHelper>();
            helper.pressEffect = true;
            // Gaze enter grows the face through menuButton, gaze exit resets it, and a click
            // lowers the brightness.
            button.onGazeEnter.AddListener(grow.hlButtoon);
            button.onGazeExit.AddListener(grow.resetHlButton);
            button.onClick.AddListener(helper.reduceBrightness);

            // Halfway through the 1 s fill, the loader is expected to show "ld (5)" and the face
            // to be scaled up to 1.03.
            Driver.Run(0.5f);
            Assert.Equal("enter ", events);
            Assert.Equal("ld (5)", button.loadingSprite.spriteName);
            Assert.Equal(1.03f, face.scale.x, 4);
            Driver.Run(1.5f);
            Assert.Equal("ld (10)", button.loadingSprite.spriteName);
            // The Space tap reaches the button as a click. It drops the brightness from 100 to 90
            // and presses the face down to 1.03 × 0.9, which springs back after 0.2 s.
            Driver.TapKey(KeyCode.Space);
            Assert.Equal("90", menu.brightnessStatus.text);
            Assert.Equal(1.03f * 0.9f, face.scale.x, 4);
            Driver.Run(0.2f);
            Assert.Equal(1.03f, face.scale.x, 4);

            // Turning the head 180 degrees points the ray away from the button. The loader resets
            // to "tr", the face returns to scale 1, and exit fires.
            caster.transform.localEulerAngles = new Vector3(0, 180, 0);
            Driver.Run(0.4f);
            Assert.Equal("tr", button.loadingSprite.spriteName);
            Assert.Equal(1f, face.scale.x, 4);
            // With nothing gazed, this second tap must neither click nor change the brightness.
            Driver.TapKey(KeyCode.Space);
            Assert.Equal("enter focus click exit ", events);
            Assert.Equal("90", menu.brightnessStatus.text);
        }

        [Fact]
        public void BeyondLimitDistanceTheGazeWaitsUntilTheCasterComesNear()
        {
            Scene();
            // The button sits 5 units from the head, which is beyond the limit of 3, so the gaze
            // is ignored.
            button.limitDistance = 3;
            Driver.Run(1f);
            Assert.Equal("", events);
            Assert.False(button.gazed);
            // At z = 2.5 the button is only 2.5 units away, which is within the limit, so enter
            // fires.
            caster.transform.position = new Vector3(0, 0, 2.5f);
            Driver.Run(0.2f);
            Assert.Equal("enter ", events);
            caster.transform.position = Vector3.zero;
            Driver.Run(0.2f);
            Assert.Equal("enter exit ", events);
            caster.transform.position = new Vector3(0, 0, 2.5f);
            Driver.Run(1.5f);
            Assert.Equal("enter exit enter focus ", events);
            caster.transform.position = Vector3.zero;
            caster.transform.localEulerAngles = new Vector3(0, 180, 0);
            // One step lets the ray leave the button before the key tap, so only exit is recorded.
            Driver.Step();
            Driver.TapKey(KeyCode.Space);
            Assert.Equal("enter exit enter focus exit ", events);
        }
    }
}
