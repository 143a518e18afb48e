namespace DordaVik.Forms
{
    partial class Clearing
    {
        private System.ComponentModel.IContainer components = null;
        private DordaVik.Helper.InvokeHelper invoker = new DordaVik.Helper.InvokeHelper();

        private System.Windows.Forms.ComboBox cbxInterface;
        private System.Windows.Forms.ComboBox cbxInsuType;
        private System.Windows.Forms.ComboBox cbxClrType;
        private System.Windows.Forms.ComboBox cbxValid;
        private System.Windows.Forms.ComboBox cbInterface_2;
        private System.Windows.Forms.ComboBox cbInsutype_2;
        private System.Windows.Forms.ComboBox cbClrType_2;
        private System.Windows.Forms.ComboBox cbClrWay_2;
        private System.Windows.Forms.ComboBox cbValid_2;
        private System.Windows.Forms.ComboBox cbOtherPlaceFlag;
        private System.Windows.Forms.ComboBox cbInterface_3;
        private System.Windows.Forms.ComboBox cbValid_3;
        private System.Windows.Forms.ComboBox cbxClrType_O;
        private System.Windows.Forms.ComboBox cbxValid_O;
        private System.Windows.Forms.ComboBox cbb_ClrType;
        private System.Windows.Forms.ComboBox cbb_ClrWay;
        private System.Windows.Forms.TextBox tbSettlOption;
        private System.Windows.Forms.TextBox tbSettlOption_2;
        private System.Windows.Forms.TextBox tb_Admdvs;
        private System.Windows.Forms.TabControl tbQueryData;
        private System.Windows.Forms.DateTimePicker dpST;
        private System.Windows.Forms.DateTimePicker dpED;
        private System.Windows.Forms.DateTimePicker dpST_2;
        private System.Windows.Forms.DateTimePicker dpED_2;
        private System.Windows.Forms.DateTimePicker dpST_3;
        private System.Windows.Forms.DateTimePicker dpED_3;
        private System.Windows.Forms.DateTimePicker dpST_O;
        private System.Windows.Forms.DateTimePicker dpED_O;
        private System.Windows.Forms.DateTimePicker dt_DateYM;
        private System.Windows.Forms.DataGridView dgvSettlSummary;
        private System.Windows.Forms.DataGridView dgvHisSettlRec;
        private System.Windows.Forms.DataGridView dgvClearingSum;
        private System.Windows.Forms.DataGridView dgvClearingData;
        private System.Windows.Forms.DataGridView dgvOthCheck;
        private System.Windows.Forms.DataGridView dgv_2803_A;
        private System.Windows.Forms.DataGridView dgv_2804_A;
        private System.Windows.Forms.RichTextBox rtbCheckDetailLog;
        private System.Windows.Forms.RichTextBox rtbOthCheckResultRecord;
        private Sunny.UI.UICheckBoxGroup cbgGroupSet;
        private Sunny.UI.UIRadioButtonGroup rbgTimeWay;
        private Sunny.UI.UIRadioButtonGroup rbg_QueryType;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
