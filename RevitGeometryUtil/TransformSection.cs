/*
 * Adds to ElementSection an angle, horizontal and vertical alignment types, and an offset that
 * Clone carries over only for VAtOther, each with a plain getter and setter. Clone builds a new
 * section of the same section type and copies the data each type uses: height and boundary for
 * CstRect, width for CstCircle, boundary for CstPoly.
 */
namespace RevitGeometryUtil
{
    public class TransformSection : ElementSection
    {
        private HorAlignType hat;
        private VertAlignType vat;
        private double otherOffset;
        private double angle;

        public TransformSection Clone()
        {
            TransformSection ts = new TransformSection();

            //copy type
            ts.SetSectionType(this.GetSectionType());

            // Section types without a case here copy no size or boundary data.
            switch (ts.GetSectionType())
            {
                case SectionType.CstRect:
                    {
                        ts.SetHeight(this.GetHeight());
                        ts.m_boundary = this.m_boundary; //copy the same instance
                    }
                    break;
                case SectionType.CstCircle:
                    {
                        ts.SetWidth(this.GetWidth());
                    }
                    break;
                case SectionType.CstPoly:
                    {
                        ts.m_boundary = this.m_boundary;  //copy the same instance
                    }
                    break;
            }

            ts.SetAngle(this.angle);
            ts.SetHorAlignType(this.hat);
            ts.SetVertAlignType(this.vat);
            // otherOffset is copied only for VAtOther; for any other vertical alignment the clone
            // keeps the default 0.
            if (ts.GetVertAlignType() == VertAlignType.VAtOther)
            {
                ts.SetOtherOffset(this.otherOffset);
            }

            return ts;
        }

        public void SetHorAlignType(HorAlignType at)
        {
            this.hat = at;
        }

        public void SetVertAlignType(VertAlignType at)
        {
            this.vat = at;
        }

        public void SetAngle(double dAngle)
        {
            this.angle = dAngle;
        }

        public void SetOtherOffset(double dOffset)
        {
            this.otherOffset = dOffset;
        }

        public double GetAngle()
        {
            return this.angle;
        }

        public double GetOtherOffset()
        {
            return this.otherOffset;
        }

        public HorAlignType GetHorAlignType()
        {
            return this.hat;
        }

        public VertAlignType GetVertAlignType()
        {
            return this.vat;
        }
    }
}
