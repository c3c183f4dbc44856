namespace HRWebUI.MessageCenter {
    
    
    public partial class PreviseCustomCreateRule {
        
        /// <summary>
        /// tbsSelect 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTabStrip tbsSelect;
        
        /// <summary>
        /// txtName 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtName;
        
        /// <summary>
        /// txtComment 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtComment;
        
        /// <summary>
        /// txtRecipients 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtRecipients;
        
        /// <summary>
        /// txtCertificates 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtCertificates;
        
        /// <summary>
        /// txtSender 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtSender;
        
        /// <summary>
        /// txtTitle 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtTitle;
        
        /// <summary>
        /// txtBody 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtBody;
        
        /// <summary>
        /// txtAccessories 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtAccessories;
        
        /// <summary>
        /// txtUnits 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtUnits;
        
        /// <summary>
        /// txtTypeCode 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtTypeCode;
        
        /// <summary>
        /// txtNumPrevise 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtNumPrevise;
        
        /// <summary>
        /// txtAheadNum 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtAheadNum;
        
        /// <summary>
        /// txtNumSpan 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtNumSpan;
        
        /// <summary>
        /// txtAheadDays 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDUpDown txtAheadDays;
        
        /// <summary>
        /// txtDateSpan 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDUpDown txtDateSpan;
        
        /// <summary>
        /// txtStatisticFrequency 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDUpDown txtStatisticFrequency;
        
        /// <summary>
        /// cbxIsSendParty 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox cbxIsSendParty;
        
        /// <summary>
        /// ddlAheadPreviseUnit 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDDropDownList ddlAheadPreviseUnit;
        
        /// <summary>
        /// ddlFreqPreviseUnit 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDDropDownList ddlFreqPreviseUnit;
        
        /// <summary>
        /// ddlDateSpan 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDDropDownList ddlDateSpan;
        
        /// <summary>
        /// txtTableName 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDTextBox txtTableName;
        
        /// <summary>
        /// hdTableId 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTableId;
        
        /// <summary>
        /// hdCategoryId 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCategoryId;
        
        /// <summary>
        /// hdFieldId 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdFieldId;
        
        /// <summary>
        /// hdStartDateTime 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdStartDateTime;
        
        /// <summary>
        /// hdRecipientIds 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRecipientIds;
        
        /// <summary>
        /// hdUnitIds 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUnitIds;
        
        /// <summary>
        /// hdSenderId 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSenderId;
        
        /// <summary>
        /// hdAccessoryIDs 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAccessoryIDs;
        
        /// <summary>
        /// hdCertificateIds 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCertificateIds;
        
        /// <summary>
        /// hdTypeCode 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTypeCode;
        
        /// <summary>
        /// lbSave 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton lbSave;
        
        /// <summary>
        /// lbDelete 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton lbDelete;
        
        /// <summary>
        /// btnOk 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        
        /// <summary>
        /// btnCancel 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        
        /// <summary>
        /// rbnNumPrevise 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButton rbnNumPrevise;
        
        /// <summary>
        /// rbnDatePrevise 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButton rbnDatePrevise;
        
        /// <summary>
        /// numRelation 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDDropDownList numRelation;
        
        /// <summary>
        /// mpHoriz 控件。
        /// </summary>
        protected global::Microsoft.Web.UI.WebControls.MultiPage mpHoriz;
        
        /// <summary>
        /// ltscript 控件。
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal ltscript;
        
        /// <summary>
        /// ddlRelationType 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDDropDownList ddlRelationType;
        
        /// <summary>
        /// hdSchemaID 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaID;
        
        /// <summary>
        /// hdProjectXml 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectXml;
        
        /// <summary>
        /// hdWhereID 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWhereID;
        
        /// <summary>
        /// hdRelationID 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRelationID;
        
        /// <summary>
        /// constr 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden constr;
        
        /// <summary>
        /// hdSchemaSelect 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaSelect;
        
        /// <summary>
        /// hdSchemaSort 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaSort;
        
        /// <summary>
        /// hdSchemaWhere 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaWhere;
        
        /// <summary>
        /// hdSchemaAdvance 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaAdvance;
        
        /// <summary>
        /// hdSchemaStatMode 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaStatMode;
        
        /// <summary>
        /// btnRelationTest 控件。
        /// </summary>
        protected global::Kingdee.ERP.Web.UI.WebControls.KDErpButton btnRelationTest;
        
        /// <summary>
        /// hdIsDelParty 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsDelParty;
    }
}
