/*
 * Adapts the v20121020 template logic to v20140410: template details are created as the v20140410
 * TemplateDetail, and the conversion from a SoftwareDetail reuses the base result and adds a
 * template machine profile from the profile logic when the model has one.
 */
using ZenvoNor.ConfigurationManagement.ConfigControl;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using v2 = ZenvoNor.WebConnector.Models.Base.v20121020;
using v3 = ZenvoNor.WebConnector.Models.Base;
using Models = ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;
using ZenvoNor.WebConnector.Logics.Impl.v20131013;
using ZenvoNor.FileModel;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    internal class TemplateLogic : ZenvoNor.WebConnector.Logics.Impl.v20121020.TemplateLogic
    {
        /// <summary>
        /// TemplateDetailを継承したインスタンスを生成して返す。
        /// </summary>
        internal override TemplateDetailBase CreateTemplateDetail()
        {
            return new Models.Responses.Softwares.v20140410.TemplateDetail();
        }

        /// <summary>
        /// The detail of the previous version, with the template's machine profile.
        /// </summary>
        internal override TemplateDetailBase CreateTemplateDetailFromCmdbModel(ZenvoNor.DataAccess.SoftwareDetail model)
        {
            // The cast works only if the base builds its result through the CreateTemplateDetail
            // override above; otherwise it throws InvalidCastException.
            var r = (Models.Responses.Softwares.v20140410.TemplateDetail)base.CreateTemplateDetailFromCmdbModel(model);
            if (model.MachineProfile != null)
            {
                // Passes null for the VM server and its virtual view path, so only the model's own
                // machine profile is given to the conversion.
                r.MachineProfile = LogicFactory.Get<IProfileLogic>().CreateTemplateMachineProfileFromCmdbModel(model.MachineProfile, null, null);
            }
            return r;
        }
    }
}
