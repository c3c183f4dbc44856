namespace HrWebUIV92.Public {
    
    
    public partial class DialogInfo {
        
        /// <summary>
        /// btnAdv 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnAdv;
        
        /// <summary>
        /// btnCel 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCel;
        
        /// <summary>
        /// btnOK 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
    }
}
