/*
 * Starts the Start scene two ways. With the Start_Unity argument, clicking the start button shows
 * the accessibility text and a faded loading bar, then loads Menu. Entered without it, an error
 * text shows and no loading bar appears.
 */
using Xunit;

namespace Tests
{
    public class LaunchTests : SceneTest
    {
        [Fact]
        public void StartUnityChecksFadesShowsTheBarAndLoadsMenu()
        {
            string output = RunProgram("Start Start_Unity", "wait 1\nclick BtnStart\nwait 3\nshow\nwait 7\nshow\nquit\n");
            // Splitting on "scene " puts the first show's output in shows[1] and the second's in
            // shows[2].
            string[] shows = output.Split("scene ");
            Assert.Contains("\"접근성 정보 확인중입니다\"", shows[1]);
            Assert.Contains("LoadingBG: alpha 1", shows[1]);
            Assert.Contains("CenterEyeAnchor: fade 1", shows[1]);
            Assert.StartsWith("Menu", shows[2]);
            Assert.Contains("CenterEyeAnchor: fade 0", shows[2]);
            Assert.DoesNotContain("LoadingBG", shows[2]);
        }

        [Fact]
        public void WithoutStartUnityTheErrorShowsAndNothingLoads()
        {
            Enter("Start");
            Do("wait 6");
            string screen = Show();
            Assert.StartsWith("scene Start", screen);
            Assert.Contains("\"올바르지 못한 접근입니다.\n ERROR : 31118\"", screen);
            Assert.DoesNotContain("LoadingBG", screen);
        }
    }
}
