/*
 * Drives the notifier, stickies, popups, the game-over box and saySomething by queuing several
 * requests, advancing time with Driver.Run and Driver.Step, then reading back text, alpha and
 * active flags. The tests check that only one item is up at a time and that queued items follow in
 * order once the current one fades or is dismissed. Scene builds the shared root and returns it
 * only after Start has run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Job 9: notices, stickies, popups, the game-over box and saySomething.</summary>
    public class NoticesTests : GameTest
    {
        static Root Scene()
        {
            Root root = null;
            Driver.Build(() =>
            {
                // The keyboard bridge is wired to a controller so that
                // Driver.TapKey(KeyCode.Space) reaches the popup, which the popup test's messages
                // call button A.
                root = Example.Services.Build();
                Make<controllerKeyboardBridge>("Keys").Controller = Make<controller>("Controller");
            });
            // One step after building lets Start run before any test calls into the notifier or
            // the popup.
            Driver.Step();
            return root;
        }

        [Fact]
        public void Job09_NoticeShowsFadesAndTheQueuedOneFollows()
        {
            Notifier n = Scene().notifier;
            n.notify("First", 1);
            n.notify("Second", 1);
            // Both notices are given 1. At 1.5 s the first is still fully opaque and the second is
            // still queued. At 2.5 s the second has taken over, and by 5.5 s nothing shows and
            // alpha is back to 0.
            Driver.Run(1.5f);
            Assert.Equal("First", n.textMesh.text);
            Assert.Equal(1f, n.textMesh.color.a);
            Assert.Single(n.queuedNotifs);
            // The alert is identified by the clip name of the first recorded one-shot.
            Assert.Equal("notifAlert", Root.ins.musicPlayer.alertSounds.OneShots[0].name);
            Driver.Run(1f);
            Assert.Equal("Second", n.textMesh.text);
            Assert.True(n.sprite.gameObject.activeSelf, "the queued notice is shown");
            Driver.Run(3f);
            Assert.False(n.notifying);
            Assert.False(n.sprite.gameObject.activeSelf);
            Assert.Equal(0f, n.textMesh.color.a);
        }

        [Fact]
        public void StickyStaysUntilDismissedNotDuringANoticeAndQueuedOnesFollow()
        {
            Notifier n = Scene().notifier;
            n.stick("S1");
            n.stick("S2");
            n.notify("N", 1);
            Driver.Run(1f);
            // This dismiss comes while notice N is up and has no effect: three seconds later S1 is
            // still up at full alpha.
            n.dismissSticky();
            Driver.Run(3f);
            Assert.True(n.stickyUp);
            Assert.Equal(1f, n.textMeshSticky.color.a);
            n.dismissSticky();
            // The dismisser hides as soon as dismissSticky is called, but S2 and its dismisser
            // only appear after about half a second.
            Assert.False(n.stickyDismisser.activeSelf);
            Driver.Run(0.5f);
            Assert.Equal("S2", n.textMeshSticky.text);
            Assert.True(n.spriteSticky.gameObject.activeSelf, "the queued sticky is shown");
            Assert.True(n.stickyDismisser.activeSelf);
            n.dismissSticky();
            Driver.Run(0.5f);
            Assert.False(n.stickyUp);
            Assert.False(n.spriteSticky.gameObject.activeSelf);
        }

        [Fact]
        public void PopupsShowOneAtATimeButtonADismissesAndObjectsGoBack()
        {
            Scene();
            Popup p = Popup.instance;
            Transform shelf = new GameObject("Shelf").transform;
            GameObject card = new GameObject("Card");
            card.transform.SetParent(shelf);
            card.transform.localPosition = new Vector3(1, 2, 3);
            // The card starts inactive under shelf at (1, 2, 3). The popup must take it over while
            // it shows and then restore its parent, local position and inactive state.
            card.SetActive(false);

            Popup.Text("Hello");
            // The repeated Hello is expected to be dropped: after the first dismiss the next text
            // is Next, not Hello again.
            Popup.Text("Hello");
            Popup.Text("Next");
            Popup.Object(card);
            // A tap right away is ignored because button A only answers after the popup has been
            // up 1 s. Each later dismiss is followed by 0.3 s before the next popup is read.
            Driver.TapKey(KeyCode.Space);
            Assert.True(p.elements.gameObject.activeSelf, "button A waits 1 s");
            Driver.Run(1f);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(0.3f);
            Assert.Equal("Next", p.msgTextMesh.text);
            Driver.Run(1f);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(0.3f);
            Assert.Same(p.elements, card.transform.parent);
            Assert.True(card.activeSelf);
            // While the card shows it is a child of elements and the text elements are hidden.
            Assert.False(p.textElements.activeSelf);
            Driver.Run(1f);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(0.3f);
            Assert.Same(shelf, card.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), card.transform.localPosition);
            Assert.False(card.activeSelf);
            Assert.False(p.elements.gameObject.activeSelf);

            GameObject gone = new GameObject("Gone");
            Popup.Text("Up");
            Popup.Object(gone);
            Popup.Text("After");
            // The queued object is destroyed before its turn, yet dismissing Up still leads
            // straight to After.
            Object.Destroy(gone);
            Driver.Run(1f);
            Driver.TapKey(KeyCode.Space);
            Driver.Run(0.3f);
            Assert.Equal("After", p.msgTextMesh.text);
        }

        [Fact]
        public void GameOverKeepsTheFirstTextWhileUpAndDismissRunsItsCallback()
        {
            GameOverMsg box = Make<GameOverMsg>("GameOver");
            box.boxGameObject = new GameObject("Box");
            box.titleTextMesh = Make<tk2dTextMesh>("Title", box.boxGameObject.transform);
            box.msgTextMesh = Make<tk2dTextMesh>("Msg", box.boxGameObject.transform);
            box.actionTextMesh = Make<tk2dTextMesh>("Act", box.boxGameObject.transform);
            // The box is built by hand and starts hidden, so the test can see show activate it.
            box.boxGameObject.SetActive(false);
            string called = "";
            box.show("You Died!", "", "Try Again?", () => called += "1");
            // This second show comes while the box is up and is ignored, title and callback alike,
            // so dismiss runs only the first callback and called ends as "1".
            box.show("Other", "", "", () => called += "2");
            Assert.True(box.boxGameObject.activeSelf);
            Assert.Equal("You Died!", box.titleTextMesh.text);
            box.dismiss();
            Assert.False(box.boxGameObject.activeSelf);
            Assert.Equal("1", called);
        }

        [Fact]
        public void SaySomethingTypesHoldsFadesAndIgnoresCallsMeanwhile()
        {
            saySomething say = Make<saySomething>("Say");
            say.textmesh = Make<tk2dTextMesh>("Line");
            say.messege = "Boo";
            say.persistTime = 1;
            // Typing starts at once with the first character. The second say, made while typing,
            // is ignored, which the count of exactly one "[Line] B" log line confirms.
            say.say();
            Assert.Equal("B", say.textmesh.text);
            say.say();
            Driver.Run(0.1f);
            Assert.Equal("Boo", say.textmesh.text);
            // With persistTime 1 the full text is up by 0.1 s, still opaque at 0.9 s and faded to
            // 0 by 1.9 s. Once faded, say works again and alpha returns to 1.
            Driver.Run(0.8f);
            Assert.Equal(1f, say.textmesh.color.a);
            Driver.Run(1f);
            Assert.Equal(0f, say.textmesh.color.a);
            Assert.Equal(1, Driver.Log.Count(l => l == "[Line] B"));
            say.say();
            Assert.Equal(1f, say.textmesh.color.a);
        }
    }
}
