using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace DordaVik.Forms
{
    public class SettlementBillPrint : Form
    {
        public DataGridView dgvSettlRecord;
        public SettlementBillPrint() { throw new NotImplementedException("issue 9"); }
        public SettlementBillPrint(JObject insuAdmObj) { throw new NotImplementedException("issue 9"); }
        public JObject UpdateMedInsuUploadData(string admID, string psnNo, string mdtrtId, string setlId) { throw new NotImplementedException("issue 9"); }
        public void btnPrint_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 9"); }
    }
}
