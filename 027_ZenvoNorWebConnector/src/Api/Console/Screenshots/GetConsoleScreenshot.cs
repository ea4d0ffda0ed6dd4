/*
 * Returns a PNG console thumbnail for one host. The constructor turns a zero width or height into
 * the largest size. InvokeImpl then checks the host and the size limits, resolves the host
 * designator to a machine and passes the machine's identifier to the client.
 */
using System.IO;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Console.Screenshots
{
	[SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
	class GetConsoleScreenshot : WebOperationBase<Stream>
	{
		private const int MaxWidth = 1024;
		private const int MaxHeight = 768;
		private const int MinWidth = 16;
		private const int MinHeight = 12;

		public string Host { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public bool Refresh { get; set; }

		public GetConsoleScreenshot(string host, int width, int height, bool refresh)
		{
			Host = host;
			// A zero request gets the largest image, so width 0 and height 0 become 1024x768;
			// negative values are not replaced and go on to the range check.
			Width = width == 0 ? MaxWidth : width;
			Height = height == 0 ? MaxHeight : height;
			Refresh = refresh;
		}

		internal override Stream InvokeImpl()
		{
			if (Host.IsBlank())
			{
				throw new HttpBadRequestException("Missing host parameter.");
			}

			BaseValidator.ValidateRange(Width, "width", MinWidth, MaxWidth);
			BaseValidator.ValidateRange(Height, "height", MinHeight, MaxHeight);

			IHostLogic hostLogic = LogicFactory.Get<IHostLogic>();
			HostModels vm = hostLogic.GetVMByHostDesignator(Host);
			Logger.Info("Host = {0}", vm);
			Logger.Info("Size = {0}x{1}", Width, Height);
			Logger.Info("Refresh = {0}", Refresh);
			// The content type is set before the client call so that the returned stream goes out
			// as image/png.
			OutgoingResponse.ContentType = "image/png";
			return Client.GetConsoleThumbnailImage(vm.Machine.Identifier, Width, Height, Refresh);
		}
	}
}
