/*
 * Base dialog that other forms extend: it sets the title, centers the window and adds OK and Close
 * buttons tied to DialogResult. Subclasses resize the form and move or relabel the buttons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DordaVik.Forms
{
    /// <summary>
    /// 带标题、确定和关闭按钮的对话框：确定返回 OK，关闭返回 Cancel
    /// </summary>
    public class PlainDialog : Form
    {
        public Button btnOK = new Button();
        public Button btnClose = new Button();

        public PlainDialog(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 240);
            btnOK.Text = "确定";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(230, 200);
            btnClose.Text = "关闭";
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(320, 200);
            Controls.Add(btnOK);
            Controls.Add(btnClose);
            // Enter presses OK and Esc presses Close, unless a subclass assigns other buttons.
            AcceptButton = btnOK;
            CancelButton = btnClose;
        }
    }

    /// <summary>
    /// These dialogs only set their titles on top of the base dialog.
    /// </summary>
    public class BasicData : PlainDialog
    {
        public BasicData() : base("基础数据维护") { }
    }

    public class HandleException : PlainDialog
    {
        public HandleException() : base("异常处理") { }
    }

    public class HospitalRegister : PlainDialog
    {
        public HospitalRegister() : base("备案信息") { }
    }

    public class MedInsuQuery : PlainDialog
    {
        public MedInsuQuery() : base("医保查询") { }
    }

    public class PrescriptionCirculation : PlainDialog
    {
        public PrescriptionCirculation(string inParam) : base("医保电子处方流转") { }
    }
}
