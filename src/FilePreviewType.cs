/*
 * The file kinds FilePreviewConverter handles; Unknown gets no conversion.
 */
namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 文档预览类型。
    /// </summary>
    public enum FilePreviewType
    {
        Unknown,
        Word,
        Excel,
        PowerPoint,
        Image,
        Pdf,
        Wav
    }
}
