/*
 * Section data that adds a rotation angle, horizontal and vertical alignment types and an extra
 * offset to the base ElementSection. Its Clone copies these values according to the section type.
 */
namespace RevitGeometryUtil
{
    public class TransformSection : ElementSection
    {
        /// <summary>
        /// Copies only the size data that matches the section type: height and boundary for
        /// CstRect, width for CstCircle, and boundary for CstPoly. Any other type gets no size
        /// data. The boundary field is assigned directly.
        /// </summary>
        public TransformSection Clone()
        {
            TransformSection res = new TransformSection();
            res.SetSectionType(GetSectionType());
            switch (res.GetSectionType())
            {
                case SectionType.CstRect:
                    res.SetHeight(GetHeight());
                    res.m_boundary = m_boundary;
                    break;
                case SectionType.CstCircle:
                    res.SetWidth(GetWidth());
                    break;
                case SectionType.CstPoly:
                    res.m_boundary = m_boundary;
                    break;
            }
            res.SetAngle(angle);
            res.SetHorAlignType(hat);
            res.SetVertAlignType(vat);
            // The offset is copied only for VAtOther. For any other vertical alignment the clone
            // keeps the default 0.
            if (res.GetVertAlignType() == VertAlignType.VAtOther)
                res.SetOtherOffset(otherOffset);
            return res;
        }

        // methods
        public void SetHorAlignType(HorAlignType at)
        {
            hat = at;
        }

        public void SetVertAlignType(VertAlignType at)
        {
            vat = at;
        }

        public void SetAngle(double dAngle)
        {
            angle = dAngle;
        }

        public void SetOtherOffset(double dOffset)
        {
            otherOffset = dOffset;
        }

        public double GetAngle()
        {
            return angle;
        }

        public double GetOtherOffset()
        {
            return otherOffset;
        }

        public HorAlignType GetHorAlignType()
        {
            return hat;
        }

        public VertAlignType GetVertAlignType()
        {
            return vat;
        }

        private HorAlignType hat;

        private VertAlignType vat;

        private double otherOffset;

        private double angle;
    }
}
