/*
 * Pairs an initiator key/value with its ID type, which defaults to port WWN.
 */
using System.Collections.Generic;
using ZenvoNor.WBEM;

namespace ZenvoNor.Provider.Smis
{
    public class InitiatorData
    {
        public KeyValuePair<string, string> Initiator;
        public IDType IDType = IDType.PortWWN;
    }
}
