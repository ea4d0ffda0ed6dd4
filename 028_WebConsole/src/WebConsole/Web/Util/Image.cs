/*
 * Serializable holder that pairs a ScenarioImage with a count kept in ReferVMNum.
 */
using System;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// イメージ情報
    /// </summary>
    [Serializable]
    public class Image
    {
        /// <summary>
        /// Backing field for TemplateImage. It is null until it is assigned.
        /// </summary>
        private ScenarioImage TemplateImageField; 

        /// <summary>
        /// Backing field for ReferVMNum. It starts at 0.
        /// </summary>
        private int ReferVMNumField; 
         

        /// <summary>
        /// TemplateImage
        /// </summary>
        public ScenarioImage TemplateImage
        {
            get { return this.TemplateImageField; }
            set { this.TemplateImageField = value; }
        }

        /// <summary>
        /// 参照VM数
        /// </summary>
        public int ReferVMNum
        {
            get { return this.ReferVMNumField; }
            set { this.ReferVMNumField = value; }
        }
    }
}
