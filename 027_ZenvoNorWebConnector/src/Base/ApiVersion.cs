namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// APIのリビジョンを示す列挙型です。
    /// </summary>
    public enum ApiVersion
    {
        #region リビジョン一覧

        /// <summary>
        /// リビジョン2011年09月02日
        /// </summary>
        v20110902 = 20110902 ,

        /// <summary>
        /// リビジョン2012年03月04日
        /// </summary>
        v20120304 = 20120304 ,

        /// <summary>
        /// リビジョン2012年10月20日
        /// </summary>
        v20121020 = 20121020 ,

        /// <summary>
        /// リビジョン2013年04月06日
        /// </summary>
        v20130406 = 20130406,

        /// <summary>
        /// リビジョン2013年10月13日
        /// </summary>
        v20131013 = 20131013 ,

        /// <summary>
        /// リビジョン2014年04月10日
        /// </summary>
        v20140410 = 20140410 ,

        /// <summary>
        /// リビジョン2014年12月25日
        /// </summary>
        v20141225 = 20141225 ,

        /// <summary>
        /// リビジョン2015年12月01日
        /// </summary>
        v20151201 = 20151201 ,

        #endregion

        /// <summary>
        /// 最も古いリビジョンを示します。
        /// </summary>
        Oldest = 20110902 ,

        /// <summary>
        /// 最も新しいリビジョンを示します。
        /// </summary>
        Newest = 20151201 ,
        /// <summary>
        /// API 2.0: the revision of 2013-10-13 (IPv6 address definitions).
        /// </summary>
        v2_0 = v20131013 ,
        /// <summary>
        /// API 3.0: the revision of 2014-04-10 (first-logon commands).
        /// </summary>
        v3_0 = v20140410 ,
    }
}
