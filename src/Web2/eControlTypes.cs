/*
 * Lists form field control kinds for Web2. It has no Datetime, so its members after Date carry
 * different numbers from the Web enum's.
 */
namespace eMIS.Web2
{
    /// <summary>
    /// 表单字段的控件类型
    /// </summary>
    public enum eControlTypes
    {
        TextBox,
        Label,
        Link,
        Combox,
        Select,
        Date,
        HiddenField,
        TextArea,
        FileUpload,
        FileUploadToDb,
        FileUpload2,
        Added
    }
}
