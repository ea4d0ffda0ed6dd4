using ZenvoNor.WebConnector.Models.Responses.Softwares;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20110902;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20121020;


namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// テンプレートに対する取得・設定を行うためのクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal class TemplateLogic : LogicBase
	{
		/// <summary>
		/// TemplateDetail格納用インスタンスを生成します。
		/// </summary>
		/// <returns>TemplateDetail格納用インスタンス。</returns>
		internal virtual TemplateDetailBase CreateTemplateDetail()
		{
			// Later versions override this to return their own template detail type.
			return new TemplateDetail();
		}

		/// <summary>
		/// The template's detail from the management server's model: its master VM, its image (where it is, VM
		/// mode, when it was made) and its host profile.
		/// </summary>
		internal virtual TemplateDetailBase CreateTemplateDetailFromCmdbModel(ZenvoNor.DataAccess.SoftwareDetail model)
		{
			var r = CreateTemplateDetail();
			r.Name = model.Name;
			r.Cost = model.Cost;
			r.MasterVM = model.MachineName;
			if (model.ScenarioImage != null)
			{
				r.Image = model.ScenarioImage.Name;
				r.HostSystem = model.ScenarioImage.HostName;
				r.EnableVMMode = model.ScenarioImage.VmMode;
				r.CreateTime = model.ScenarioImage.CreateTime.ToString("s");
			}
			if (model.CustomProfile != null)
			{
				r.HostProfile = LogicFactory.Get<IProfileLogic>().CreateTemplateHostProfileFromCmdbModel(model.CustomProfile);
			}
			return r;
		}
	}
}
