/*
 * Remotable object that writes text sent by a remote caller to this process's console.
 */
using System;

namespace MireZa.Performance
{
    public class RemoteConsole : MarshalByRefObject
    {
        /// --------------------------------------------------
        /// <summary>
        /// 引数で渡された文字列をコンソールへ書き出す関数です。
        /// </summary>
        /// <param name="line">コンソールへ出したい文字列</param>
        /// --------------------------------------------------

        public void WriteLine(string line)
        {
            Console.Write(line);
        }

    }
}
