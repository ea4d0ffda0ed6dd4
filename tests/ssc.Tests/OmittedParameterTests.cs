using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// CommandConstants counts the options with the parameters, so a parameter can be omitted
    /// within the count: the command's own check answers it.
    /// </summary>
    [Collection("console")]
    public class OmittedParameterTests
    {
        [Fact]
        public void AnOmittedParameterIsAnsweredByTheCommandsOwnCheck()
        {
            using (new ManagementServer())
            {
                string output, error;
                Assert.Equal(Program.Error, Ssc.Run(new CommandTable(), out output, out error, "portgroup", "delete", "vb-dvs", "vb-pg", "-vxlan"));
                Assert.Equal(string.Format(Resource.NotOmissible, "Path"), error.Trim());
            }
        }
    }
}
