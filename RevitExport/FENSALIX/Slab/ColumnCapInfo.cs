namespace RevitExport.FENSALIX.Slab
{
    /// <summary>
    /// 记录柱帽的详细信息
    /// </summary>
    public class ColumnCapInfo
    {
        public int SectionWidth1 { get; set; }//截面长
        public int SectionWidth2 { get; set; }//截面长
        public int SectionWidth3 { get; set; }//截面长
        public int SectionHeight1 { get; set; }//截面宽
        public int SectionHeight2 { get; set; }//截面宽
        public int SectionHeight3 { get; set; }//截面宽
        public int Height1 { get; set; }//高1
        public int Height2 { get; set; }//高2
    }
}
