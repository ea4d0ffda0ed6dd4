/*
 * Measures free memory on a host by running three vmware-cmd resource queries as one command line
 * and parsing the numbers out of their combined output. GetData runs the command through
 * ExecuteCommand and pulls the avail, vmkernel and COS values out with three regexes built once in
 * the constructor. It stores them in _Cur as Available and as Total (vmkernel plus COS). The
 * selected performance index then picks the available amount divided by 1024 or its share of the
 * total in percent, stamped with the command's own time.
 */
using System;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Renci.SshNet.Common;

using MireZa.Client;
using MireZa.JobManagement;

namespace MireZa.Performance
{
    /// <summary>
    /// vSphere5.0以降でのの取得用エクスプローラー
    /// </summary>
    public class EDAVcmdMem : DataAnalyzer
    {
        /// <summary>
        /// コマンド定義
        /// </summary>
        private Regex _RegexAvail;
        private Regex _RegexVmkernel;
        private Regex _RegexCos;

        /// <summary>
        /// 計算に使用するメモリ情報
        /// </summary>
        FreeBData _Cur;
        /// <summary>
        /// コマンド返り値
        /// </summary>
        ExecuteCommandInformantion _CommandData = null;

        #region コンストラクタ
        /// <summary>
        /// 初期化を行います
        /// </summary>
        /// <param name="server">サーバー情報</param>
        public EDAVcmdMem(SvServerNode server      // サーバー情報
                    , PerformanceInformation pfmInf // パフォーマンス情報
                    , LinuxPerformanceInformation pfmInfEntity //情報
            )
            : base(server, pfmInf, pfmInfEntity)
        {
         
            // Each pattern ignores case and captures the digits and dots after an '=' on a line
            // naming the resource, so 'system.mem.avail = 524288' yields 524288.
            _RegexAvail = new Regex("avail.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexVmkernel = new Regex("vmkernel.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexCos = new Regex("COS.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);

            _Cur = null;
        }
        #endregion

        #region オーバーライドメソッド
        /// <summary>
        /// データの取得処理を行います。
        /// </summary>
        /// <returns>取得したデータの値</returns>
        public override RawData GetData()
        {
            _Command = "vmware-cmd -s getresource system.mem.avail;";
            _Command += "vmware-cmd -s getresource system.mem.vmkernel;";
            _Command += "vmware-cmd -s getresource system.mem.COS";
           
             _CommandData = ExecuteCommand(_Command);
            // A null result means no output came back, which is reported as invalid data rather
            // than parsed.
            if (_CommandData == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
            }

            Match matchAvail = _RegexAvail.Match(_CommandData.Output); 
            Match matchVmkernel = _RegexVmkernel.Match(_CommandData.Output);
            Match matchCos = _RegexCos.Match(_CommandData.Output);
            // The total and the percentage need all three values, so one missing value fails the
            // sample and puts the raw output in the message.
            if (!(matchAvail.Success && matchVmkernel.Success && matchCos.Success))
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output, DataAnalyzerErrorType.Client);
            }

            _Cur = new FreeBData();
            // long.Parse rejects a value with a decimal point or one too large for a long, even
            // though the regex accepts dots; any such failure is rethrown as invalid data with the
            // output.
            try
            {
            	/*
            		Total Memory = VMKernel Mem + Total Mem on ESX Console
            		Free Memory = Avail mem on ESX Console
            	 */
            	
            	// TOTAL
	            _Cur.Total = long.Parse(matchVmkernel.Groups[1].Value) + long.Parse(matchCos.Groups[1].Value);
	            //FREE
	            _Cur.Available = long.Parse(matchAvail.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output, DataAnalyzerErrorType.Client);
            }
            float retVal = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)LinuxPerformanceIndex.MEM_AVAIL_KB:
                    retVal = _Cur.Available / 1024f;
                    break;

                case (int)LinuxPerformanceIndex.MEM_AVAIL_PERCENT:
                    // Example: avail 512, vmkernel 1536 and COS 512 give Total 2048 and 512 * 100
                    // / 2048 = 25 percent.
                    retVal = (_Cur.Available * 100f) / _Cur.Total;
                    break;

                // Other indexes fall through and return 0.
                default:
                    // Ignore bug no.307
                    break;
            }
            return new RawData(retVal, _CommandData.DateTime);
        }//GetData()End
        #endregion
    }
}
