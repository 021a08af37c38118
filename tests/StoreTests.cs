/*
 * Runs the in-app store bridge, and the chapter menu that listens to it, through successful,
 * failed, unsupported and restored purchases, using OpenIAB's test hooks and counting notices in
 * Driver.Log. Home builds the scene and subscribes to productPurchaseRestored after Start, so each
 * test reads restored keys in the order they were raised. The analytics tests check the strings
 * GameAnalytics records for a completed book and for each progression status.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using GameAnalyticsSDK;
using OnePF;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Jobs 13 and 14: the store bridge and its listeners, and analytics.</summary>
    public class StoreTests : GameTest
    {
        InAppBridge bridge;
        ChapterMenu menu;
        /// <summary>
        /// xUnit creates a fresh instance for each test, so this list starts empty every time.
        /// </summary>
        readonly List<string> restored = new List<string>();

        /// <summary>Root's services and the home's chapter menu, a listener of the store; Start runs.</summary>
        void Home()
        {
            Driver.Build(() =>
            {
                bridge = Services.Build().inApp;
                menu = Make<ChapterMenu>("ChapterMenu");
                menu.buyMenu = new GameObject("BuyMenu");
                menu.buyMenuTextMesh = Make<tk2dTextMesh>("BuyText", menu.buyMenu.transform);
            });
            Driver.Step();
            // The subscription comes after the step, so restores raised during Start are not
            // recorded here.
            InAppBridge.productPurchaseRestored += p => restored.Add(p.key);
        }

        static int Shown(string text)
        {
            // Counts a notice by its logged line, so a notice shown twice counts as two.
            return Driver.Log.Count(l => l == "[Notice] " + text);
        }

        // bridge.purchase and consume look the store's host up in DNS once billing is supported, so
        // with billing on, the store's answer to the purchase is raised through OpenIAB itself.
        [Fact]
        public void Job13_PurchaseUnlocksChapter()
        {
            OpenIAB.SetBillingSupported(true);
            Home();
            Assert.True(Logged("OpenIAB.init") && bridge.billingSupported);
            menu.RequestChapter(2);
            Driver.Step();
            OpenIAB.SetNextPurchaseSucceeds();
            OpenIAB.purchaseProduct("chapter2");
            // After the successful purchase, the thank-you notice appears once within 1.1 s,
            // chapter 2 unlocks and the buy menu closes.
            Driver.Run(1.1f);
            Assert.Equal(1, Shown("Purchase complete. Thank you!"));
            Assert.True(DataManager.persistentData.Chapter2Unlocked);
            Assert.False(menu.buyMenu.activeSelf);
        }

        [Fact]
        public void BillingUnsupported_PurchaseAndConsumeNotify()
        {
            Home();
            menu.RequestChapter(3);
            menu.PurchaseRequestedChapter();
            bridge.consume("c1Hint");
            Driver.Step();
            // Without billing, the chapter purchase and the consume both give the same message,
            // once as shown and once still queued, and chapter 3 stays locked.
            Assert.Equal(1, Shown("Billing currently not available."));
            Assert.Equal("Billing currently not available.", Root.ins.notifier.queuedNotifs.Single().msg);
            Assert.False(DataManager.persistentData.Chapter3Unlocked);
        }

        [Fact]
        public void PurchaseFailed_AlreadyOwnedRestores_OtherNotifies()
        {
            OpenIAB.SetBillingSupported(true);
            OpenIAB.AddOwned("chapter3");
            Home();
            OpenIAB.purchaseProduct("chapter3");
            // Buying an owned chapter counts as a restore: the sku chapter3 comes back as the key
            // Chapter3 and the chapter unlocks at once. The later failed torch purchase only
            // notifies and raises no restore.
            Assert.Equal(new[] { "Chapter3" }, restored);
            Assert.True(DataManager.persistentData.Chapter3Unlocked);
            OpenIAB.purchaseProduct("torch1");
            Driver.Run(1f);
            Assert.Equal(1, Shown("The purchase failed. Please try again."));
            Assert.Single(restored);
        }

        [Fact]
        public void FirstInventory_RestoresEachOwnedProductOnce()
        {
            OpenIAB.SetBillingSupported(true);
            OpenIAB.AddOwned("chapter2");
            OpenIAB.AddOwned("c1hint");
            Home();
            string[] skus = { "chapter2", "c1hint" };
            bridge.restorePurchases(skus);
            bridge.restorePurchases(skus);
            Assert.Equal(new[] { "Chapter2", "c1Hint" }, restored);
            // The repeat call restores nothing more. Clearing initialRestoreDone lets the same
            // skus restore again, still in sku order.
            bridge.initialRestoreDone = false;
            bridge.restorePurchases(skus);
            Assert.Equal(new[] { "Chapter2", "c1Hint", "Chapter2", "c1Hint" }, restored);
        }

        [Fact]
        public void Job14_BookCompletedSendsProgression()
        {
            TheBook book = null;
            Driver.Build(() =>
            {
                Root root = Services.Build();
                root.game = Make<GameManager>("Game");
                root.game.gameObject.SetActive(false);
                root.game.hintMenuC1 = Make<hintMenuChapter1>("HintMenu", root.game.transform);
                book = Make<TheBook>("Book");
                book.piecesAt = new[] { "Washroom" };
            });
            // Finding the only listed piece completes the book, and one Complete event is sent for
            // Chapter1.
            book.pieceFound(new GameObject("Piece"));
            Assert.Equal(new[] { "Complete:Chapter1:BookCompleted" }, GameAnalytics.Sent);
        }

        [Theory]
        [InlineData(AnalyticsBridge.Progression.Failed, "Fail")]
        [InlineData(AnalyticsBridge.Progression.Started, "Start")]
        [InlineData(AnalyticsBridge.Progression.None, "Start")]
        public void LogEvent_SendsMatchingStatus(AnalyticsBridge.Progression progression, string status)
        {
            // Progression None is expected to send the same Start status as Started.
            AnalyticsBridge.logEvent("Chapter2", "BatChamber", "", 1, progression);
            Assert.Equal(new[] { status + ":Chapter2:BatChamber" }, GameAnalytics.Sent);
        }
    }
}
