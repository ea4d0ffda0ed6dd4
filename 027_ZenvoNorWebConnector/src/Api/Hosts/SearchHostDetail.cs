/*
 * Searches hosts with the query string and wraps the IHostLogic.SearchHost result in a
 * HostSearchResultList, after rejecting a blank query and logging it.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;

namespace ZenvoNor.WebConnector.Api.Hosts {
  [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20151201)]
  internal class SearchHostDetail : WebOperationBase<HostSearchResultList> {
    public string Query { get; set; }

    public SearchHostDetail(string query) {
      this.Query = query;
    }

    internal override HostSearchResultList InvokeImpl() {
      if (this.Query.IsBlank()) {
        throw new HttpBadRequestException("Missing query parameter.");
      }

      Logger.Info("Search query: {0}", this.Query);

      var hostlogic = LogicFactory.Get<IHostLogic>();
      // Hosts is set to whatever SearchHost returns; no filtering or paging happens here.
      var result = new HostSearchResultList() { Hosts = hostlogic.SearchHost(Query) };
      return result;
    }
  }
}
