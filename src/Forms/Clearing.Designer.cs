namespace DordaVik.Forms
{
    partial class Clearing
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DordaVik.Helper.InvokeHelper invoker = new DordaVik.Helper.InvokeHelper();

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxInterface = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxInsuType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxClrType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSettlOption = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxValid = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dpST = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.dpED = new System.Windows.Forms.DateTimePicker();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnBatchCheck = new System.Windows.Forms.Button();
            this.cbgGroupSet = new Sunny.UI.UICheckBoxGroup();
            this.dgvSettlSummary = new System.Windows.Forms.DataGridView();
            this.cmsSettlSummary = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmHandCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvHisSettlRec = new System.Windows.Forms.DataGridView();
            this.rtbCheckDetailLog = new System.Windows.Forms.RichTextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.cbInterface_2 = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbInsutype_2 = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbClrType_2 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbClrWay_2 = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbSettlOption_2 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cbValid_2 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbOtherPlaceFlag = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.dpST_2 = new System.Windows.Forms.DateTimePicker();
            this.label16 = new System.Windows.Forms.Label();
            this.dpED_2 = new System.Windows.Forms.DateTimePicker();
            this.btnReduceMonth = new System.Windows.Forms.Button();
            this.btnAddMonth = new System.Windows.Forms.Button();
            this.btnQueryClrSum = new System.Windows.Forms.Button();
            this.dgvClearingSum = new System.Windows.Forms.DataGridView();
            this.cmsClearing = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmsClearing_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tms_Clearing2801A = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCancleClearing = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsClearingData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.cbInterface_3 = new System.Windows.Forms.ComboBox();
            this.rbgTimeWay = new Sunny.UI.UIRadioButtonGroup();
            this.label18 = new System.Windows.Forms.Label();
            this.dpST_3 = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.dpED_3 = new System.Windows.Forms.DateTimePicker();
            this.label20 = new System.Windows.Forms.Label();
            this.cbValid_3 = new System.Windows.Forms.ComboBox();
            this.btnQueryClearing = new System.Windows.Forms.Button();
            this.btnClose_3 = new System.Windows.Forms.Button();
            this.dgvClearingData = new System.Windows.Forms.DataGridView();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label21 = new System.Windows.Forms.Label();
            this.cbxClrType_O = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.cbxValid_O = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.dpST_O = new System.Windows.Forms.DateTimePicker();
            this.label24 = new System.Windows.Forms.Label();
            this.dpED_O = new System.Windows.Forms.DateTimePicker();
            this.uiSymbolButton2 = new System.Windows.Forms.Button();
            this.uiButton3 = new System.Windows.Forms.Button();
            this.uiButton2 = new System.Windows.Forms.Button();
            this.dgvOthCheck = new System.Windows.Forms.DataGridView();
            this.cmsOthCheck = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmOthPlcCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.rtbOthCheckResultRecord = new System.Windows.Forms.RichTextBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.label25 = new System.Windows.Forms.Label();
            this.tb_Admdvs = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.cbb_ClrType = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.cbb_ClrWay = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.dt_DateYM = new System.Windows.Forms.DateTimePicker();
            this.btbQuery = new System.Windows.Forms.Button();
            this.rbg_QueryType = new Sunny.UI.UIRadioButtonGroup();
            this.tbQueryData = new System.Windows.Forms.TabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.dgv_2804_A = new System.Windows.Forms.DataGridView();
            this.cms2804A = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.dgv_2803_A = new System.Windows.Forms.DataGridView();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSettlSummary)).BeginInit();
            this.cmsSettlSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHisSettlRec)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClearingSum)).BeginInit();
            this.cmsClearing.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClearingData)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOthCheck)).BeginInit();
            this.cmsOthCheck.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tbQueryData.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_2804_A)).BeginInit();
            this.cms2804A.SuspendLayout();
            this.tabPage7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_2803_A)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1200, 660);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.cbxInterface);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.cbxInsuType);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.cbxClrType);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tbSettlOption);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cbxValid);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.dpST);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.dpED);
            this.tabPage1.Controls.Add(this.btnQuery);
            this.tabPage1.Controls.Add(this.btnBatchCheck);
            this.tabPage1.Controls.Add(this.cbgGroupSet);
            this.tabPage1.Controls.Add(this.dgvSettlSummary);
            this.tabPage1.Controls.Add(this.dgvHisSettlRec);
            this.tabPage1.Controls.Add(this.rtbCheckDetailLog);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(1192, 634);
            this.tabPage1.Text = "结算汇总对账";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 15);
            this.label1.Name = "label1";
            this.label1.Text = "接口";
            // 
            // cbxInterface
            // 
            this.cbxInterface.DisplayMember = "InterfaceID";
            this.cbxInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInterface.Location = new System.Drawing.Point(70, 12);
            this.cbxInterface.Name = "cbxInterface";
            this.cbxInterface.Size = new System.Drawing.Size(150, 20);
            this.cbxInterface.ValueMember = "ID";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(235, 15);
            this.label2.Name = "label2";
            this.label2.Text = "险种";
            // 
            // cbxInsuType
            // 
            this.cbxInsuType.DisplayMember = "Name";
            this.cbxInsuType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInsuType.Location = new System.Drawing.Point(295, 12);
            this.cbxInsuType.Name = "cbxInsuType";
            this.cbxInsuType.Size = new System.Drawing.Size(180, 20);
            this.cbxInsuType.ValueMember = "Code";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(490, 15);
            this.label3.Name = "label3";
            this.label3.Text = "清算类别";
            // 
            // cbxClrType
            // 
            this.cbxClrType.DisplayMember = "Name";
            this.cbxClrType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClrType.Location = new System.Drawing.Point(550, 12);
            this.cbxClrType.Name = "cbxClrType";
            this.cbxClrType.Size = new System.Drawing.Size(150, 20);
            this.cbxClrType.ValueMember = "Code";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(715, 15);
            this.label4.Name = "label4";
            this.label4.Text = "清算机构";
            // 
            // tbSettlOption
            // 
            this.tbSettlOption.Location = new System.Drawing.Point(775, 12);
            this.tbSettlOption.Name = "tbSettlOption";
            this.tbSettlOption.Size = new System.Drawing.Size(120, 21);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(910, 15);
            this.label5.Name = "label5";
            this.label5.Text = "有效标志";
            // 
            // cbxValid
            // 
            this.cbxValid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxValid.Items.AddRange(new object[] {
            "全部",
            "有效",
            "无效"});
            this.cbxValid.Location = new System.Drawing.Point(970, 12);
            this.cbxValid.Name = "cbxValid";
            this.cbxValid.Size = new System.Drawing.Size(100, 20);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 47);
            this.label6.Name = "label6";
            this.label6.Text = "开始时间";
            // 
            // dpST
            // 
            this.dpST.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpST.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpST.Location = new System.Drawing.Point(70, 44);
            this.dpST.Name = "dpST";
            this.dpST.Size = new System.Drawing.Size(150, 21);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(235, 47);
            this.label7.Name = "label7";
            this.label7.Text = "结束时间";
            // 
            // dpED
            // 
            this.dpED.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpED.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpED.Location = new System.Drawing.Point(295, 44);
            this.dpED.Name = "dpED";
            this.dpED.Size = new System.Drawing.Size(150, 21);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(490, 41);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(90, 28);
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.Btn_Query_Click);
            // 
            // btnBatchCheck
            // 
            this.btnBatchCheck.Location = new System.Drawing.Point(590, 41);
            this.btnBatchCheck.Name = "btnBatchCheck";
            this.btnBatchCheck.Size = new System.Drawing.Size(90, 28);
            this.btnBatchCheck.Text = "批量对账";
            this.btnBatchCheck.UseVisualStyleBackColor = true;
            this.btnBatchCheck.Click += new System.EventHandler(this.btnBatchCheck_Click);
            // 
            // cbgGroupSet
            // 
            this.cbgGroupSet.AddItems("接口", "险种", "清算类别", "清算机构", "单据类型");
            this.cbgGroupSet.SetItemCheckState(0, true);
            this.cbgGroupSet.SetItemCheckState(1, true);
            this.cbgGroupSet.SetItemCheckState(2, true);
            this.cbgGroupSet.SetItemCheckState(3, true);
            this.cbgGroupSet.Location = new System.Drawing.Point(10, 74);
            this.cbgGroupSet.Name = "cbgGroupSet";
            this.cbgGroupSet.Size = new System.Drawing.Size(690, 50);
            this.cbgGroupSet.Text = "汇总分组";
            // 
            // dgvSettlSummary
            // 
            this.dgvSettlSummary.AllowUserToAddRows = false;
            this.dgvSettlSummary.AllowUserToDeleteRows = false;
            this.dgvSettlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSettlSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSettlSummary.ContextMenuStrip = this.cmsSettlSummary;
            this.dgvSettlSummary.Location = new System.Drawing.Point(10, 132);
            this.dgvSettlSummary.Name = "dgvSettlSummary";
            this.dgvSettlSummary.ReadOnly = true;
            this.dgvSettlSummary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSettlSummary.Size = new System.Drawing.Size(760, 230);
            this.dgvSettlSummary.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSettlSummary_CellDoubleClick);
            // 
            // cmsSettlSummary
            // 
            this.cmsSettlSummary.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmHandCheck});
            this.cmsSettlSummary.Name = "cmsSettlSummary";
            // 
            // tsmHandCheck
            // 
            this.tsmHandCheck.Name = "tsmHandCheck";
            this.tsmHandCheck.Text = "手工对账";
            this.tsmHandCheck.Click += new System.EventHandler(this.tsmHandCheck_Click);
            // 
            // dgvHisSettlRec
            // 
            this.dgvHisSettlRec.AllowUserToAddRows = false;
            this.dgvHisSettlRec.AllowUserToDeleteRows = false;
            this.dgvHisSettlRec.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvHisSettlRec.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHisSettlRec.Location = new System.Drawing.Point(10, 370);
            this.dgvHisSettlRec.Name = "dgvHisSettlRec";
            this.dgvHisSettlRec.ReadOnly = true;
            this.dgvHisSettlRec.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvHisSettlRec.Size = new System.Drawing.Size(760, 254);
            // 
            // rtbCheckDetailLog
            // 
            this.rtbCheckDetailLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbCheckDetailLog.Location = new System.Drawing.Point(780, 132);
            this.rtbCheckDetailLog.Name = "rtbCheckDetailLog";
            this.rtbCheckDetailLog.Size = new System.Drawing.Size(402, 492);
            this.rtbCheckDetailLog.Text = "";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.cbInterface_2);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.cbInsutype_2);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.cbClrType_2);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.cbClrWay_2);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.tbSettlOption_2);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.cbValid_2);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.cbOtherPlaceFlag);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.dpST_2);
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.dpED_2);
            this.tabPage2.Controls.Add(this.btnReduceMonth);
            this.tabPage2.Controls.Add(this.btnAddMonth);
            this.tabPage2.Controls.Add(this.btnQueryClrSum);
            this.tabPage2.Controls.Add(this.dgvClearingSum);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(1192, 634);
            this.tabPage2.Text = "清算";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 15);
            this.label8.Name = "label8";
            this.label8.Text = "接口";
            // 
            // cbInterface_2
            // 
            this.cbInterface_2.DisplayMember = "InterfaceID";
            this.cbInterface_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInterface_2.Location = new System.Drawing.Point(70, 12);
            this.cbInterface_2.Name = "cbInterface_2";
            this.cbInterface_2.Size = new System.Drawing.Size(150, 20);
            this.cbInterface_2.ValueMember = "ID";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(235, 15);
            this.label9.Name = "label9";
            this.label9.Text = "险种";
            // 
            // cbInsutype_2
            // 
            this.cbInsutype_2.DisplayMember = "Name";
            this.cbInsutype_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInsutype_2.Location = new System.Drawing.Point(295, 12);
            this.cbInsutype_2.Name = "cbInsutype_2";
            this.cbInsutype_2.Size = new System.Drawing.Size(180, 20);
            this.cbInsutype_2.ValueMember = "Code";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(490, 15);
            this.label10.Name = "label10";
            this.label10.Text = "清算类别";
            // 
            // cbClrType_2
            // 
            this.cbClrType_2.DisplayMember = "Name";
            this.cbClrType_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClrType_2.Location = new System.Drawing.Point(550, 12);
            this.cbClrType_2.Name = "cbClrType_2";
            this.cbClrType_2.Size = new System.Drawing.Size(150, 20);
            this.cbClrType_2.ValueMember = "Code";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(715, 15);
            this.label11.Name = "label11";
            this.label11.Text = "清算方式";
            // 
            // cbClrWay_2
            // 
            this.cbClrWay_2.DisplayMember = "Name";
            this.cbClrWay_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClrWay_2.Location = new System.Drawing.Point(775, 12);
            this.cbClrWay_2.Name = "cbClrWay_2";
            this.cbClrWay_2.Size = new System.Drawing.Size(120, 20);
            this.cbClrWay_2.ValueMember = "Code";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(910, 15);
            this.label12.Name = "label12";
            this.label12.Text = "清算机构";
            // 
            // tbSettlOption_2
            // 
            this.tbSettlOption_2.Location = new System.Drawing.Point(970, 12);
            this.tbSettlOption_2.Name = "tbSettlOption_2";
            this.tbSettlOption_2.Size = new System.Drawing.Size(120, 21);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 47);
            this.label13.Name = "label13";
            this.label13.Text = "有效标志";
            // 
            // cbValid_2
            // 
            this.cbValid_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValid_2.Items.AddRange(new object[] {
            "全部",
            "有效",
            "无效"});
            this.cbValid_2.Location = new System.Drawing.Point(70, 44);
            this.cbValid_2.Name = "cbValid_2";
            this.cbValid_2.Size = new System.Drawing.Size(80, 20);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(160, 47);
            this.label14.Name = "label14";
            this.label14.Text = "异地标志";
            // 
            // cbOtherPlaceFlag
            // 
            this.cbOtherPlaceFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOtherPlaceFlag.Items.AddRange(new object[] {
            "本地",
            "异地"});
            this.cbOtherPlaceFlag.Location = new System.Drawing.Point(220, 44);
            this.cbOtherPlaceFlag.Name = "cbOtherPlaceFlag";
            this.cbOtherPlaceFlag.Size = new System.Drawing.Size(80, 20);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(310, 47);
            this.label15.Name = "label15";
            this.label15.Text = "开始时间";
            // 
            // dpST_2
            // 
            this.dpST_2.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpST_2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpST_2.Location = new System.Drawing.Point(370, 44);
            this.dpST_2.Name = "dpST_2";
            this.dpST_2.Size = new System.Drawing.Size(150, 21);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(530, 47);
            this.label16.Name = "label16";
            this.label16.Text = "结束时间";
            // 
            // dpED_2
            // 
            this.dpED_2.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpED_2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpED_2.Location = new System.Drawing.Point(590, 44);
            this.dpED_2.Name = "dpED_2";
            this.dpED_2.Size = new System.Drawing.Size(150, 21);
            // 
            // btnReduceMonth
            // 
            this.btnReduceMonth.Location = new System.Drawing.Point(750, 41);
            this.btnReduceMonth.Name = "btnReduceMonth";
            this.btnReduceMonth.Size = new System.Drawing.Size(70, 28);
            this.btnReduceMonth.Text = "上一月";
            this.btnReduceMonth.UseVisualStyleBackColor = true;
            this.btnReduceMonth.Click += new System.EventHandler(this.btnReduceMonth_Click);
            // 
            // btnAddMonth
            // 
            this.btnAddMonth.Location = new System.Drawing.Point(825, 41);
            this.btnAddMonth.Name = "btnAddMonth";
            this.btnAddMonth.Size = new System.Drawing.Size(70, 28);
            this.btnAddMonth.Text = "下一月";
            this.btnAddMonth.UseVisualStyleBackColor = true;
            this.btnAddMonth.Click += new System.EventHandler(this.btnAddMonth_Click);
            // 
            // btnQueryClrSum
            // 
            this.btnQueryClrSum.Location = new System.Drawing.Point(910, 41);
            this.btnQueryClrSum.Name = "btnQueryClrSum";
            this.btnQueryClrSum.Size = new System.Drawing.Size(90, 28);
            this.btnQueryClrSum.Text = "查询";
            this.btnQueryClrSum.UseVisualStyleBackColor = true;
            this.btnQueryClrSum.Click += new System.EventHandler(this.btnQueryClrSum_Click);
            // 
            // dgvClearingSum
            // 
            this.dgvClearingSum.AllowUserToAddRows = false;
            this.dgvClearingSum.AllowUserToDeleteRows = false;
            this.dgvClearingSum.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvClearingSum.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClearingSum.ContextMenuStrip = this.cmsClearing;
            this.dgvClearingSum.Location = new System.Drawing.Point(10, 80);
            this.dgvClearingSum.MultiSelect = false;
            this.dgvClearingSum.Name = "dgvClearingSum";
            this.dgvClearingSum.ReadOnly = true;
            this.dgvClearingSum.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvClearingSum.Size = new System.Drawing.Size(1172, 544);
            // 
            // cmsClearing
            // 
            this.cmsClearing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmsClearing_2,
            this.tms_Clearing2801A});
            this.cmsClearing.Name = "cmsClearing";
            this.cmsClearing.Opening += new System.ComponentModel.CancelEventHandler(this.cmsClearing_Opening);
            // 
            // tmsClearing_2
            // 
            this.tmsClearing_2.Name = "tmsClearing_2";
            this.tmsClearing_2.Text = "清算申请";
            this.tmsClearing_2.Click += new System.EventHandler(this.tmsClearing_2_Click);
            // 
            // tms_Clearing2801A
            // 
            this.tms_Clearing2801A.Name = "tms_Clearing2801A";
            this.tms_Clearing2801A.Text = "即时结算申请(2801_A)";
            this.tms_Clearing2801A.Click += new System.EventHandler(this.tms_Clearing2801A_Click);
            // 
            // cmsClearingData
            // 
            this.cmsClearingData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmCancleClearing});
            this.cmsClearingData.Name = "cmsClearingData";
            // 
            // tsmCancleClearing
            // 
            this.tsmCancleClearing.Name = "tsmCancleClearing";
            this.tsmCancleClearing.Text = "撤销清算";
            this.tsmCancleClearing.Click += new System.EventHandler(this.btnCancleClearing_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.cbInterface_3);
            this.tabPage3.Controls.Add(this.rbgTimeWay);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.dpST_3);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.dpED_3);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.cbValid_3);
            this.tabPage3.Controls.Add(this.btnQueryClearing);
            this.tabPage3.Controls.Add(this.btnClose_3);
            this.tabPage3.Controls.Add(this.dgvClearingData);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1192, 634);
            this.tabPage3.Text = "清算记录";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(10, 23);
            this.label17.Name = "label17";
            this.label17.Text = "接口";
            // 
            // cbInterface_3
            // 
            this.cbInterface_3.DisplayMember = "InterfaceID";
            this.cbInterface_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInterface_3.Location = new System.Drawing.Point(70, 20);
            this.cbInterface_3.Name = "cbInterface_3";
            this.cbInterface_3.Size = new System.Drawing.Size(150, 20);
            this.cbInterface_3.ValueMember = "ID";
            // 
            // rbgTimeWay
            // 
            this.rbgTimeWay.AddItems("按发生时间", "按清算起止日期");
            this.rbgTimeWay.SelectedIndex = 0;
            this.rbgTimeWay.Location = new System.Drawing.Point(230, 4);
            this.rbgTimeWay.Name = "rbgTimeWay";
            this.rbgTimeWay.Size = new System.Drawing.Size(260, 52);
            this.rbgTimeWay.Text = "时间类型";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(500, 23);
            this.label18.Name = "label18";
            this.label18.Text = "开始日期";
            // 
            // dpST_3
            // 
            this.dpST_3.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpST_3.Location = new System.Drawing.Point(560, 20);
            this.dpST_3.Name = "dpST_3";
            this.dpST_3.Size = new System.Drawing.Size(110, 21);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(680, 23);
            this.label19.Name = "label19";
            this.label19.Text = "结束日期";
            // 
            // dpED_3
            // 
            this.dpED_3.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpED_3.Location = new System.Drawing.Point(740, 20);
            this.dpED_3.Name = "dpED_3";
            this.dpED_3.Size = new System.Drawing.Size(110, 21);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(860, 23);
            this.label20.Name = "label20";
            this.label20.Text = "有效标志";
            // 
            // cbValid_3
            // 
            this.cbValid_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValid_3.Items.AddRange(new object[] {
            "全部",
            "有效",
            "无效"});
            this.cbValid_3.Location = new System.Drawing.Point(920, 20);
            this.cbValid_3.Name = "cbValid_3";
            this.cbValid_3.Size = new System.Drawing.Size(80, 20);
            // 
            // btnQueryClearing
            // 
            this.btnQueryClearing.Location = new System.Drawing.Point(1010, 16);
            this.btnQueryClearing.Name = "btnQueryClearing";
            this.btnQueryClearing.Size = new System.Drawing.Size(80, 28);
            this.btnQueryClearing.Text = "查询";
            this.btnQueryClearing.UseVisualStyleBackColor = true;
            this.btnQueryClearing.Click += new System.EventHandler(this.btnQueryClearing_Click);
            // 
            // btnClose_3
            // 
            this.btnClose_3.Location = new System.Drawing.Point(1100, 16);
            this.btnClose_3.Name = "btnClose_3";
            this.btnClose_3.Size = new System.Drawing.Size(80, 28);
            this.btnClose_3.Text = "关闭";
            this.btnClose_3.UseVisualStyleBackColor = true;
            this.btnClose_3.Click += new System.EventHandler(this.btnClose_3_Click);
            // 
            // dgvClearingData
            // 
            this.dgvClearingData.AllowUserToAddRows = false;
            this.dgvClearingData.ContextMenuStrip = this.cmsClearingData;
            this.dgvClearingData.AllowUserToDeleteRows = false;
            this.dgvClearingData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvClearingData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClearingData.Location = new System.Drawing.Point(10, 64);
            this.dgvClearingData.Name = "dgvClearingData";
            this.dgvClearingData.ReadOnly = true;
            this.dgvClearingData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvClearingData.Size = new System.Drawing.Size(1172, 560);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label21);
            this.tabPage4.Controls.Add(this.cbxClrType_O);
            this.tabPage4.Controls.Add(this.label22);
            this.tabPage4.Controls.Add(this.cbxValid_O);
            this.tabPage4.Controls.Add(this.label23);
            this.tabPage4.Controls.Add(this.dpST_O);
            this.tabPage4.Controls.Add(this.label24);
            this.tabPage4.Controls.Add(this.dpED_O);
            this.tabPage4.Controls.Add(this.uiSymbolButton2);
            this.tabPage4.Controls.Add(this.uiButton3);
            this.tabPage4.Controls.Add(this.uiButton2);
            this.tabPage4.Controls.Add(this.dgvOthCheck);
            this.tabPage4.Controls.Add(this.rtbOthCheckResultRecord);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(1192, 634);
            this.tabPage4.Text = "异地对账";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 15);
            this.label21.Name = "label21";
            this.label21.Text = "清算类别";
            // 
            // cbxClrType_O
            // 
            this.cbxClrType_O.DisplayMember = "Name";
            this.cbxClrType_O.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClrType_O.Location = new System.Drawing.Point(70, 12);
            this.cbxClrType_O.Name = "cbxClrType_O";
            this.cbxClrType_O.Size = new System.Drawing.Size(150, 20);
            this.cbxClrType_O.ValueMember = "Code";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(235, 15);
            this.label22.Name = "label22";
            this.label22.Text = "有效标志";
            // 
            // cbxValid_O
            // 
            this.cbxValid_O.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxValid_O.Items.AddRange(new object[] {
            "全部",
            "有效",
            "无效"});
            this.cbxValid_O.Location = new System.Drawing.Point(295, 12);
            this.cbxValid_O.Name = "cbxValid_O";
            this.cbxValid_O.Size = new System.Drawing.Size(80, 20);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(390, 15);
            this.label23.Name = "label23";
            this.label23.Text = "开始时间";
            // 
            // dpST_O
            // 
            this.dpST_O.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpST_O.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpST_O.Location = new System.Drawing.Point(450, 12);
            this.dpST_O.Name = "dpST_O";
            this.dpST_O.Size = new System.Drawing.Size(150, 21);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(615, 15);
            this.label24.Name = "label24";
            this.label24.Text = "结束时间";
            // 
            // dpED_O
            // 
            this.dpED_O.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dpED_O.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpED_O.Location = new System.Drawing.Point(675, 12);
            this.dpED_O.Name = "dpED_O";
            this.dpED_O.Size = new System.Drawing.Size(150, 21);
            // 
            // uiSymbolButton2
            // 
            this.uiSymbolButton2.Location = new System.Drawing.Point(840, 9);
            this.uiSymbolButton2.Name = "uiSymbolButton2";
            this.uiSymbolButton2.Size = new System.Drawing.Size(70, 28);
            this.uiSymbolButton2.Text = "后一天";
            this.uiSymbolButton2.UseVisualStyleBackColor = true;
            this.uiSymbolButton2.Click += new System.EventHandler(this.uiSymbolButton2_Click);
            // 
            // uiButton3
            // 
            this.uiButton3.Location = new System.Drawing.Point(920, 9);
            this.uiButton3.Name = "uiButton3";
            this.uiButton3.Size = new System.Drawing.Size(80, 28);
            this.uiButton3.Text = "查询";
            this.uiButton3.UseVisualStyleBackColor = true;
            this.uiButton3.Click += new System.EventHandler(this.uiButton3_Click);
            // 
            // uiButton2
            // 
            this.uiButton2.Location = new System.Drawing.Point(1010, 9);
            this.uiButton2.Name = "uiButton2";
            this.uiButton2.Size = new System.Drawing.Size(90, 28);
            this.uiButton2.Text = "全部对账";
            this.uiButton2.UseVisualStyleBackColor = true;
            this.uiButton2.Click += new System.EventHandler(this.uiButton2_Click);
            // 
            // dgvOthCheck
            // 
            this.dgvOthCheck.AllowUserToAddRows = false;
            this.dgvOthCheck.AllowUserToDeleteRows = false;
            this.dgvOthCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvOthCheck.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOthCheck.ContextMenuStrip = this.cmsOthCheck;
            this.dgvOthCheck.Location = new System.Drawing.Point(10, 48);
            this.dgvOthCheck.MultiSelect = false;
            this.dgvOthCheck.Name = "dgvOthCheck";
            this.dgvOthCheck.ReadOnly = true;
            this.dgvOthCheck.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvOthCheck.Size = new System.Drawing.Size(770, 576);
            // 
            // cmsOthCheck
            // 
            this.cmsOthCheck.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmOthPlcCheck});
            this.cmsOthCheck.Name = "cmsOthCheck";
            // 
            // tsmOthPlcCheck
            // 
            this.tsmOthPlcCheck.Name = "tsmOthPlcCheck";
            this.tsmOthPlcCheck.Text = "对账";
            this.tsmOthPlcCheck.Click += new System.EventHandler(this.tsmOthPlcCheck_Click);
            // 
            // rtbOthCheckResultRecord
            // 
            this.rtbOthCheckResultRecord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbOthCheckResultRecord.Location = new System.Drawing.Point(790, 48);
            this.rtbOthCheckResultRecord.Name = "rtbOthCheckResultRecord";
            this.rtbOthCheckResultRecord.Size = new System.Drawing.Size(392, 576);
            this.rtbOthCheckResultRecord.Text = "";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label25);
            this.tabPage5.Controls.Add(this.tb_Admdvs);
            this.tabPage5.Controls.Add(this.label26);
            this.tabPage5.Controls.Add(this.cbb_ClrType);
            this.tabPage5.Controls.Add(this.label27);
            this.tabPage5.Controls.Add(this.cbb_ClrWay);
            this.tabPage5.Controls.Add(this.label28);
            this.tabPage5.Controls.Add(this.dt_DateYM);
            this.tabPage5.Controls.Add(this.btbQuery);
            this.tabPage5.Controls.Add(this.rbg_QueryType);
            this.tabPage5.Controls.Add(this.tbQueryData);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(1192, 634);
            this.tabPage5.Text = "即时结算";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(10, 15);
            this.label25.Name = "label25";
            this.label25.Text = "经办机构";
            // 
            // tb_Admdvs
            // 
            this.tb_Admdvs.Location = new System.Drawing.Point(70, 12);
            this.tb_Admdvs.Name = "tb_Admdvs";
            this.tb_Admdvs.Size = new System.Drawing.Size(120, 21);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(205, 15);
            this.label26.Name = "label26";
            this.label26.Text = "清算类别";
            // 
            // cbb_ClrType
            // 
            this.cbb_ClrType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_ClrType.Location = new System.Drawing.Point(265, 12);
            this.cbb_ClrType.Name = "cbb_ClrType";
            this.cbb_ClrType.Size = new System.Drawing.Size(150, 20);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(430, 15);
            this.label27.Name = "label27";
            this.label27.Text = "清算方式";
            // 
            // cbb_ClrWay
            // 
            this.cbb_ClrWay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_ClrWay.Location = new System.Drawing.Point(490, 12);
            this.cbb_ClrWay.Name = "cbb_ClrWay";
            this.cbb_ClrWay.Size = new System.Drawing.Size(150, 20);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(655, 15);
            this.label28.Name = "label28";
            this.label28.Text = "清算年月";
            // 
            // dt_DateYM
            // 
            this.dt_DateYM.CustomFormat = "yyyy-MM";
            this.dt_DateYM.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt_DateYM.Location = new System.Drawing.Point(715, 12);
            this.dt_DateYM.Name = "dt_DateYM";
            this.dt_DateYM.ShowUpDown = true;
            this.dt_DateYM.Size = new System.Drawing.Size(90, 21);
            // 
            // btbQuery
            // 
            this.btbQuery.Location = new System.Drawing.Point(820, 9);
            this.btbQuery.Name = "btbQuery";
            this.btbQuery.Size = new System.Drawing.Size(90, 28);
            this.btbQuery.Text = "查询";
            this.btbQuery.UseVisualStyleBackColor = true;
            this.btbQuery.Click += new System.EventHandler(this.btbQuery_Click);
            // 
            // rbg_QueryType
            // 
            this.rbg_QueryType.AddItems("即时结算申请(2804_A)", "即时结算模式(2803_A)");
            this.rbg_QueryType.SelectedIndex = 0;
            this.rbg_QueryType.Location = new System.Drawing.Point(10, 40);
            this.rbg_QueryType.Name = "rbg_QueryType";
            this.rbg_QueryType.Size = new System.Drawing.Size(420, 52);
            this.rbg_QueryType.Text = "查询类型";
            this.rbg_QueryType.ValueChanged += new Sunny.UI.OnValueChanged(this.rbg_QueryType_ValueChanged);
            // 
            // tbQueryData
            // 
            this.tbQueryData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbQueryData.Controls.Add(this.tabPage6);
            this.tbQueryData.Controls.Add(this.tabPage7);
            this.tbQueryData.Location = new System.Drawing.Point(10, 98);
            this.tbQueryData.Name = "tbQueryData";
            this.tbQueryData.SelectedIndex = 0;
            this.tbQueryData.Size = new System.Drawing.Size(1172, 526);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.dgv_2804_A);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(1164, 500);
            this.tabPage6.Text = "即时结算申请(2804_A)";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // dgv_2804_A
            // 
            this.dgv_2804_A.AllowUserToAddRows = false;
            this.dgv_2804_A.AllowUserToDeleteRows = false;
            this.dgv_2804_A.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_2804_A.ContextMenuStrip = this.cms2804A;
            this.dgv_2804_A.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_2804_A.MultiSelect = false;
            this.dgv_2804_A.Name = "dgv_2804_A";
            this.dgv_2804_A.ReadOnly = true;
            this.dgv_2804_A.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // cms2804A
            // 
            this.cms2804A.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
            this.cms2804A.Name = "cms2804A";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Text = "撤销即时结算申请(2802_A)";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            this.toolStripMenuItem2.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.dgv_2803_A);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(1164, 500);
            this.tabPage7.Text = "即时结算模式(2803_A)";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // dgv_2803_A
            // 
            this.dgv_2803_A.AllowUserToAddRows = false;
            this.dgv_2803_A.AllowUserToDeleteRows = false;
            this.dgv_2803_A.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_2803_A.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_2803_A.Name = "dgv_2803_A";
            this.dgv_2803_A.ReadOnly = true;
            this.dgv_2803_A.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 660);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1200, 40);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(1100, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // Clearing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 700);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pnlBottom);
            this.Name = "Clearing";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "对账清算";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSettlSummary)).EndInit();
            this.cmsSettlSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHisSettlRec)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClearingSum)).EndInit();
            this.cmsClearing.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClearingData)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOthCheck)).EndInit();
            this.cmsOthCheck.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tbQueryData.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_2804_A)).EndInit();
            this.cms2804A.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_2803_A)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxInterface;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxInsuType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxClrType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSettlOption;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbxValid;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker dpST;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker dpED;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnBatchCheck;
        private Sunny.UI.UICheckBoxGroup cbgGroupSet;
        private System.Windows.Forms.DataGridView dgvSettlSummary;
        private System.Windows.Forms.ContextMenuStrip cmsSettlSummary;
        private System.Windows.Forms.ToolStripMenuItem tsmHandCheck;
        private System.Windows.Forms.DataGridView dgvHisSettlRec;
        private System.Windows.Forms.RichTextBox rtbCheckDetailLog;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbInterface_2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbInsutype_2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbClrType_2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbClrWay_2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbSettlOption_2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbValid_2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbOtherPlaceFlag;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.DateTimePicker dpST_2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.DateTimePicker dpED_2;
        private System.Windows.Forms.Button btnReduceMonth;
        private System.Windows.Forms.Button btnAddMonth;
        private System.Windows.Forms.Button btnQueryClrSum;
        private System.Windows.Forms.DataGridView dgvClearingSum;
        private System.Windows.Forms.ContextMenuStrip cmsClearing;
        private System.Windows.Forms.ToolStripMenuItem tmsClearing_2;
        private System.Windows.Forms.ToolStripMenuItem tms_Clearing2801A;
        private System.Windows.Forms.ToolStripMenuItem tsmCancleClearing;
        private System.Windows.Forms.ContextMenuStrip cmsClearingData;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbInterface_3;
        private Sunny.UI.UIRadioButtonGroup rbgTimeWay;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.DateTimePicker dpST_3;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DateTimePicker dpED_3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cbValid_3;
        private System.Windows.Forms.Button btnQueryClearing;
        private System.Windows.Forms.Button btnClose_3;
        private System.Windows.Forms.DataGridView dgvClearingData;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox cbxClrType_O;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox cbxValid_O;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.DateTimePicker dpST_O;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.DateTimePicker dpED_O;
        private System.Windows.Forms.Button uiSymbolButton2;
        private System.Windows.Forms.Button uiButton3;
        private System.Windows.Forms.Button uiButton2;
        private System.Windows.Forms.DataGridView dgvOthCheck;
        private System.Windows.Forms.ContextMenuStrip cmsOthCheck;
        private System.Windows.Forms.ToolStripMenuItem tsmOthPlcCheck;
        private System.Windows.Forms.RichTextBox rtbOthCheckResultRecord;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tb_Admdvs;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.ComboBox cbb_ClrType;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox cbb_ClrWay;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.DateTimePicker dt_DateYM;
        private System.Windows.Forms.Button btbQuery;
        private Sunny.UI.UIRadioButtonGroup rbg_QueryType;
        private System.Windows.Forms.TabControl tbQueryData;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.DataGridView dgv_2804_A;
        private System.Windows.Forms.ContextMenuStrip cms2804A;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.DataGridView dgv_2803_A;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnClose;
    }
}
