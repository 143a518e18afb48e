/*
 * Builds fixed column layouts for WinForms DataGridView controls, so that a data source bound
 * later shows known fields under readable headers. Each public layout method clears the grid's
 * columns and then adds new ones in display order through three private helpers. The helpers
 * create a text, check box or combo box column whose Name and DataPropertyName are both set to the
 * field name. Most layouts also switch AutoGenerateColumns off so that only the listed fields
 * appear. No method binds data itself; the caller sets the DataSource.
 * DatagridviewColumnWidthAdaptation then sizes whatever columns and rows the grid holds when it is
 * called.
 */
using System.Data;
using System.Windows.Forms;

namespace DordaVik.FormSetter {
    /// <summary>
    /// Has no fields, so one instance can serve any number of grids, and each call changes only the
    /// grid passed in. The column helpers are private, so code outside reaches only the per-screen
    /// layout methods and the width adjuster.
    /// </summary>
    class GridViewSetter {
        /// <summary>
        /// 增加表格列集合
        /// </summary>
        void AddDGVColumn(DataGridView dgv, string headerText, string dataPropertyName, int width = 120)
        {
            // Name and DataPropertyName both get the field name, so other code can find the column
            // with dgv.Columns[field], and binding fills it from the property or DataTable column
            // of that exact name. A field the source lacks leaves the column unbound and empty.
            // Every caller in this class passes a width, so the 120 default is not reached here.
            DataGridViewColumn Cb = new DataGridViewTextBoxColumn();
            Cb.HeaderText = headerText;
            Cb.Width = width;
            Cb.DataPropertyName = dataPropertyName;
            Cb.Name = dataPropertyName;
            // Columns.Add appends, so the left-to-right order on screen is the order of the calls
            // in each layout method.
            dgv.Columns.Add(Cb);
        }
        /// <summary>
        /// 设置表格列复选框列
        /// </summary>
        void AddDGVCheckBoxColumn(DataGridView dgv, string headerText, string dataPropertyName, int width = 120)
        {
            // Same steps as AddDGVColumn, but the cell is a check box. No TrueValue, FalseValue or
            // ThreeState is set, so the bound field must hold values the cell can read as a
            // boolean. The layouts use this column only for UseFlag.
            DataGridViewColumn Cb = new DataGridViewCheckBoxColumn();
            Cb.HeaderText = headerText;
            Cb.Width = width;
            Cb.DataPropertyName = dataPropertyName;
            Cb.Name = dataPropertyName;
            dgv.Columns.Add(Cb);
        }
        /// <summary>
        /// 设置表格列下拉框列
        /// </summary>
        void AddDGVComboxColumn(DataTable dt, DataGridView dgv, string headerText, string dataPropertyName, int width = 120)
        {
            // Builds a lookup column: the cell keeps the row's raw value from the bound field but
            // shows matching text taken from dt. A bound value that has no match among dt's id
            // values makes the grid raise its DataError event for that cell.
            DataGridViewComboBoxColumn Cb = new DataGridViewComboBoxColumn();
            Cb.DataSource = dt;
            Cb.HeaderText = headerText;
            Cb.Width = width;
            Cb.DataPropertyName = dataPropertyName;
            Cb.Name = dataPropertyName;
            // DisplayMember and ValueMember are fixed names, so any table passed as dt needs a
            // descripts column with the display text and an id column whose values match the bound
            // field.
            Cb.DisplayMember = "descripts";
            Cb.ValueMember = "id";
            dgv.Columns.Add(Cb);
        }
        #region  配置表格
        /// <summary>
        /// 接口维护
        /// </summary>
        /// <param name="dt">医院数据</param>
        public void SetHeaderTextOfInterfaceMaintain(DataTable dt, DataGridView dgv)
        {
            // Clearing first makes repeated calls rebuild the layout instead of appending to it.
            // This layout leaves AutoGenerateColumns as the grid already has it. With the default
            // of true, binding can add columns for source fields that have no column here. The
            // first column is the only combo box column in the class, and it needs the hospital
            // table passed as dt.
            dgv.Columns.Clear();
            AddDGVComboxColumn(dt, dgv, "医院ID", "HospitalDr", 200);
            AddDGVColumn(dgv, "编码", "InterfaceID", 200);
            AddDGVColumn(dgv, "名称", "InterfaceName", 200);
            AddDGVColumn(dgv, "中心编码", "HospitalNO", 120);
            AddDGVColumn(dgv, "医院等级", "HospitalLevel", 120);
            AddDGVColumn(dgv, "中心网址", "CenterURL", 120);
            AddDGVColumn(dgv, "中心网址2", "CenterURL2", 120);
            AddDGVColumn(dgv, "对应DLL名称", "DLLName", 120);
            AddDGVColumn(dgv, "区划代码", "AreaCode", 120);
            // Check box column, so UseFlag values must read as booleans; see AddDGVCheckBoxColumn.
            AddDGVCheckBoxColumn(dgv, "使用标志", "UseFlag", 100);
        }
        /// <summary>
        /// 通用目录药品
        /// </summary>
        public void SetHeaderTextOfDrug(DataGridView dgv)
        {
            // Sixteen columns for the general drug catalog. Like SetHeaderTextOfInterfaceMaintain,
            // it does not touch AutoGenerateColumns. Bound names must match the source exactly,
            // including UnitOfPackag as spelled. SetHeaderTextOfPreparation,
            // SetHeaderTextOfMedicalService and SetHeaderTextOfMaterials reuse most of these field
            // names, with small changes in order, width and the Manufacturers column.
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "编码", "Code", 300);
            AddDGVColumn(dgv, "名称", "Name", 300);
            AddDGVColumn(dgv, "批准文号", "ApprovalNO", 200);
            AddDGVColumn(dgv, "剂型", "DosageFormCode", 120);
            AddDGVColumn(dgv, "剂型名称", "DosageFormName", 120);
            AddDGVColumn(dgv, "规格", "Specification", 120);
            AddDGVColumn(dgv, "厂家", "Manufacturers", 120);
            AddDGVColumn(dgv, "包装单位", "UnitOfPackag", 100);
            AddDGVColumn(dgv, "计价单位", "UnitOfValuation", 100);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 100);
            AddDGVCheckBoxColumn(dgv, "使用标志", "UseFlag", 100);
            AddDGVColumn(dgv, "特殊药品标志", "SpecialFlag", 120);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "限制标志", "LimitFlag", 120);
            AddDGVColumn(dgv, "限制范围", "LimitRange", 120);
            // VersionNO is the last column here; later layouts that reuse these field names also
            // end with it.
            AddDGVColumn(dgv, "版本号", "VersionNO", 120);
        }
        /// <summary>
        /// 中心交易日志-设置列
        /// </summary>
        public void SetHeaderTextOfCenterLog(DataGridView dgv)
        {
            // Auto-generation is switched off before clearing, so after binding the grid shows
            // exactly these fourteen columns. Field names are lower case with underscores (msgid,
            // infno, psn_no and so on), unlike the PascalCase catalog layouts, so the source has
            // to expose them in that form.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "报文ID", "msgid", 200);
            AddDGVColumn(dgv, "交易编号", "infno", 80);
            AddDGVColumn(dgv, "医保编号", "psn_no", 200);
            AddDGVColumn(dgv, "交易时间", "inf_time", 200);
            AddDGVColumn(dgv, "参保地", "insuplc_admdvs", 100);
            AddDGVColumn(dgv, "就医地", "mdtrtarea_admvs", 100);
            // inparam and outparam start at 120 pixels. A later call to
            // DatagridviewColumnWidthAdaptation can widen them to fit their content.
            AddDGVColumn(dgv, "入参", "inparam", 120);
            AddDGVColumn(dgv, "出参", "outparam", 120);
            AddDGVColumn(dgv, "操作员", "opter", 80);
            AddDGVColumn(dgv, "有效标志", "validflag", 60);
            AddDGVColumn(dgv, "接收系统编码", "recer_sys_code", 60);
            AddDGVColumn(dgv, "设备编号", "dev_no", 200);
            AddDGVColumn(dgv, "医疗机构编码", "fixmedins_code", 150);
            AddDGVColumn(dgv, "医疗机构名称", "fixmedins_name", 300);
        }
        /// <summary>
        /// 中心登记查询
        /// </summary>
        public void SetHeaderTextOfRegister(DataGridView dgv)
        {
            // Seventeen columns. Most fields are PascalCase, but med_type, insuplc_admdvs,
            // mdtrtarea_admvs and msgid are lower case with underscores. The source must use both
            // forms exactly as written, including CancleRegDate as spelled.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "HIS就诊号", "AdmID", 80);
            AddDGVColumn(dgv, "姓名", "Pat_Name", 80);
            AddDGVColumn(dgv, "医保编号", "PersonalNO", 300);
            AddDGVColumn(dgv, "医保登记号", "InsuRegID", 250);
            AddDGVColumn(dgv, "中心登记时间", "RegDate", 200);
            AddDGVColumn(dgv, "发生时间", "OccurTime", 200);
            AddDGVColumn(dgv, "险种", "InsuType", 80);
            AddDGVColumn(dgv, "凭证类型", "Cert_Type", 60);
            AddDGVColumn(dgv, "凭证编号", "Cert_NO", 250);
            AddDGVColumn(dgv, "医疗类别", "med_type", 60);
            AddDGVColumn(dgv, "参保地", "insuplc_admdvs", 60);
            AddDGVColumn(dgv, "就医地", "mdtrtarea_admvs", 60);
            AddDGVColumn(dgv, "登记状态", "RegState", 60);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 60);
            AddDGVColumn(dgv, "类型", "Type", 60);
            AddDGVColumn(dgv, "取消登记时间", "CancleRegDate", 200);
            AddDGVColumn(dgv, "报文ID", "msgid", 250);
        }
        /// <summary>
        /// 签到信息
        /// </summary>
        public void SetHeaderTextOfSign(DataGridView dgv)
        {
            // Ten columns. HospitalDr here is a plain text column that shows the raw value, unlike
            // the combo lookup used for the same field name in SetHeaderTextOfInterfaceMaintain.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医院代码", "HospitalDr", 100);
            AddDGVColumn(dgv, "接口类型", "InterfaceDr", 100);
            AddDGVColumn(dgv, "操作员编号", "OperatorNO", 120);
            AddDGVColumn(dgv, "操作员姓名", "OperatorName", 120);
            AddDGVColumn(dgv, "签到日期", "SignDate", 140);
            AddDGVColumn(dgv, "MAC", "Mac", 170);
            AddDGVColumn(dgv, "IP", "IP", 100);
            AddDGVColumn(dgv, "签到流水号", "SignNo", 130);
            AddDGVColumn(dgv, "Division", "Division", 100);
            AddDGVColumn(dgv, "操作时间", "CreateTime", 180);
        }
        /// <summary>
        /// 获取限制使用药品目录信息
        /// </summary>
        public void SetHeaderTextOfRestrictedDrugsInfo(DataGridView dgv){
            // From here on most layouts clear the columns before switching auto-generation off,
            // while others use the reverse order. Both give the same grid, because nothing is
            // bound between the two steps.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            // Cnt is the first column, so the count sits to the left of the drug identity fields.
            AddDGVColumn(dgv, "申请数", "Cnt", 80);
            AddDGVColumn(dgv, "Code", "medCode", 95);
            AddDGVColumn(dgv, "品名", "medDesc", 200);
            AddDGVColumn(dgv, "批准文号", "approvalNum", 200);
            AddDGVColumn(dgv, "规格", "medSpec", 180);
            AddDGVColumn(dgv, "单位", "medUnitDesc", 50);
            AddDGVColumn(dgv, "说明", "tipDesc", 500);
            AddDGVColumn(dgv, "备注", "negotiationTipDesc", 120);
        }
        /// <summary>
        /// Fourteen columns. Two of them share the same header text but bind PersonalNO and
        /// InsuCode. Because Name carries the field, code has to address them by field name, not by
        /// header.
        /// </summary>
        public void SetHeaderTextOfReferralDrugsInfo(DataGridView dgv){
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 120);
            AddDGVColumn(dgv, "患者姓名", "PatientName", 95);
            AddDGVColumn(dgv, "医保编码", "PersonalNO", 200);
            AddDGVColumn(dgv, "证件号码", "CertNo", 200);
            AddDGVColumn(dgv, "医师代码", "InsuDrCode", 180);
            AddDGVColumn(dgv, "申请医师", "HISCode", 180);
            AddDGVColumn(dgv, "开始日期", "BeginDate", 180);
            AddDGVColumn(dgv, "结束日期", "EndDate", 180);
            AddDGVColumn(dgv, "待遇申报明细流水号", "RecordDr", 50);
            AddDGVColumn(dgv, "医保编码", "InsuCode", 65);
            AddDGVColumn(dgv, "医保名称", "InsuName", 50);
            // OccurDateTime gets 500 pixels, while RecordDr and InsuName get only 50. Widths are
            // fixed until the user or DatagridviewColumnWidthAdaptation changes them.
            AddDGVColumn(dgv, "操作时间", "OccurDateTime", 500);
            AddDGVColumn(dgv, "接口ID", "Interface_Dr", 60);
            AddDGVColumn(dgv, "记录ID", "ID", 60);
        }
        /// <summary>
        /// 获取医保中药饮片目录List
        /// </summary>
        /// <param name="dgv">dgv</param>
        public void SetHeaderTextOfChineseMedicine(DataGridView dgv)
        {
            // Uses the shared catalog field names for different meanings. The single or compound
            // flag reads DosageFormCode, the medicinal part reads DosageFormName, the quality
            // grade reads CategoryCode, the herb year reads CategoryName and the safe dose reads
            // Specification. Editing a header never changes which value appears; only the field
            // name argument decides that.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 200);
            AddDGVColumn(dgv, "名称", "Name", 500);
            AddDGVColumn(dgv, "单复方标志", "DosageFormCode", 200);
            AddDGVColumn(dgv, "药用部位", "DosageFormName", 300);
            AddDGVColumn(dgv, "质量等级", "CategoryCode", 200);
            AddDGVColumn(dgv, "中草药年份", "CategoryName", 200);
            AddDGVColumn(dgv, "安全计量", "Specification", 200);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
        }
        /// <summary>
        /// 获取医保中成药制剂目录List
        /// </summary>
        /// <param name="dgv">dgv</param>
        public void SetHeaderTextOfPreparation(DataGridView dgv)
        {
            // Fifteen columns on the shared catalog names. UpdateTime is placed fourth here,
            // earlier than in SetHeaderTextOfDrug, and there is no Manufacturers column.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 300);
            AddDGVColumn(dgv, "名称", "Name", 300);
            AddDGVColumn(dgv, "批准文号", "ApprovalNO", 200);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "剂型", "DosageFormCode", 100);
            AddDGVColumn(dgv, "剂型名称", "DosageFormName", 120);
            AddDGVColumn(dgv, "规格", "Specification", 120);
            AddDGVColumn(dgv, "包装单位", "UnitOfPackag", 100);
            AddDGVColumn(dgv, "计价单位", "UnitOfValuation", 100);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 100);
            // The single check box column in this layout, bound to UseFlag like the other catalog
            // grids.
            AddDGVCheckBoxColumn(dgv, "使用标志", "UseFlag", 100);
            AddDGVColumn(dgv, "特殊药品标志", "SpecialFlag", 120);
            AddDGVColumn(dgv, "限制标志", "LimitFlag", 100);
            AddDGVColumn(dgv, "限制范围", "LimitRange", 120);
            AddDGVColumn(dgv, "版本号", "VersionNO", 120);
        }
        /// <summary>
        /// 肿瘤形态学
        /// </summary>
        public void SetHeaderTextOfTumorMorphology(DataGridView dgv)
        {
            // Shared catalog names again carry other meanings. The record number reads Code, the
            // morphology ID reads Name, the tumour or cell type code reads Connotation, and the
            // data creation and data update times read CategoryCode and CategoryName. A separate
            // UpdateTime column follows them.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "唯一记录号", "Code", 300);
            AddDGVColumn(dgv, "肿瘤形态学ID", "Name", 200);
            AddDGVColumn(dgv, "肿瘤/细胞类型代码", "Connotation", 200);
            AddDGVColumn(dgv, "形态学分类代码", "DosageFormCode", 200);
            AddDGVColumn(dgv, "形态学分类", "DosageFormName", 200);
            AddDGVColumn(dgv, "数据创建时间", "CategoryCode", 200);
            AddDGVColumn(dgv, "数据更新时间", "CategoryName", 200);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "版本号", "VersionNO", 200);
            AddDGVColumn(dgv, "版本号名称", "VersionName", 400);
        }
        /// <summary>
        /// 中医疾病诊断分类与代码
        /// </summary>
        public void GetChineseDiagnoseJsonByTxt(DataGridView dgv)
        {
            // Only sets up columns; nothing is read or parsed here. Two columns share the disease
            // category name header but bind Name and CategoryName, so they are told apart only by
            // field name.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "中医疾病诊断ID", "Code", 300);
            AddDGVColumn(dgv, "疾病分类名称", "Name", 200);
            // LocateCode and LocateName appear in this layout and in GetTCMSyndromeJsonByTxt,
            // where they hold the department or syndrome category code and name.
            AddDGVColumn(dgv, "科别类目代码", "LocateCode", 200);
            AddDGVColumn(dgv, "科别类目名称", "LocateName", 300);
            AddDGVColumn(dgv, "专科系统分类目代码", "DosageFormCode", 200);
            AddDGVColumn(dgv, "专科系统分类目名称", "DosageFormName", 300);
            AddDGVColumn(dgv, "疾病分类代码", "CategoryCode", 200);
            AddDGVColumn(dgv, "疾病分类名称", "CategoryName", 300);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "版本号", "VersionNO", 200);
            AddDGVColumn(dgv, "版本号名称", "VersionName", 400);
        }
        /// <summary>
        /// 中医证候分类与代码
        /// </summary>
        public void GetTCMSyndromeJsonByTxt(DataGridView dgv)
        {
            // Eleven columns with the same field names and widths as GetChineseDiagnoseJsonByTxt;
            // only the headers differ. The syndrome category name header also appears twice, once
            // over Name and once over LocateName.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "中医证候ID", "Code", 300);
            AddDGVColumn(dgv, "证候类目名称", "Name", 200);
            AddDGVColumn(dgv, "证候类目代码", "LocateCode", 200);
            AddDGVColumn(dgv, "证候类目名称", "LocateName", 300);
            AddDGVColumn(dgv, "证候属性代码", "DosageFormCode", 200);
            AddDGVColumn(dgv, "证候属性", "DosageFormName", 300);
            AddDGVColumn(dgv, "证候分类代码", "CategoryCode", 200);
            AddDGVColumn(dgv, "证候分类名称", "CategoryName", 300);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "版本号", "VersionNO", 200);
            AddDGVColumn(dgv, "版本号名称", "VersionName", 400);
        }
        /// <summary>
        /// 民族药品目录
        /// </summary>
        public void GetEthnicMedicineJsonByTxt(DataGridView dgv)
        {
            // Forty-seven columns, all 200 pixels wide except the first. Field names follow the
            // short underscore style of the source (med_list_codg, alis, tabo, stog and others).
            // They must be kept exactly as written, because a field that does not match simply
            // stays empty.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;          
            AddDGVColumn(dgv, "医疗目录编码", "med_list_codg", 300);
            AddDGVColumn(dgv, "药品商品名", "drug_prodname", 200);
            AddDGVColumn(dgv, "通用名编号", "genname_codg", 200);
            AddDGVColumn(dgv, "药品通用名", "drug_genname", 300);
            AddDGVColumn(dgv, "民族药种类", "ethdrug_type", 200);
            AddDGVColumn(dgv, "化学名称", "chemname", 300);
            AddDGVColumn(dgv, "别名", "alis", 200);
            AddDGVColumn(dgv, "英文名称", "eng_name", 200);
            AddDGVColumn(dgv, "剂型", "dosform", 200);
            AddDGVColumn(dgv, "每次用量", "each_dos", 200);
            AddDGVColumn(dgv, "使用频次", "used_frqu", 200);
            AddDGVColumn(dgv, "国家药品编号", "nat_drug_no", 200);
            AddDGVColumn(dgv, "用法", "used_mtd", 200);
            AddDGVColumn(dgv, "成分", "ing", 200);
            AddDGVColumn(dgv, "性状", "chrt", 200);
            AddDGVColumn(dgv, "不良反应", "defs", 200);
            AddDGVColumn(dgv, "禁忌", "tabo", 200);
            AddDGVColumn(dgv, "注意事项", "mnan", 200);
            AddDGVColumn(dgv, "贮藏", "stog", 200);
            AddDGVColumn(dgv, "药品规格", "drug_spec", 200);
            AddDGVColumn(dgv, "计价单位类型", "prcunt_type", 200);
            AddDGVColumn(dgv, "非处方药标志", "otc_flag", 200);
            AddDGVColumn(dgv, "包装材质", "pacmatl", 200);
            AddDGVColumn(dgv, "包装规格", "pacspec", 200);
            AddDGVColumn(dgv, "最小使用单位", "min_useunt", 200);
            AddDGVColumn(dgv, "最小销售单位", "min_salunt", 200);
            AddDGVColumn(dgv, "说明书", "manl", 200);
            AddDGVColumn(dgv, "给药途径", "rute", 200);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            AddDGVColumn(dgv, "药理分类", "pham_type", 200);
            AddDGVColumn(dgv, "备注", "memo", 200);
            AddDGVColumn(dgv, "包装数量", "pac_cnt", 200);
            AddDGVColumn(dgv, "最小计量单位", "min_unt", 200);
            AddDGVColumn(dgv, "最小包装数量", "min_pac_cnt", 200);
            AddDGVColumn(dgv, "最小包装单位", "min_pacunt", 200);
            AddDGVColumn(dgv, "最小制剂单位", "min_prepunt", 200);
            AddDGVColumn(dgv, "药品有效期", "drug_expy", 200);
            AddDGVColumn(dgv, "功能主治", "efcc_atd", 200);
            AddDGVColumn(dgv, "最小计价单位", "min_prcunt", 200);
            // The wubi and pinyin lookup code fields use the same names in
            // GetMedInsuCatalogJsonByTxt.
            AddDGVColumn(dgv, "五笔助记码", "wubi", 200);
            AddDGVColumn(dgv, "拼音助记码", "pinyin", 200);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 200);
            AddDGVColumn(dgv, "唯一记录号", "rid", 200);
            AddDGVColumn(dgv, "数据创建时间", "crte_time", 200);
            AddDGVColumn(dgv, "数据更新时间", "updt_time", 200);
            AddDGVColumn(dgv, "创建人", "crter_id", 200);
        }
        /// <summary>
        /// 查询医保目录信息
        /// </summary>
        public void GetMedInsuCatalogJsonByTxt(DataGridView dgv)
        {
            // Twenty-eight columns. The trailing block from vali_flag through poolarea_no covers
            // the record flag, record id, creator, operator, their times and institutions, and the
            // pooling area. Much of it recurs under the same field names in the correspondence,
            // fixed price, self-pay and clearing apply layouts below.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "医保目录编码", "hilist_code", 300);
            AddDGVColumn(dgv, "医保目录名称", "hilist_name", 200);
            AddDGVColumn(dgv, "参保机构医保区划", "insu_admdvs", 150);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            AddDGVColumn(dgv, "医疗收费项目类别", "med_chrgitm_type", 180);
            AddDGVColumn(dgv, "收费项目等级", "chrgitm_lv", 180);
            AddDGVColumn(dgv, "限制使用标志", "lmt_used_flag", 180);
            AddDGVColumn(dgv, "目录类别", "list_type", 150);
            AddDGVColumn(dgv, "医疗使用标志", "med_use_flag", 150);
            AddDGVColumn(dgv, "生育使用标志", "matn_used_flag", 150);
            AddDGVColumn(dgv, "医保目录使用类别", "hilist_use_type", 180);
            AddDGVColumn(dgv, "限复方使用类型", "lmt_cpnd_type", 150);
            AddDGVColumn(dgv, "五笔助记码", "wubi", 180);
            AddDGVColumn(dgv, "拼音助记码", "pinyin", 180);
            AddDGVColumn(dgv, "备注", "memo", 200);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 200);
            AddDGVColumn(dgv, "唯一记录号", "rid", 200);
            AddDGVColumn(dgv, "更新时间", "updt_time", 200);
            AddDGVColumn(dgv, "创建人", "crter_id", 200);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 200);
            AddDGVColumn(dgv, "创建时间", "crte_time", 200);
            AddDGVColumn(dgv, "创建机构", "crte_optins_no", 200);
            AddDGVColumn(dgv, "经办人", "opter_id", 200);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 200);
            AddDGVColumn(dgv, "经办时间", "opt_time", 200);
            AddDGVColumn(dgv, "经办机构", "optins_no", 150);
            AddDGVColumn(dgv, "统筹区", "poolarea_no", 150);
        }
        /// <summary>
        /// 查询医保目录对照信息JSON文件解析
        /// </summary>
        public void GetMedInsuCorrespondencJsonByTxt(DataGridView dgv)
        {
            // Nineteen columns: the two catalog codes, list type, region and date range, followed
            // by the same trailing block as GetMedInsuCatalogJsonByTxt.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "医疗目录编码", "med_list_codg", 200);
            AddDGVColumn(dgv, "医保目录编码", "hilist_code", 200);
            AddDGVColumn(dgv, "目录类别", "list_type", 150);
            AddDGVColumn(dgv, "参保机构医保区划", "insu_admdvs", 150);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            AddDGVColumn(dgv, "备注", "memo", 300);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 200);
            AddDGVColumn(dgv, "唯一记录号", "rid", 200);
            AddDGVColumn(dgv, "更新时间", "updt_time", 200);
            AddDGVColumn(dgv, "创建人", "crter_id", 200);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 200);
            AddDGVColumn(dgv, "创建时间", "crte_time", 200);
            AddDGVColumn(dgv, "创建机构", "crte_optins_no", 200);
            AddDGVColumn(dgv, "经办人", "opter_id", 200);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 200);
            AddDGVColumn(dgv, "经办时间", "opt_time", 200);
            AddDGVColumn(dgv, "经办机构", "optins_no", 150);
            AddDGVColumn(dgv, "统筹区", "poolarea_no", 150);
        }
        /// <summary>
        /// 查询定点医疗机构对照信息
        /// </summary>
        public void GetMedInstCorrespondencJsonByTxt(DataGridView dgv)
        {
            // Twenty-eight columns. The institution's own catalog code and name come before the
            // medical catalog code, and the same trailing block closes the row.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "定点医药机构编号", "fixmedins_code", 200);
            AddDGVColumn(dgv, "定点医药机构目录编号", "medins_list_codg", 200);
            AddDGVColumn(dgv, "定点医药机构目录名称", "medins_list_name", 200);
            AddDGVColumn(dgv, "参保机构医保区划", "insu_admdvs", 200);
            AddDGVColumn(dgv, "目录类别", "list_type", 200);
            AddDGVColumn(dgv, "医疗目录编码", "med_list_codg", 200);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            AddDGVColumn(dgv, "批准文号", "aprvno", 200);
            AddDGVColumn(dgv, "剂型", "dosform", 200);
            AddDGVColumn(dgv, "除外内容", "exct_cont", 200);
            AddDGVColumn(dgv, "项目内涵", "item_cont", 200);
            AddDGVColumn(dgv, "计价单位", "prcunt", 200);
            AddDGVColumn(dgv, "规格", "spec", 200);
            AddDGVColumn(dgv, "包装规格", "pacspec", 200);
            AddDGVColumn(dgv, "备注", "memo", 200);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 200);
            AddDGVColumn(dgv, "唯一记录号", "rid", 200);
            AddDGVColumn(dgv, "更新时间", "updt_time", 200);
            AddDGVColumn(dgv, "创建人", "crter_id", 200);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 200);
            AddDGVColumn(dgv, "创建时间", "crte_time", 200);
            AddDGVColumn(dgv, "创建机构", "crte_optins_no", 200);
            AddDGVColumn(dgv, "经办人", "opter_id", 200);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 200);
            AddDGVColumn(dgv, "经办时间", "opt_time", 200);
            AddDGVColumn(dgv, "经办机构", "optins_no", 150);
            AddDGVColumn(dgv, "统筹区", "poolarea_no", 150);
        }
        /// <summary>
        /// 查询医保定额信息JSON解析
        /// </summary>
        public void GetMedInsuFixedPriceJsonByTxt(DataGridView dgv)
        {
            // Twenty columns with widths set per field rather than the mostly uniform 200 of the
            // catalog layouts. tabname sits between optins_no and poolarea_no in the trailing
            // block.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "医保目录编码", "hilist_code", 300);
            AddDGVColumn(dgv, "医保目录限价类型", "hilist_lmtpric_type", 200);
            AddDGVColumn(dgv, "医保目录超限处理方式", "overlmt_dspo_way", 200);
            AddDGVColumn(dgv, "参保机构医保区划", "insu_admdvs", 200);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            // The price ceiling shows as the bound value's text. No column in this class sets a
            // format or alignment, so amounts appear in their default string form.
            AddDGVColumn(dgv, "医保目录定价上限金额", "hilist_pric_uplmt_amt", 200);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 100);
            AddDGVColumn(dgv, "唯一记录号", "rid", 300);
            AddDGVColumn(dgv, "更新时间", "updt_time", 180);
            AddDGVColumn(dgv, "创建人", "crter_id", 110);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 150);
            AddDGVColumn(dgv, "创建时间", "crte_time", 180);
            AddDGVColumn(dgv, "创建机构", "crte_optins_no", 150);
            AddDGVColumn(dgv, "经办人", "opter_id", 110);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 150);
            AddDGVColumn(dgv, "经办时间", "opt_time", 180);
            AddDGVColumn(dgv, "经办机构", "optins_no", 150);
            AddDGVColumn(dgv, "表名", "tabname", 180);
            AddDGVColumn(dgv, "统筹区", "poolarea_no", 150);
        }
        /// <summary>
        /// 查询医保自付比例信息JSON解析
        /// </summary>
        public void GetMedInsuFirstPayProportionJsonByTxt(DataGridView dgv)
        {
            // Twenty columns. The layout mirrors GetMedInsuFixedPriceJsonByTxt: the self-pay
            // person type, self-pay type and ratio replace the price limit fields, and tabname
            // again comes before poolarea_no.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "医保目录编码", "hilist_code", 220);
            AddDGVColumn(dgv, "医保目录自付比例人员类别", "selfpay_prop_psn_type", 210);
            AddDGVColumn(dgv, "目录自付比例类别", "selfpay_prop_type", 180);
            AddDGVColumn(dgv, "参保机构医保区划", "insu_admdvs", 150);
            AddDGVColumn(dgv, "开始日期", "begndate", 180);
            AddDGVColumn(dgv, "结束日期", "enddate", 180);
            AddDGVColumn(dgv, "自付比例", "selfpay_prop", 110);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 110);
            AddDGVColumn(dgv, "唯一记录号", "rid", 250);
            AddDGVColumn(dgv, "更新时间", "updt_time", 180);
            AddDGVColumn(dgv, "创建人", "crter_id", 100);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 150);
            AddDGVColumn(dgv, "创建时间", "crte_time", 180);
            AddDGVColumn(dgv, "创建机构", "crte_optins_no", 200);
            AddDGVColumn(dgv, "经办人", "opter_id", 200);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 150);
            AddDGVColumn(dgv, "经办时间", "opt_time", 180);
            AddDGVColumn(dgv, "经办机构", "optins_no", 150);
            AddDGVColumn(dgv, "表名", "tabname", 180);
            AddDGVColumn(dgv, "统筹区", "poolarea_no", 150);
        }
        /// <summary>
        /// 获取定点医药机构信息
        /// </summary>
        public void GetMedicalInstitutionJsonByTxt(DataGridView dgv)
        {
            // Six columns. As in SetHeaderTextOfDrug, AutoGenerateColumns is left unchanged, so a
            // bound source with more fields can show extra columns.
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "定点医药机构编号", "fixmedins_code", 180);
            AddDGVColumn(dgv, "定点医药机构名称", "fixmedins_name", 400);
            AddDGVColumn(dgv, "统一社会信用代码", "uscc", 200);
            AddDGVColumn(dgv, "定点医疗服务机构类型", "fixmedins_type", 200);
            AddDGVColumn(dgv, "医院等级", "hosp_lv", 100);
            AddDGVColumn(dgv, "除外内容", "exp_content", 200);
        }
        /// <summary>
        /// 医保字典
        /// </summary>
        public void SetHeaderTextOfDictionary(DataGridView dgv)
        {
            // Six columns. CreateDate and CreateTime are separate text columns, so the date and
            // time appear as the source gives them, with no formatting applied.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "大类", "insuCode", 120);
            AddDGVColumn(dgv, "编码", "code", 120);
            AddDGVColumn(dgv, "名称", "descripts", 500);
            AddDGVColumn(dgv, "查找码", "pinyinSearchCode", 200);
            AddDGVColumn(dgv, "更新日期", "CreateDate", 150);
            AddDGVColumn(dgv, "更新时间", "CreateTime", 150);
        }
        /// <summary>
        /// 医疗服务项目
        /// </summary>
        public void SetHeaderTextOfMedicalService(DataGridView dgv)
        {
            // Fifteen columns on the shared catalog field names. Compared with SetHeaderTextOfDrug
            // there is no Manufacturers column and UnitOfPackag is 120 wide.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 300);
            AddDGVColumn(dgv, "名称", "Name", 300);
            AddDGVColumn(dgv, "批准文号", "ApprovalNO", 200);
            AddDGVColumn(dgv, "剂型", "DosageFormCode", 120);
            AddDGVColumn(dgv, "剂型名称", "DosageFormName", 120);
            AddDGVColumn(dgv, "规格", "Specification", 120);
            AddDGVColumn(dgv, "包装单位", "UnitOfPackag", 120);
            AddDGVColumn(dgv, "计价单位", "UnitOfValuation", 100);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 100);
            AddDGVCheckBoxColumn(dgv, "使用标志", "UseFlag", 100);
            AddDGVColumn(dgv, "特殊药品标志", "SpecialFlag", 120);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "限制标志", "LimitFlag", 100);
            AddDGVColumn(dgv, "限制范围", "LimitRange", 120);
            AddDGVColumn(dgv, "版本号", "VersionNO", 120);
        }
        /// <summary>
        /// 耗材
        /// </summary>
        public void SetHeaderTextOfMaterials(DataGridView dgv)
        {
            // Sixteen columns, the same set as SetHeaderTextOfDrug. Only some widths differ:
            // DosageFormCode, UnitOfPackag, UnitOfValuation, LimitFlag and LimitRange.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 300);
            AddDGVColumn(dgv, "名称", "Name", 300);
            AddDGVColumn(dgv, "批准文号", "ApprovalNO", 200);
            AddDGVColumn(dgv, "剂型", "DosageFormCode", 100);
            AddDGVColumn(dgv, "剂型名称", "DosageFormName", 120);
            AddDGVColumn(dgv, "规格", "Specification", 120);
            AddDGVColumn(dgv, "厂家", "Manufacturers", 120);
            AddDGVColumn(dgv, "包装单位", "UnitOfPackag", 120);
            AddDGVColumn(dgv, "计价单位", "UnitOfValuation", 120);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 100);
            AddDGVCheckBoxColumn(dgv, "使用标志", "UseFlag", 100);
            AddDGVColumn(dgv, "特殊药品标志", "SpecialFlag", 120);
            AddDGVColumn(dgv, "更新时间", "UpdateTime", 180);
            AddDGVColumn(dgv, "限制标志", "LimitFlag", 100);
            AddDGVColumn(dgv, "限制范围", "LimitRange", 100);
            AddDGVColumn(dgv, "版本号", "VersionNO", 120);
        }
        /// <summary>
        /// 疾病与诊断
        /// </summary>
        public void SetHeaderTextOfDiagnose(DataGridView dgv)
        {
            // Only Code and Name. SetAdmdvsData builds the same two fields with different widths.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 200);
            AddDGVColumn(dgv, "名称", "Name", 500);
        }
        /// <summary>
        /// 配置表格List(医院对应医保目录)
        /// </summary>
        public void SetHeaderTextOfMapping_HisDirectory(DataGridView dgv)
        {
            // Ten columns pairing hospital items with centre items. tind comes first at 50 pixels.
            // flag shows the mapping state as text. pprovalNo and ManfDesc must match the source
            // as spelled.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "序号", "tind", 50);
            AddDGVColumn(dgv, "医院编码", "itemCode", 300);
            AddDGVColumn(dgv, "医院名称", "itemDesc", 500);
            AddDGVColumn(dgv, "中心编码", "insuCode", 300);
            AddDGVColumn(dgv, "中心名称", "insuName", 500);
            AddDGVColumn(dgv, "对照状态", "flag", 120);
            AddDGVColumn(dgv, "规格", "spec", 200);
            AddDGVColumn(dgv, "单位", "itemUnitDesc", 70);
            AddDGVColumn(dgv, "批准文号", "pprovalNo", 200);
            AddDGVColumn(dgv, "厂家", "ManfDesc", 120);
        }
        /// <summary>
        /// 配置表格 结算记录
        /// </summary>
        public void SetHeaderTextOfSettlList(DataGridView dgv)
        {
            // Thirty-two columns, nearly all 120 wide. Amount fields are plain text columns, so
            // sums show as the bound values convert to text, with no number format or right
            // alignment.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "商保支付标志", "CommercialRenFlag", 120);
            AddDGVColumn(dgv, "商保支付金额", "CommercialReimamt", 120);
            AddDGVColumn(dgv, "参保地", "insuplc_admdvs", 120);
            AddDGVColumn(dgv, "结算编号", "SettlementID", 200);
            AddDGVColumn(dgv, "就诊号", "MdtrtID", 200);
            AddDGVColumn(dgv, "姓名", "PatientName", 120);
            AddDGVColumn(dgv, "险种", "InsuranceType", 120);
            AddDGVColumn(dgv, "人员类别", "PersonType", 120);
            AddDGVColumn(dgv, "结算时间", "SettlementTime", 120);
            AddDGVColumn(dgv, "医疗类别", "MedicalType", 120);
            AddDGVColumn(dgv, "总金额", "Sumamt", 120);
            AddDGVColumn(dgv, "自付金额", "OwnPayAmount", 120);
            AddDGVColumn(dgv, "起付线", "ActualPayDeductible", 120);
            AddDGVColumn(dgv, "超限金额", "OverLimitAmount", 120);
            AddDGVColumn(dgv, "先行自付", "PreSelfPayAmount", 120);
            AddDGVColumn(dgv, "政策范围内金额", "InPolicyRangeAmount", 120);
            AddDGVColumn(dgv, "公务员补助金额", "CivilserviceAllowancePay", 120);
            AddDGVColumn(dgv, "大病补助金额", "SeriousIllnessPay", 120);
            AddDGVColumn(dgv, "大额补助金额", "LargeExpensesSupplementPay", 120);
            AddDGVColumn(dgv, "医疗救助金额", "MedicalAssistPay", 120);
            AddDGVColumn(dgv, "医院承担金额", "HospitalPartAmount", 120);
            AddDGVColumn(dgv, "其他支出金额", "OtherPay", 120);
            AddDGVColumn(dgv, "基金支付金额", "FundPaySumamt", 120);
            AddDGVColumn(dgv, "个人支付金额", "PersonPaySumamt", 120);
            AddDGVColumn(dgv, "现金支付金额", "PersonCashPay", 120);
            AddDGVColumn(dgv, "账户余额", "Balance", 120);
            AddDGVColumn(dgv, "共济账户支付金额", "AccountMutualAidAmount", 120);
            AddDGVColumn(dgv, "清算机构", "ClearingOrgan", 120);
            AddDGVColumn(dgv, "清算方式", "ClearingWay", 120);
            AddDGVColumn(dgv, "清算类型", "ClearingType", 120);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 120);
            AddDGVColumn(dgv, "就诊类型", "admType", 120);
        }
        /// <summary>
        /// 配置表格 对账
        /// </summary>
        public void SetHeaderTextOfCheck(DataGridView dgv)
        {
            // Eight columns of reconciliation totals, bound to the lower-case underscore field
            // names plus Interface_dr.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医疗费总额", "medfee_sumamt", 150);
            AddDGVColumn(dgv, "基金支付总额", "fund_pay_sumamt", 200);
            AddDGVColumn(dgv, "个人账户支付金额", "acct_pay", 200);
            AddDGVColumn(dgv, "定点医药机构结算笔数", "fixmedins_setl_cnt", 280);
            AddDGVColumn(dgv, "清算类别", "clr_type", 100);
            AddDGVColumn(dgv, "接口ID", "Interface_dr", 80);
            AddDGVColumn(dgv, "结算经办机构", "setl_optins", 180);
            AddDGVColumn(dgv, "险种", "insutype", 100);
        }
        /// <summary>
        /// 配置表格 清算
        /// </summary>
        public void SetHeaderTextOfClearing(DataGridView dgv)
        {
            // Nine columns of clearing totals. fund_appy_sum and medfee_sumamt also appear in
            // SetHeaderTextOfQueryClearApply under the same names.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "清算经办机构", "clr_optins", 120);
            AddDGVColumn(dgv, "医疗费总额", "medfee_sumamt", 80);
            AddDGVColumn(dgv, "基金支付总额", "fund_appy_sum", 200);
            AddDGVColumn(dgv, "医保认可费用总额", "med_sumfee", 300);
            AddDGVColumn(dgv, "现金支付金额", "cash_payamt", 300);
            AddDGVColumn(dgv, "个人账户支付金额", "acct_pay", 300);
            AddDGVColumn(dgv, "清算人次", "psntime", 100);
            AddDGVColumn(dgv, "清算方式", "clr_way", 120);
            AddDGVColumn(dgv, "清算类别", "clr_type", 120);
        }
        /// <summary>
        /// 配置表格 医保反馈的清算数据
        /// </summary>
        public void SetHeaderTextOfClearingData(DataGridView dgv)
        {
            // Seventeen PascalCase columns for the clearing data returned from the centre. ApplyID
            // is the clearing ID column and InsuBusinessID the transaction code column.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "接口ID", "InterfaceDr", 80);
            AddDGVColumn(dgv, "清算ID", "ApplyID", 200);
            AddDGVColumn(dgv, "发生时间", "OccurTime", 200);
            AddDGVColumn(dgv, "清算类别", "ClrType", 200);
            AddDGVColumn(dgv, "清算方式", "ClrWay", 100);
            AddDGVColumn(dgv, "清算年月", "ClearYearMonth", 100);
            AddDGVColumn(dgv, "清算人次", "PersonTime", 120);
            AddDGVColumn(dgv, "总金额", "Sumamt", 120);
            AddDGVColumn(dgv, "医保认可金额", "MedAcceptSumamt", 120);
            AddDGVColumn(dgv, "基金支付金额", "FundPay", 120);
            AddDGVColumn(dgv, "现金支付金额", "CashPay", 120);
            AddDGVColumn(dgv, "账户支付金额", "AccountPay", 120);
            AddDGVColumn(dgv, "开始时间", "Begndate", 120);
            AddDGVColumn(dgv, "截止时间", "Enddate", 120);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 120);
            AddDGVColumn(dgv, "经办人", "Operator", 120);
            AddDGVColumn(dgv, "交易码", "InsuBusinessID", 120);

        } 
        /// <summary>
        /// 异地人员费用审核
        /// </summary>
        public void SetHeaderTextOfOthPlcCheck(DataGridView dgv)
        {
            // Nine columns. PersonnelNO, AccountPaySumamt, SettlementTime, BillType, MdtrtID and
            // SettlementID reuse the field names of SetHeaderTextOfHisSettlRec.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "人员姓名", "PatientName", 120);
            AddDGVColumn(dgv, "人员编号", "PersonnelNO", 200);
            AddDGVColumn(dgv, "医疗费总额", "Sumamt", 180);
            AddDGVColumn(dgv, "基金支付总额", "FundPaySumamt", 200);
            AddDGVColumn(dgv, "个人账户支付", "AccountPaySumamt", 200);
            AddDGVColumn(dgv, "就诊结算时间", "SettlementTime", 300);
            AddDGVColumn(dgv, "交易类型", "BillType", 100);
            AddDGVColumn(dgv, "就诊顺序号", "MdtrtID", 200);
            AddDGVColumn(dgv, "结算流水号", "SettlementID", 200);
        }
        /// <summary>
        /// 清算申请查询
        /// </summary>
        public void SetHeaderTextOfQueryClearApply(DataGridView dgv)
        {
            // Forty-one columns, most 200 wide. Some headers contain spaces before "ID", which
            // changes only the text shown, not the binding.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "机构费用清算 ID", "fee_clr_id", 120);
            AddDGVColumn(dgv, "机构清算申请事件 ID", "clr_appy_evt_id", 200);
            AddDGVColumn(dgv, "定点医药机构编号", "fixmedins_code", 180);
            AddDGVColumn(dgv, "定点医药机构名称", "fixmedins_name", 200);
            AddDGVColumn(dgv, "定点医疗服务机构类型", "fixmedins_type", 200);
            AddDGVColumn(dgv, "定点归属医保区划", "fix_blng_admdvs", 300);
            AddDGVColumn(dgv, "财务经办机构", "fin_optins", 100);
            AddDGVColumn(dgv, "清算经办机构", "clr_optins", 200);
            AddDGVColumn(dgv, "险种类型", "insutype", 200);
            AddDGVColumn(dgv, "清算类别", "clr_type", 200);
            AddDGVColumn(dgv, "清算类别二级分类", "clr_type_lv2", 200);
            AddDGVColumn(dgv, "清算年月", "clr_ym", 200);
            AddDGVColumn(dgv, "清算人次", "clr_psntime", 200);
            AddDGVColumn(dgv, "医疗费总额", "medfee_sumamt", 200);
            AddDGVColumn(dgv, "医保认可费用总额", "hi_agre_sumfee", 200);
            AddDGVColumn(dgv, "基金申报总额", "fund_appy_sum", 200);
            AddDGVColumn(dgv, "应拨付金额", "dfr_amt", 200);
            AddDGVColumn(dgv, "扣款总金额", "det_sumamt", 200);
            AddDGVColumn(dgv, "预留保证金总额", "dpst_sumamt", 200);
            AddDGVColumn(dgv, "总控扣款总金额", "Sumamt_det_sumamt", 200);
            AddDGVColumn(dgv, "实际拨付金额", "act_dfr_amt", 200);
            AddDGVColumn(dgv, "现金支付金额", "cash_payamt", 200);
            AddDGVColumn(dgv, "个人账户支出", "acct_pay", 200);
            AddDGVColumn(dgv, "开始日期", "begndate", 200);
            AddDGVColumn(dgv, "结束日期", "enddate", 200);
            AddDGVColumn(dgv, "有效标志", "vali_flag", 200);
            AddDGVColumn(dgv, "数据唯一记录号", "rid", 200);
            AddDGVColumn(dgv, "数据更新时间", "updt_time", 200);
            AddDGVColumn(dgv, "创建人 ID", "crter_id", 200);
            AddDGVColumn(dgv, "创建人姓名", "crter_name", 200);
            AddDGVColumn(dgv, "数据创建时间", "crte_time", 200);
            AddDGVColumn(dgv, "创建机构编号", "crte_optins_no", 200);
            AddDGVColumn(dgv, "经办人ID", "opter_id", 200);
            AddDGVColumn(dgv, "经办人姓名", "opter_name", 200);
            AddDGVColumn(dgv, "经办时间", "opt_time", 200);
            AddDGVColumn(dgv, "经办机构编号", "optins_no", 200);
            AddDGVColumn(dgv, "统筹区编号", "poolarea_no", 200);
            AddDGVColumn(dgv, "清算状态", "clr_stas", 200);
            AddDGVColumn(dgv, "复核状态", "rchk_flag", 200);
            AddDGVColumn(dgv, "周期类型", "cycl_type", 200);
            AddDGVColumn(dgv, "周期段", "cycl_seg", 200);

        }
        /// <summary>
        /// 清算方式
        /// </summary>
        public void SetHeaderTextOfClearMode(DataGridView dgv)
        {
            // Three columns: the region, clearing month and cycle type fields.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "定点医疗归属地区划", "admdvs", 80);
            AddDGVColumn(dgv, "清算年月", "clr_ym", 200);
            AddDGVColumn(dgv, "周期类型", "cycl_type", 200);
        }
        /// <summary>
        /// HIS结算记录
        /// </summary>
        public void SetHeaderTextOfHisSettlRec(DataGridView dgv)
        {
            // Eleven columns of HIS-side settlement records, all PascalCase. AdmID is the only
            // field that identifies the HIS visit.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "就诊ID", "AdmID", 80);
            AddDGVColumn(dgv, "医保登记号", "MdtrtID", 200);
            AddDGVColumn(dgv, "结算ID", "SettlementID", 200);
            AddDGVColumn(dgv, "医保个人编号", "PersonnelNO", 200);
            AddDGVColumn(dgv, "姓名", "PatientName", 100);
            AddDGVColumn(dgv, "结算时间", "SettlementTime", 180);
            AddDGVColumn(dgv, "总费用", "Sumamt", 120);
            AddDGVColumn(dgv, "账户支付", "AccountPaySumamt", 80);
            AddDGVColumn(dgv, "现金支付", "PersonCashPay", 80);
            AddDGVColumn(dgv, "有效标志", "ValidFlag", 80);
            AddDGVColumn(dgv, "单据类型", "BillType", 80);
        }
        /// <summary>
        /// 中心结算记录
        /// </summary>
        public void SetHeaderTextOfDgvCenterSetlRec(DataGridView dgv)
        {
            // Eleven columns. This layout does not set AutoGenerateColumns, so with the grid's
            // default of true, binding can add columns for source fields that have no column here.
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "序号", "sn", 50);
            AddDGVColumn(dgv, "个人编号", "psn_no", 200);
            AddDGVColumn(dgv, "医保就诊号", "mdtrt_id", 200);
            AddDGVColumn(dgv, "结算ID", "setl_id", 200);
            AddDGVColumn(dgv, "报文ID", "msgid", 200);
            // stmt_rslt gets only 50 pixels, enough for a short result code but narrow for longer
            // text.
            AddDGVColumn(dgv, "结果", "stmt_rslt", 50);
            AddDGVColumn(dgv, "退费结算标志", "refd_setl_flag", 120);
            AddDGVColumn(dgv, "备注", "memo", 200);
            AddDGVColumn(dgv, "总费用", "medfee_sumamt", 120);
            AddDGVColumn(dgv, "基金支付", "fund_pay_sumamt", 120);
            AddDGVColumn(dgv, "账户支付", "acct_pay", 120);
        }
        /// <summary>
        /// 行政区划
        /// </summary>
        public void SetAdmdvsData(DataGridView dgv)
        {
            // Two columns, Code and Name, in the same shape as SetHeaderTextOfDiagnose.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "编码", "Code", 150);
            AddDGVColumn(dgv, "名称", "Name", 300);
        }
        /// <summary>
        /// 医保住院人员信息列表
        /// </summary>
        public void SetHeaderTextOfMedInsuHosPerInfo(DataGridView dgv)
        {
            // Nineteen columns. Naming styles are mixed: Adm_Dr has an underscore, insuplcAdmdvs
            // is camelCase, sZTSM is used as it stands, and the rest are PascalCase. Each must
            // match the source exactly.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "HIS住院号", "InHospNo", 120);
            AddDGVColumn(dgv, "HIS就诊号", "Adm_Dr", 120);
            AddDGVColumn(dgv, "医保住院号", "MdtrtID", 120);
            AddDGVColumn(dgv, "姓名", "PatientName", 120);
            AddDGVColumn(dgv, "年龄", "Age", 120);
            AddDGVColumn(dgv, "性别", "Gend", 120);
            AddDGVColumn(dgv, "参保地", "insuplcAdmdvs", 120);
            AddDGVColumn(dgv, "身份证号", "PsnCertNO", 350);
            AddDGVColumn(dgv, "现住址", "Address", 500);
            AddDGVColumn(dgv, "单位或地址", "EmpName", 500);
            AddDGVColumn(dgv, "医保类型", "PsnType", 300);
            AddDGVColumn(dgv, "病人部门名称", "AdmInDepName", 350);
            AddDGVColumn(dgv, "床号", "AdmBed", 120);
            AddDGVColumn(dgv, "入院诊断", "MainDiagName", 400);
            AddDGVColumn(dgv, "床位医生", "AttendDoctorNO", 350);
            AddDGVColumn(dgv, "门诊医生", "ChiefPhyDocName", 350);
            AddDGVColumn(dgv, "入院登记人姓名", "OpertName", 350);
            AddDGVColumn(dgv, "入院登记时间", "RegDate", 350);
            AddDGVColumn(dgv, "状态", "sZTSM", 350);
        }
        /// <summary>
        /// 查询住院结算费用信息明细
        /// </summary>
        public void SetHeaderTextOfSettltMentFeelDetailInfo(DataGridView dgv)
        {
            // Seventeen columns. Name here binds the patient's name, while the catalog layouts use
            // Name for the item name. A source shared between these grids would fill both columns
            // from the same field.
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            AddDGVColumn(dgv, "HIS目录编码", "HISCode", 120);
            AddDGVColumn(dgv, "HIS目录名称", "HISName", 120);
            AddDGVColumn(dgv, "医保目录编码", "MedInsuNO", 120);
            AddDGVColumn(dgv, "超限价金额", "OverLimitAmount", 350);
            AddDGVColumn(dgv, "全自费金额", "FullOwnPayAmount", 400);
            AddDGVColumn(dgv, "数量", "Count", 120);
            AddDGVColumn(dgv, "单价", "Price", 120);
            AddDGVColumn(dgv, "总金额", "Sumamt", 120);
            AddDGVColumn(dgv, "医保目录类别", "MedicalChargeItemType", 350);
            AddDGVColumn(dgv, "目录等级名称", "ChargeItemLevelName", 500);
            AddDGVColumn(dgv, "自付比例", "SelfPayProp", 500);
            AddDGVColumn(dgv, "定价上限金额", "UpLimitAmount", 300);
            AddDGVColumn(dgv, "符合政策范围金额", "InScopeAmount", 120);
            AddDGVColumn(dgv, "先行自付金额", "PreSelfPayAmount", 350);
            AddDGVColumn(dgv, "限制使用标志", "LimitUsedFlag", 350);
            AddDGVColumn(dgv, "患者姓名", "Name", 120);
            AddDGVColumn(dgv, "HIS就诊号", "AdmDr", 120);
        }
        /// <summary>
        /// 查询HIS登记信息
        /// </summary>
        public void SetHeaderTextOfHISRegister(DataGridView dgv)
        {
            // Nine columns. The fields are camelCase with a lower-case first letter (id, patID,
            // admID and so on), unlike the PascalCase HIS settlement layout.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "ID", "id", 80);
            AddDGVColumn(dgv, "就诊PatID", "patID", 300);
            AddDGVColumn(dgv, "就诊AdmID", "admID", 300);
            AddDGVColumn(dgv, "姓名", "patName", 80);
            AddDGVColumn(dgv, "性别", "patSex", 300);
            AddDGVColumn(dgv, "接诊科室", "loc", 250);
            AddDGVColumn(dgv, "接诊医生", "doc", 250);
            AddDGVColumn(dgv, "接诊时间", "dateTime", 250);
            AddDGVColumn(dgv, "处方编号", "prescNo", 250);
        }
        /// <summary>
        /// 查询HIS处方费用
        /// </summary>
        public void SetHeaderTextOfHISPrescFee(DataGridView dgv)
        {
            // Sixteen camelCase columns. medDesc is only 80 pixels wide, while most of the others
            // are 250.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "名称", "medDesc", 80);
            AddDGVColumn(dgv, "药品类别", "medCat", 300);
            AddDGVColumn(dgv, "通用名", "drugGenname", 300);
            AddDGVColumn(dgv, "剂型名称", "drugDosform", 80);
            AddDGVColumn(dgv, "规格", "drugSpec", 300);
            AddDGVColumn(dgv, "用法编码", "medcWayCodg", 250);
            AddDGVColumn(dgv, "用法名称", "medcWayDscr", 250);
            AddDGVColumn(dgv, "数量", "drugCnt", 250);
            AddDGVColumn(dgv, "药品剂量单位", "drugDosunt", 250);
            AddDGVColumn(dgv, "总量", "drugTotlcnt", 250);
            AddDGVColumn(dgv, "总量单位", "drugTotlcntEmp", 250);
            AddDGVColumn(dgv, "剂量", "sinDoscnt", 250);
            AddDGVColumn(dgv, "剂量单位", "sinDosunt", 250);
            AddDGVColumn(dgv, "使用频次编码", "usedFrquCodg", 250);
            AddDGVColumn(dgv, "使用频次名称", "usedFrquName", 250);
            AddDGVColumn(dgv, "医院审批标志", "hospApprFlag", 250);
        }
        /// <summary>
        /// 处方上传-医保业务表-通小窗
        /// </summary>
        public void SetHeaderTextOfPresUploadInfo(DataGridView dgv)
        {
            // Twenty-four columns. RxStasName is bound twice: once as the status column second
            // from the left and again near the end. Both show the same value and share one Name,
            // so a lookup by that name cannot tell them apart.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "记录ID", "ID", 80);
            AddDGVColumn(dgv, "状态", "RxStasName", 80);
            AddDGVColumn(dgv, "医保就诊ID", "MdtrtID", 200);
            AddDGVColumn(dgv, "HIS就诊号", "Adm_Dr", 200);
            AddDGVColumn(dgv, "医保处方编号", "HiRxno", 180);
            AddDGVColumn(dgv, "处方追溯码", "RxTraceCode", 300);
            AddDGVColumn(dgv, "姓名", "PatnName", 250);
            AddDGVColumn(dgv, "证件号码", "Certno", 250);
            AddDGVColumn(dgv, "医疗机构编号", "FixmedinsCode", 250);
            AddDGVColumn(dgv, "开方医保医师代码", "DrCode", 250);
            AddDGVColumn(dgv, "证件类型", "PsnCertType", 250);
            AddDGVColumn(dgv, "开方医师姓名", "PrscDrName", 250);
            AddDGVColumn(dgv, "审方药师科室名称", "PharDeptName", 250);
            AddDGVColumn(dgv, "审方药师姓名", "PharName", 250);
            AddDGVColumn(dgv, "医疗机构药师审方时间", "PharChkTime", 250);
            AddDGVColumn(dgv, "发生时间", "OccurTime", 250);
            AddDGVColumn(dgv, "医保处方状态编码", "RxStasCodg", 250);
            AddDGVColumn(dgv, "医保处方状态名称", "RxStasName", 250);
            AddDGVColumn(dgv, "撤销医师的医保医师代码", "UndrCode", 250);
            AddDGVColumn(dgv, "撤销医师姓名", "UndoDrName", 250);
            AddDGVColumn(dgv, "撤销医师证件类型", "UndoDrCertType", 250);
            AddDGVColumn(dgv, "撤销医师证件号码", "UndoDrCertno", 250);
            AddDGVColumn(dgv, "撤销原因描述", "UndoRea", 250);
            AddDGVColumn(dgv, "撤销时间", "UndoTime", 250);
        }
        /// <summary>
        /// 处方上传-医保业务表-大窗
        /// </summary>
        public void SetHeaderTextOfPresUploadProcessInfo(DataGridView dgv)
        {
            // Same first sixteen columns as SetHeaderTextOfPresUploadInfo, but the status column
            // binds Upload instead of RxStasName and there are no undo columns. The closing
            // RxStasName column is therefore the only one bound to that field here.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "记录ID", "ID", 80);
            AddDGVColumn(dgv, "状态", "Upload", 80);
            AddDGVColumn(dgv, "医保就诊ID", "MdtrtID", 200);
            AddDGVColumn(dgv, "HIS就诊号", "Adm_Dr", 200);
            AddDGVColumn(dgv, "医保处方编号", "HiRxno", 180);
            AddDGVColumn(dgv, "处方追溯码", "RxTraceCode", 300);
            AddDGVColumn(dgv, "姓名", "PatnName", 250);
            AddDGVColumn(dgv, "证件号码", "Certno", 250);
            AddDGVColumn(dgv, "医疗机构编号", "FixmedinsCode", 250);
            AddDGVColumn(dgv, "开方医保医师代码", "DrCode", 250);
            AddDGVColumn(dgv, "证件类型", "PsnCertType", 250);
            AddDGVColumn(dgv, "开方医师姓名", "PrscDrName", 250);
            AddDGVColumn(dgv, "审方药师科室名称", "PharDeptName", 250);
            AddDGVColumn(dgv, "审方药师姓名", "PharName", 250);
            AddDGVColumn(dgv, "医疗机构药师审方时间", "PharChkTime", 250);
            AddDGVColumn(dgv, "发生时间", "OccurTime", 250);
            AddDGVColumn(dgv, "医保处方状态名称", "RxStasName", 250);
        }
        /// <summary>
        /// 处方审核结果-医保业务表-大窗
        /// </summary>
        public void SetHeaderTextOfPresPresAuditResults(DataGridView dgv)
        {
            // Seven audit result columns in camelCase (hiRxno, rxChkStasCodg and so on), not the
            // PascalCase HiRxno of the upload layouts.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医保处方编号", "hiRxno", 100);
            AddDGVColumn(dgv, "处方审核状态代码", "rxChkStasCodg", 100);
            AddDGVColumn(dgv, "处方审核状态", "rxChkStasName", 200);
            AddDGVColumn(dgv, "处方审核意见", "rxChkOpnn", 180);
            AddDGVColumn(dgv, "处方审核时间", "rxChkTime", 300);
            AddDGVColumn(dgv, "医保药师姓名", "pharName", 80);
            AddDGVColumn(dgv, "医保药师代码", "pharCode", 200);
        }
        /// <summary>
        /// 处方数据上传-医保核查处方结果-大窗
        /// </summary>
        public void SetHeaderTextOfPresPresCheckInfo(DataGridView dgv)
        {
            // Fourteen columns, mostly PascalCase. prscDrName starts with a lower-case letter, and
            // binding needs that exact name.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "HIS处方号", "HospRxno", 80);
            AddDGVColumn(dgv, "医保处方号", "HiRxno", 80);
            AddDGVColumn(dgv, "医保就诊ID", "MdtrtId", 100);
            AddDGVColumn(dgv, "人员名称", "PatnName", 200);
            AddDGVColumn(dgv, "人员证件类型", "PsnCertType", 100);
            AddDGVColumn(dgv, "证件号码", "Certno", 100);
            AddDGVColumn(dgv, "医疗类别", "MedType", 70);
            AddDGVColumn(dgv, "住院/门诊号", "IptOtpNo", 70);
            AddDGVColumn(dgv, "开方科室名称", "PrscDeptName", 70);
            AddDGVColumn(dgv, "开方医师姓名", "prscDrName", 70);
            AddDGVColumn(dgv, "就诊时间", "MdtrtTime", 70);
            AddDGVColumn(dgv, "主诊断代码", "MaindiagCode", 70);
            AddDGVColumn(dgv, "主诊断名称", "MaindiagName", 70);
            AddDGVColumn(dgv, "医疗费总额", "MedfeeSumamt", 70);
        }
        /// <summary>
        /// 处方数据上传-处方信息-大窗 
        /// </summary>
        public void SetHeaderTextOfPresDataInfo(DataGridView dgv)
        {
            // Ten prescription summary columns, all camelCase. Most are 70 pixels wide.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医保处方号", "hiRxno", 80);
            AddDGVColumn(dgv, "定点医疗机构编号", "fixmedinsCode", 100);
            AddDGVColumn(dgv, "定点医疗机构名称", "fixmedinsName", 200);
            AddDGVColumn(dgv, "长期处方标志", "longRxFlag", 100);
            AddDGVColumn(dgv, "开方时间", "prscTime", 100);
            AddDGVColumn(dgv, "医保处方状态名称", "rxStasName", 70);
            AddDGVColumn(dgv, "处方类别名称", "rxTypeName", 70);
            AddDGVColumn(dgv, "医保处方使用状态名称", "rxUsedStasName", 70);
            AddDGVColumn(dgv, "处方有效天数", "valiDays", 70);
            AddDGVColumn(dgv, "有效截止时间", "valiEndTime", 70);
        }
        /// <summary>
        /// 处方数据上传-处方明细记录-大窗
        /// </summary>
        public void SetHeaderTextOfPresDetlListInfo(DataGridView dgv)
        {
            // Thirty-six columns, nearly all 70 pixels wide. Long headers and values are cramped
            // until DatagridviewColumnWidthAdaptation or the user widens them.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医疗目录编码", "medListCodg", 80);
            AddDGVColumn(dgv, "定点医药机构目录编号", "fixmedinsHilistId", 100);
            AddDGVColumn(dgv, "医疗机构制剂标志", "hospPrepFlag", 200);
            AddDGVColumn(dgv, "处方项目分类代码", "rxItemTypeCode", 100);
            AddDGVColumn(dgv, "处方项目分类名称", "rxItemTypeName", 100);
            AddDGVColumn(dgv, "中药类别名称", "tcmdrugTypeName", 70);
            AddDGVColumn(dgv, "中药类别代码", "tcmdrugTypeCode", 70);
            AddDGVColumn(dgv, "草药脚注", "tcmherbFoote", 70);
            AddDGVColumn(dgv, "药物类型代码", "mednTypeCode", 70);
            AddDGVColumn(dgv, "药物类型", "mednTypeName", 70);
            AddDGVColumn(dgv, "主要用药标志", "mainMedcFlag", 70);
            AddDGVColumn(dgv, "加急标志", "urgtFlag", 70);
            AddDGVColumn(dgv, "基本药物标志", "basMednFlag", 70);
            AddDGVColumn(dgv, "是否进口药品", "impDrugFlag", 70);
            AddDGVColumn(dgv, "药品商品名", "drugProdname", 70);
            AddDGVColumn(dgv, "通用名编码", "gennameCodg", 70);
            AddDGVColumn(dgv, "药品通用名", "drugGenname", 70);
            AddDGVColumn(dgv, "药品剂型", "drugDosform", 70);
            AddDGVColumn(dgv, "药品规格", "drugSpec", 70);            
            AddDGVColumn(dgv, "生厂厂家", "prdrName", 70);
            AddDGVColumn(dgv, "药品单价", "drugPric", 70);
            AddDGVColumn(dgv, "药品总金额", "drugSumamt", 70);
            AddDGVColumn(dgv, "用药途径代码", "medcWayCodg", 70);
            AddDGVColumn(dgv, "用药途径描述", "medcWayDscr", 70);
            AddDGVColumn(dgv, "用药开始时间", "medcBegntime", 70);
            AddDGVColumn(dgv, "用药结束时间", "medcEndtime", 70);
            AddDGVColumn(dgv, "用药天数", "medcDays", 70);
            AddDGVColumn(dgv, "药品总用药量", "drugCnt", 70);
            AddDGVColumn(dgv, "药品总用药剂量单位", "drugDosunt", 70);
            AddDGVColumn(dgv, "单次用量", "sinDoscnt", 70);
            AddDGVColumn(dgv, "单次剂量单位", "sinDosunt", 70);
            AddDGVColumn(dgv, "使用频次编码", "usedFrquCodg", 70);
            AddDGVColumn(dgv, "使用频次名称", "usedFrquName", 70);
            AddDGVColumn(dgv, "所需药品库存数量", "drugTotlcnt", 70);
            AddDGVColumn(dgv, "所需药品库存单位", "drugTotlcntEmp", 70);
            // Closes on hospApprFlag. SetHeaderTextOfHISPrescFee also shows this field, along with
            // several other drug fields under the same names.
            AddDGVColumn(dgv, "医院审批标志", "hospApprFlag", 70); 
        }
        /// <summary>
        /// 处方数据上传-就诊信息-大窗  
        /// </summary>
        public void SetHeaderTextOfPresOtpinfoInfo(DataGridView dgv)
        {
            // Twenty visit information columns, camelCase except insutype and gend, which are all
            // lower case.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医疗类别", "medType", 80);
            AddDGVColumn(dgv, "住院/门诊号", "iptOpNo", 100);
            AddDGVColumn(dgv, "门诊住院标志", "otpIptFlag", 200);
            AddDGVColumn(dgv, "患者姓名", "patnName", 100);
            AddDGVColumn(dgv, "年龄", "patnAge", 100);
            AddDGVColumn(dgv, "性别", "gend", 70);
            AddDGVColumn(dgv, "过敏史", "algsHis", 70);
            AddDGVColumn(dgv, "险种类型", "insutype", 70);            
            AddDGVColumn(dgv, "开方科室名称", "prscDeptName", 70);
            AddDGVColumn(dgv, "开方医师姓名", "prscDrName", 70);
            AddDGVColumn(dgv, "药师姓名", "pharName", 70);
            AddDGVColumn(dgv, "医疗机构药师审方时间", "pharChkTime", 70);
            AddDGVColumn(dgv, "就诊时间", "mdtrtTime", 70);
            AddDGVColumn(dgv, "病种编码", "diseCodg", 70);
            AddDGVColumn(dgv, "病种名称", "diseName", 70);
            AddDGVColumn(dgv, "是否特殊病种", "spDiseFlag", 70);
            AddDGVColumn(dgv, "主诊断代码", "maindiagCode", 70);
            AddDGVColumn(dgv, "主诊断名称", "maindiagName", 70);
            AddDGVColumn(dgv, "疾病病情描述", "diseCondDscr", 70);
            AddDGVColumn(dgv, "是否初诊", "fstdiagFlag", 70);
        }
        /// <summary>
        /// 处方数据上传-诊断信息-大窗  
        /// </summary>
        public void SetHeaderTextOfPresDiseListInfo(DataGridView dgv)
        {
            // Thirteen diagnosis columns in camelCase, from type and sort order through the
            // traditional medicine disease and symptom fields.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "诊断类别", "diagType", 80);
            AddDGVColumn(dgv, "主诊断标志", "maindiagFlag", 100);
            AddDGVColumn(dgv, "诊断排序号", "diagSrtNo", 200);
            AddDGVColumn(dgv, "诊断代码", "diagCode", 100);
            AddDGVColumn(dgv, "诊断名称", "diagName", 100);
            AddDGVColumn(dgv, "诊断科室", "diagDept", 70);
            AddDGVColumn(dgv, "诊断医生编码", "diagDrNo", 70);
            AddDGVColumn(dgv, "诊断医生姓名", "diagDrName", 70);
            AddDGVColumn(dgv, "诊断时间", "diagTime", 70);
            AddDGVColumn(dgv, "中医病名代码", "tcmDiseCode", 70);
            AddDGVColumn(dgv, "中医病名名称", "tcmDiseName", 70);
            AddDGVColumn(dgv, "中医症候代码", "tcmsympCode", 70);
            AddDGVColumn(dgv, "中医症候", "tcmsymp", 70);
        }
        /// <summary>
        /// 处方数据下载-通用药品目录-小窗
        /// </summary>
        public void SetHeaderTextOfInsuDrugListInfo(DataGridView dgv)
        {
            // Nineteen catalog columns with lower-case underscore names (aprvno, drug_dosform and
            // so on), the same style as GetEthnicMedicineJsonByTxt.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "批准文号", "aprvno", 80);
            AddDGVColumn(dgv, "药品剂型", "drug_dosform", 100);
            AddDGVColumn(dgv, "药品通用名", "drug_genname", 200);
            AddDGVColumn(dgv, "药品商品名", "drug_prodname", 100);
            AddDGVColumn(dgv, "药品规格", "drug_spec", 100);
            AddDGVColumn(dgv, "药品类别", "drug_type", 70);
            AddDGVColumn(dgv, "药品类别名称", "drug_type_name", 70);
            AddDGVColumn(dgv, "医疗机构编码", "fixmedins_code", 70);
            AddDGVColumn(dgv, "通用名编码", "genname_codg", 70);
            AddDGVColumn(dgv, "药品类别编码", "list_type", 70);
            AddDGVColumn(dgv, "医疗目录编码", "med_list_codg", 70);
            AddDGVColumn(dgv, "最小包装数量", "min_pac_cnt", 70);
            AddDGVColumn(dgv, "最小包装单位", "min_pacunt", 70);
            AddDGVColumn(dgv, "最小计价单位", "min_prcunt", 70);
            AddDGVColumn(dgv, "最小制剂单位", "min_prepunt", 70);
            AddDGVColumn(dgv, "生产企业名称", "prodentp_name", 70);
            AddDGVColumn(dgv, "注册剂型", "reg_dosform", 70);
            AddDGVColumn(dgv, "注册名称", "reg_name", 70);
            AddDGVColumn(dgv, "注册规格", "reg_spec", 70);
        }
        /// <summary>
        /// 处方数据下载-医师不合规处方明细查询-大窗
        /// </summary>
        public void SetHeaderTextOfPAIPAVolaItem(DataGridView dgv)
        {
            // A single rule name column with both header strips hidden. No other method in this
            // class sets ColumnHeadersVisible or RowHeadersVisible back to true. A grid given this
            // layout therefore keeps its headers hidden if another layout is applied to it later.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "规则名称", "rule_name", 500);
            dgv.ColumnHeadersVisible = false;
            dgv.RowHeadersVisible = false;
        }
        /// <summary>
        /// 处方数据下载-医师不合规处方明细查询-大窗
        /// </summary>
        public void SetHeaderTextOfPAIPAVolaDetailDtos(DataGridView dgv)
        {
            // Six columns. Only the row header strip is hidden; column headers stay as the grid
            // had them. The same rule about nothing turning the strip back on applies here.
            dgv.AutoGenerateColumns = false;
            dgv.Columns.Clear();
            AddDGVColumn(dgv, "医保就诊号", "mdtrt_id", 200);
            AddDGVColumn(dgv, "违规明细标识", "jrd_id", 300);
            AddDGVColumn(dgv, "处方(医嘱)标识", "rx_id", 120);
            AddDGVColumn(dgv, "HIS就真号", "patn_id", 200);
            AddDGVColumn(dgv, "违规金额", "vola_amt", 200);
            AddDGVColumn(dgv, "违规明细类型", "vola_item_type", 120);
            dgv.RowHeadersVisible = false;
        }
        /// <summary>
        /// 表格宽度自适应
        /// </summary>
        public void DatagridviewColumnWidthAdaptation(DataGridView dgv)
        {
            // Sizes the columns already on the grid. It should run after both a layout method and
            // the data binding, because the measurement only sees rows present at the time of the
            // call.
            int totlewidth = 0;
            // Changing AutoGenerateColumns here neither adds nor removes columns. It only affects
            // binding done later.
            dgv.AutoGenerateColumns = false;
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                // AllCells measures the header and every row of this column once. Rows added
                // afterwards do not resize it through this call, and with many rows the loop costs
                // rows times columns.
                dgv.AutoResizeColumn(i, DataGridViewAutoSizeColumnMode.AllCells);
                totlewidth = totlewidth + dgv.Columns[i].Width;//统计所有列宽度
            }
            // Example: measured widths of 150, 200 and 300 sum to 650. In a 600-pixel grid the
            // first branch runs; in an 800-pixel grid the else branch runs. Size.Width is the
            // whole control, including any row header strip and borders, so the columns have
            // somewhat less room than this number.
            if (totlewidth > dgv.Size.Width)
            {
                // DisplayedCells keeps resizing columns to fit the rows on screen, so widths can
                // change again as the user scrolls.
                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;//按单元格宽度自适应后,当总宽度比dgv.Size大时切换调整方式,否则表格将铺满整个dgv.Size宽
            }
            else
            {
                // Fill applies to columns whose own AutoSizeMode is NotSet, which holds for every
                // column the helpers create, so all of them stretch to share the grid's width.
                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            // Redraws the grid so the new sizing mode shows at once.
            dgv.Refresh();
        }        
        #endregion
    }
}
