namespace ZenvoNor.Provider.Smis
{
   /// <summary>
   /// Types that map to a CIM class expose that class name through this member.
   /// </summary>
   public interface ICIMObject
    {        
        /// <summary>
        /// CIM class name
        /// </summary>
        string CIM_CLASS_NAME
        {
            get;
        }
    }
}
