using WebConsole.Plugins;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The life cycle of perspectives and their views, which perspective changes rest on.</summary>
    public class PerspectiveTests
    {
        [Fact]
        public void Perspective_ShowsItsViewsOnlyAfterInit_AndCanBeRebuiltAfterDestroy()
        {
            DefaultTreePerspective perspective = new DefaultTreePerspective { Name = "Virtual" };
            DefaultView center = new DefaultView();
            perspective.Views.Add("CENTER", center);

            perspective.Show();
            Assert.Equal(PerspectiveStatus.New, perspective.Status);
            Assert.Equal(PerspectiveStatus.NotInit, center.Status);

            perspective.Init();
            perspective.Show();
            Assert.Equal(PerspectiveStatus.Show, center.Status);

            center["TreeModel"] = "tree";
            perspective.Destroy();
            Assert.Equal(PerspectiveStatus.Destroy, center.Status);
            Assert.Null(center["TreeModel"]);

            perspective.Init();
            Assert.Equal(PerspectiveStatus.Init, perspective.Status);
            Assert.Equal(PerspectiveStatus.Init, center.Status);
        }

        [Fact]
        public void View_HidesOnlyWhenShown()
        {
            DefaultView view = new DefaultView();
            view.Hide();
            Assert.Equal(PerspectiveStatus.UnInitialize, view.Status);
            view.Init();
            view.Hide();
            Assert.Equal(PerspectiveStatus.Init, view.Status);
            view.Show();
            view.Hide();
            Assert.Equal(PerspectiveStatus.Hide, view.Status);
        }
    }
}
