/*
 * Builds the access provider for a connection protocol: SSH1 and SSH2 both get one SSH provider
 * set up with the shared SSH timeout and the caller's OS type, and any other protocol raises
 * AccessProviderException.
 */
namespace MireZa.Performance
{
    /// <summary>
    /// アクセス情報取得インスタンスファクトリ
    /// </summary>
    public class AccessProviderFactory
    {
        /// <summary>
        /// プロトコルに従ったAccessProviderのインスタンスを生成して返します。
        /// </summary>
        /// <param name="prt"></param>
        /// <param name="OSType"></param>
        /// <returns></returns>
        public AccessProvider Make(AccessProtocol prt, OSType OSType)
        {
            switch (prt)
            {
                // Both SSH versions share this case, so the protocol version is not passed on to
                // the provider.
                case AccessProtocol.SSH1:
                case AccessProtocol.SSH2:
                    return new SSHProvider(ServiceRegistry.DefaultData.SSHTimeout, OSType);

                default:
                    throw new AccessProviderException(RmServer.ErrIllegalProtocol);            
            }
        }
    }

}
