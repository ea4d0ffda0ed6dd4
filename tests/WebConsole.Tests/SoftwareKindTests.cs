/*
 * Checks how ScenarioUtility turns scenario type flags into the kind names from Messages and the
 * category images from Images shown in the software and template lists.
 */
using Resources;
using WebConsole.Web.Util;
using Xunit;
using ZenvoNor;

namespace WebConsole.Tests
{
    /// <summary>The software kinds the software and template lists show (ScenarioUtility).</summary>
    public class SoftwareKindTests
    {
        [Fact]
        public void Template_IsNamedByItsCloneKind_ShortWhenAsked_OtherSoftwareByItsKind()
        {
            Assert.Equal(Messages.Text_TemplateType_LinkedClone_Shortening, ScenarioUtility.GetSoftwareType(ScenarioType.Template | ScenarioType.LinkedClone, true));
            // A template without the LinkedClone flag is named a full clone, and the long form is
            // the default.
            Assert.Equal(Messages.Text_TemplateType_FullClone, ScenarioUtility.GetSoftwareType(ScenarioType.Template));
            // With IncludeOSImage set, the OS image name wins over the Application flag.
            Assert.Equal(Messages.TreeNode_Resource_OsImage, ScenarioUtility.GetSoftwareType(ScenarioType.IncludeOSImage | ScenarioType.Application));
            Assert.Equal(Messages.Text_Other, ScenarioUtility.GetSoftwareType(ScenarioType.VMScenario));
            Assert.Equal(Images.Img_Category_Script, ScenarioUtility.GetScenarioImage(ScenarioType.LocalScript));
        }
    }
}
