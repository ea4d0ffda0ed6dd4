/*
 * Declares a logic class that adds nothing but a constructor deferring to LogicBase.
 */
using ZenvoNor.PartBase;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// パーツ情報取得処理
	/// </summary>
	public class PartsLogic : LogicBase, IPartsLogic, ILogic
	{
        public PartsLogic()
            : base()
        {

        }
    }
}
