namespace eMIS.Web2
{
    /// <summary>
    /// 静态变量及方法
    /// </summary>
    class Namer
    {
        /// <summary>
        /// splitter field for eMIS to client "alert(''bala bala'')" to server
        /// </summary>
        public const string c_emis_param_header = "_emis_";
        /// <summary>
        /// 操作类型Field 名
        /// </summary>
        public const string c_emis_action_field_name = "_emis_action";
        /// <summary>
        /// 主键内容Field 名
        /// </summary>
        public const string c_emis_keyValue_field_name = "_emis_keyvalue";
        /// <summary>
        /// 分页信息field
        /// </summary>
        public const string c_emis_page_field_name = "_emis_grid_pageindex";

        /// <summary>
        /// 查询操作状态
        /// </summary>
        public const string c_emis_action_select = "select";
        /// <summary>
        /// 删除操作状态
        /// </summary>
        public const string c_emis_action_delete = "delete";
        /// <summary>
        /// 保存操作状态
        /// </summary>
        public const string c_emis_action_save = "save";
        /// <summary>
        /// 编辑状态
        /// </summary>
        public const string c_emis_action_edit = "edit";
        /// <summary>
        /// 添加状态
        /// </summary>
        public const string c_emis_action_add = "add";
        
        /// <summary>
        /// 保存数据函数名(保存指定grid,应传入gridId加以重写该函数)
        /// </summary>
        public const string c_emis_function_name_save = "_save()";
       /// <summary>
       /// 删除数据函数名(删除指定grid,应传入gridId加以重写该函数)
       /// </summary>
        public const string c_emis_function_name_delete = "_delete()";
        /// <summary>
        /// 返回浏览界面函数名(返回指定grid浏览界面,应传入gridId加以重写该函数)
        /// </summary>
        public const string c_emis_function_name_return = "_return()";
        /// <summary>
        /// 添加新数据函数名(开始添加指定grid界面数据,应传入gridId加以重写该函数)
        /// </summary>
        public const string c_emis_function_name_add = "_add()";
        /// <summary>
        /// 编辑数据函数名(开始编辑指定grid界面数据,应传入gridId加以重写该函数)
        /// </summary>
        public const string c_emis_function_name_modify = "_modify()";
        /// <summary>
        /// 重载数据函数名(重载指定grid界面数据,应传入gridId加以重写该函数)
        /// </summary>
        public const string c_emis_function_name_reload = "_reload()";
        /// <summary>
        /// 查询函数名
        /// </summary>
        public const string c_emis_function_name_select = "_select()";
        /// <summary>
        /// 翻页函数名(翻页指定grid界面数据,应传入gridId加以重写该函数),
        /// </summary>
        public const string c_emis_function_name_page = "_page()";
    }
}
