// Stand-in for the SunnyUI control library, which no package registry here serves: only the
// controls and members that DordaVik's forms use, built on plain WinForms controls.
using System.Windows.Forms;

namespace Sunny.UI
{
    public delegate void OnValueChanged(object sender, int index, string text);

    /// <summary>
    /// A group of radio buttons, one per item; SelectedIndex is the checked one.
    /// </summary>
    public class UIRadioButtonGroup : GroupBox
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
        private int selectedIndex = -1;

        public event OnValueChanged ValueChanged;

        public UIRadioButtonGroup()
        {
            Controls.Add(panel);
        }

        public void AddItems(params string[] items)
        {
            foreach (string item in items)
            {
                RadioButton rb = new RadioButton { Text = item, AutoSize = true };
                rb.CheckedChanged += (s, e) => { if (rb.Checked) SelectedIndex = panel.Controls.IndexOf(rb); };
                panel.Controls.Add(rb);
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                RadioButton rb = (RadioButton)panel.Controls[value];
                rb.Checked = true;
                if (ValueChanged != null) ValueChanged(this, value, rb.Text);
            }
        }
    }

    /// <summary>
    /// A group of check boxes, one per item.
    /// </summary>
    public class UICheckBoxGroup : GroupBox
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };

        public UICheckBoxGroup()
        {
            Controls.Add(panel);
        }

        public void AddItems(params string[] items)
        {
            foreach (string item in items)
                panel.Controls.Add(new CheckBox { Text = item, AutoSize = true });
        }

        public bool GetItemCheckState(int index)
        {
            return ((CheckBox)panel.Controls[index]).Checked;
        }

        public void SetItemCheckState(int index, bool isChecked)
        {
            ((CheckBox)panel.Controls[index]).Checked = isChecked;
        }
    }
}
