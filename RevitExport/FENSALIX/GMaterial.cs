/*
 * Holds a material's Name alongside an OriginalName, both plain settable strings.
 */
namespace RevitExport.FENSALIX
{
    public class GMaterial
    {
        public string Name { get; set; }
        public string OriginalName { get; set; }
    }
}
