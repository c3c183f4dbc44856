namespace HRWebUI.Public {
    
    
    public partial class F7SchemaTree {
        
        /// <summary>
        /// imgBtn1 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        
        /// <summary>
        /// imgBtn2 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        
        /// <summary>
        /// kdtreeview 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
    }
}
