using System;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace ExcelStyleFilter
{
    /// <summary>
    /// The "Custom" column filter dialog: up to two conditions on one column, joined by And or Or.
    /// A condition whose value is empty is not added.
    /// </summary>
    public class CustomRowFilter : Form
    {
        private Label lblColumn = new Label();
        private ComboBox cmbOperator1 = new ComboBox();
        private ComboBox cmbOperator2 = new ComboBox();
        private TextBox txtValue1 = new TextBox();
        private TextBox txtValue2 = new TextBox();
        private RadioButton optAnd = new RadioButton();
        private RadioButton optOr = new RadioButton();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public CustomRowFilter()
        {
            this.Text = "Custom Filter";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(330, 150);
            lblColumn.SetBounds(10, 10, 310, 20);
            cmbOperator1.SetBounds(10, 35, 150, 21);
            txtValue1.SetBounds(170, 35, 150, 21);
            optAnd.SetBounds(10, 62, 60, 20);
            optOr.SetBounds(80, 62, 60, 20);
            cmbOperator2.SetBounds(10, 87, 150, 21);
            txtValue2.SetBounds(170, 87, 150, 21);
            btnOK.SetBounds(164, 118, 75, 23);
            btnCancel.SetBounds(245, 118, 75, 23);
            foreach (ComboBox cmb in new ComboBox[] { cmbOperator1, cmbOperator2 })
            {
                cmb.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (object oOperator in Enum.GetValues(typeof(FilterCompareOperator))) cmb.Items.Add(oOperator);
                cmb.SelectedIndex = 0;
            }
            optAnd.Text = "And";
            optAnd.Checked = true;
            optOr.Text = "Or";
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lblColumn, cmbOperator1, txtValue1, optAnd, optOr, cmbOperator2, txtValue2, btnOK, btnCancel });
        }

        public string columnName
        {
            get { return lblColumn.Text; }
            set { lblColumn.Text = value; }
        }

        public FilterCompareOperator compareOperator1
        {
            get { return (FilterCompareOperator)cmbOperator1.SelectedItem; }
        }

        public FilterCompareOperator compareOperator2
        {
            get { return (FilterCompareOperator)cmbOperator2.SelectedItem; }
        }

        public string FilterString1
        {
            get { return txtValue1.Text; }
        }

        public string FilterString2
        {
            get { return txtValue2.Text; }
        }

        public bool IsAddFirstFilter
        {
            get { return txtValue1.Text.Length > 0; }
        }

        public bool IsAddSecondFilter
        {
            get { return txtValue2.Text.Length > 0; }
        }

        public LogicalOperator logicalOperator
        {
            get { return optOr.Checked ? LogicalOperator.Or : LogicalOperator.And; }
        }
    }
}
