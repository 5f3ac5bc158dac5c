/*
 * Checks gameResources on its own, outside the Game collection and without a PreLoader.
 * CheckImages is expected to return 3. Every Load method then runs once, and one piece from each
 * loader is measured to show the sheets were cut into pieces of the expected size. Each getter
 * needs its own Load call first, and Dispose ends the test.
 */
using System;
using Tetra_Master.Resources;
using Xunit;

namespace Tetra_Master.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void CheckImagesFindsEverySheet()
        {
            Assert.Equal(3, new gameResources().CheckImages());
        }

        [Fact]
        public void EveryLoaderCutsItsPieces()
        {
            gameResources g = new gameResources();
            g.LoadCards();
            g.LoadWindows();
            g.LoadAnimationItems();
            g.LoadCardFeatures();
            g.LoadCardBacks();
            g.LoadDuelInfo();
            g.LoadSelectionItems();
            g.LoadGridItems();
            g.LoadScoreNumbers();
            g.LoadNumbersLetters();
            g.LoadGNumbersLetters();
            g.LoadMNumbersLetters();
            g.LoadWindowNames();
            // Pieces are reached by index, by Constants enum values, or by a number cast to an
            // enum, as with ScoreNumbers 21.
            Assert.Equal(42, g.GetCard(99).Width);
            Assert.Equal(22, g.GetWindow(Constants.WindowsId.card).Width);
            Assert.Equal(88, g.GetAnimationItem(Constants.AnimationItems.book3).Width);
            Assert.Equal(14, g.Getfeature(18).Height);
            Assert.Equal(84, g.GetBack(5).Width);
            Assert.Equal(108, g.GetDuelInfo(Constants.DuelingInfo.NewCard).Width);
            Assert.Equal(22, g.GetSelectionItem(Constants.CardSelectionItems.G_Sphere).Width);
            Assert.Equal(8, g.GetGriditem(Constants.GridItems.n9).Width);
            Assert.Equal(54, g.GetScoreNumber((Constants.ScoreNumbers)21).Width);
            Assert.Equal(22, g.GetNumLett(0).Height);
            Assert.Equal(22, g.GetGNumLett(0).Height);
            Assert.Equal(18, g.GetMNumLett(0).Height);
            Assert.Equal(36, g.GetWindowName(Constants.WindowNames.min).Width);
            g.Dispose();
        }
    }
}
