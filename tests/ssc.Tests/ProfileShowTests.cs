/*
 * Creates a named machine profile through a ManagementServer's Client, then runs "profile show"
 * and its "show profile" spelling on it. It checks the CSV header and row, the vertical layout,
 * and the error text for an unknown name and for an unsupported -type value. The delete at the end
 * is reached only when every assertion before it passed.
 */
using System;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>profile show of a named machine profile kept by the management server's stand-in.</summary>
    [Collection("console")]
    public class ProfileShowTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void ANamedProfileIsShownAsCsvOrVertically()
        {
            using (var server = new ManagementServer())
            {
                string name = "profile-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // The stand-in keeps a named profile's name, in its system part too (no cost, no resource pool kind).
                MachineProfile made = server.Client.CreateNamedMachineProfile(new MachineProfile { ProfileName = name });
                string output, error;
                // Without -vertical the output is CSV: a header line starting with "#" and then
                // one line per profile.
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "profile", "show", name, "-named"));
                // RemoveEmptyEntries drops blank lines, so lines[0] is the header and lines[1] is
                // the profile.
                string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("#" + string.Join(",", Util.ShowUtility.standardMachineProfileList), lines[0]);
                // The row has four fields from the name through None, then one comma per remaining
                // column; with a list of 10 columns that is 6 trailing commas, giving 10 fields in
                // all.
                Assert.Equal(name + ",,0,None" + new string(',', Util.ShowUtility.standardMachineProfileList.Length - 4), lines[1]);

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "show", "profile", name, "-named", "-type", "ALL", "-vertical"));
                Assert.Contains("[Machine Profile-1]", output);
                Assert.Contains("  ProfileName       : " + name, output);

                // An unknown name is reported as an invalid "Path" value.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "profile", "show", "no-" + name, "-named"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "Path", "no-" + name), error.Trim());
                // "disk" is refused as an invalid value of the -type option.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "profile", "show", name, "-named", "-type", "disk"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "Option", "-type"), error.Trim());
                server.Client.DeleteNamedMachineProfile(new[] { made.Identifier });
            }
        }
    }
}
