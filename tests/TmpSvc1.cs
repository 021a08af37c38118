using System.IO;
using UnityEngine;
using Xunit;
namespace GameTests
{
    public class TmpSvc1
    {
        static void Dump(string name, System.Action run)
        {
            try { run(); } finally { File.WriteAllLines("/tmp/svc1-" + name + ".txt", Driver.Log); }
        }
        [Fact] public void A() { var t = new NoticesTests(); Dump("job09", t.Job09_NoticeShowsFadesAndTheQueuedOneFollows); }
        [Fact] public void A2() { var t = new NoticesTests(); Dump("popup", t.PopupsShowOneAtATimeButtonADismissesAndObjectsGoBack); }
        [Fact] public void B() { var t = new ControlsTests(); Dump("job10", t.Job10_KeysTurnTheHeadSpaceWalksAndBackTwiceQuits); }
        [Fact] public void B2() { var t = new ControlsTests(); Dump("gear", t.GearVrTapsAndKeysPressAAndEscapeAsksForAMenuByHold); }
        [Fact] public void C() { var t = new GazeTests(); Dump("job11", t.Job11_LookingFillsTheLoaderFocusesOnceClicksAndLetsGo); }
        [Fact] public void D() { var t = new BodyTests(); Dump("job12", t.Job12_WalksAlongTheHeadWithFootstepsAndBobThenStopsToBreathe); }
        [Fact] public void D2() { var t = new BodyTests(); Dump("death", t.HealthClampsShowsTheOverlayHealsByTensAndDeathReachesChapterTwo); }
        [Fact] public void D3() { var t = new BodyTests(); Dump("door", t.OpeningADoorLooksMovesOpensAndWalksOnAfterFourSeconds); }
    }
}
