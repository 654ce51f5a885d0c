/*
 * Lists the control kinds a form field can take; as plain enum members they number 0 to 9 in the
 * order shown.
 */
namespace eMIS.Web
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
        Datetime,
        HiddenField,
        TextArea,
        FileUpload
    }
}
