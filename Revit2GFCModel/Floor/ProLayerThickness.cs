/*
 * One thickness rule maps a slash-separated list of type ids and an inclusive Sfrc range to a
 * thickness. TestThickne returns Thickness when both match and -1 otherwise, and
 * FloorModel.TestThickne uses this to pick the first matching rule.
 */
using System;

namespace Revit2GFCModel.Floor
{
    public class ProLayerThickness
    {
        /// <summary>
        /// 保存将涉及到修改厚度对应的处理的type
        /// </summary>
        public string TypeIds
        {
            get;
            set;
        }

        public int MinSfrc
        {
            get;
            set;
        }

        public int MaxSfrc
        {
            get;
            set;
        }
        /// <summary>
        /// 厚度
        /// </summary>
        public int Thickness
        {
            get;
            set;
        }

        public int TestThickne(string sType,int Sfrc)
        {
            if(TestType(sType) && Sfrc >= MinSfrc && Sfrc <= MaxSfrc)
            {
                return Thickness;
            }
            return -1;
        }

        private bool TestType(string sType)
        {
            // Matches whole segments only, so TypeIds "12/34" accepts "34" but not "3"; TypeIds
            // must be set, since it is split directly.
            string[] temp = TypeIds.Split('/');
            for (int i = 0; i < temp.Length; i++)
            {
                if (sType.CompareTo(temp[i]) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
