/*
 * A list of ints whose ToString joins the values with commas and no trailing separator; 1, 2, 3
 * gives 1,2,3, and an empty set gives an empty string.
 */
using System.Collections.Generic;

namespace ZenbeZa.Structure
{
    /// <summary>
    /// 整形结合定义
    /// </summary>
    public class GIntSet : List<int>
    {
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string strInt = "";

            for (int i = 0; i < Count; i++)
            {
                if (i < Count - 1)
                {
                    strInt += this[i] + ",";
                }
                else
                {
                    strInt += this[i];
                }
            }

            return strInt;
        }
    }
}
