using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[CollectionDataContract(Name = "RestrictionGroups", Namespace = "ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201", ItemName = "RestrictionGroup")]
	public class RestrictionGroups : List<RestrictionGroup>
	{
	}
}
