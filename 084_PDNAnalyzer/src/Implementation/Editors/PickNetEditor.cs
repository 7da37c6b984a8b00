/*
 * Lets the user pick one net from a grid. Init fills a DataTable with a row per net (a check cell,
 * the name, the connection count, a plane/polygon flag and the net object) and checks the default
 * net, or a GND/Ground net when picking ground without a default. The grid shows a DataView of
 * that table filtered by three checkboxes and their inputs and sorted by name, rebuilt on each
 * change of a filter control. Check edits are committed at once, and each one unchecks the row
 * remembered as last checked. GetPickedNetName reads the whole table, not the filtered view. The
 * OK and Cancel buttons are exposed so a hosting dialog can use them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.CommonControl;
using UITest;

namespace PDNAnalyzer.Implementation.Editors
{
    public class PickNetEditor : UserControl
    {
        /// <summary>
        /// The row checked last; it is the one unchecked when another row's check changes.
        /// </summary>
        private DataRow lastCheckedRow;
        private DataTable table;
        private IContainer components;
        private DataGridView dataGridView;
        private Button okButton;
        private Button cancelButton;
        private FilterTextBox filterTextBox;
        private RealNumberTextBox filterConnectionTextBox;
        private CheckBox filterCheckBox;
        private CheckBox filterByConnectPolyCheckBox;
        private CheckBox filterByMinCountCheckBox;
        private Panel panel1;
        private Panel panel2;

        public PickNetEditor()
        {
            InitializeComponent();
        }

        public Button CancelButton
        {
            get { return cancelButton; }
        }

        public Button AcceptButton
        {
            get { return okButton; }
        }

        /// <summary>
        /// Brackets wrap the LIKE wildcards * and % and the brackets themselves, and a single quote
        /// is doubled so it stays inside the quoted literal; e.g. a*b'c becomes a[*]b''c.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                {
                    escaped.Append('[').Append(ch).Append(']');
                }
                else if (ch == '\'')
                {
                    escaped.Append("''");
                }
                else
                {
                    escaped.Append(ch);
                }
            }
            return escaped.ToString();
        }

        private DataView GetFilteredView(bool connectedPolyOnly,
                                         bool filterByMinPins, int minPins,
                                         string nameFilter
            )
        {
            // Conditions are joined with And; with none the filter stays empty and every row
            // shows.
            string condition = "";
            if (connectedPolyOnly)
            {
                condition += String.Format("{0} = 1", "PlaneNet");
            }
            if (filterByMinPins)
            {
                string pinCountCondition = String.Format("{0} >= '{1}'",
                                                         "PinCount",
                                                         minPins.ToString());
                if (String.IsNullOrEmpty(condition))
                {
                    condition = pinCountCondition;
                }
                else
                {
                    condition = condition + " And " + pinCountCondition;
                }
            }

            if (!String.IsNullOrWhiteSpace(nameFilter))
            {
                // Wildcards on both sides match the text anywhere in the name, e.g. VCC matches
                // +VCC_3V3.
                string nameCondition = String.Format("{0} LIKE '*{1}*'",
                                                     "Name",
                                                     EscapeLikeValue(nameFilter));
                if (String.IsNullOrEmpty(condition))
                {
                    condition = nameCondition;
                }
                else
                {
                    condition = condition + " And " + nameCondition;
                }
            }

            return new DataView(table)
                   {
                       RowFilter = condition,
                       Sort = "Name ASC"
                   };
        }

        public void Init(IEnumerable<NetObject> netList, string defaultNet,
                         bool pickingGND, bool filterByMinPins, string netNameFilter)
        {
            // The plane/polygon filter starts on only when picking ground.
            filterByConnectPolyCheckBox.Checked = pickingGND;
            filterByMinCountCheckBox.Checked = filterByMinPins;

            table = new DataTable();

            table.Columns.Add("[X]", typeof (bool));
            table.Columns.Add("Name", typeof (string));
            table.Columns.Add("PinCount", typeof (int));
            table.Columns.Add("PlaneNet", typeof (bool));
            table.Columns.Add("Object", typeof (NetObject));

            foreach (NetObject net in netList)
            {
                DataRow newRow = table.NewRow();

                newRow[0] = false;
                newRow[1] = net.Name;
                newRow[2] = net.Connections;
                newRow[3] = net.ConnectWithPolyAndPlanes;
                newRow[4] = net;

                table.Rows.Add(newRow);

                // A given default net takes precedence; the GND or Ground name match, in any case,
                // is tried only with no default and when picking ground.
                if (!String.IsNullOrWhiteSpace(defaultNet))
                {
                    if (net.Name == defaultNet)
                    {
                        lastCheckedRow = newRow;
                        newRow[0] = true;
                    }
                }
                else if (pickingGND)
                {
                    if (string.Equals(net.Name, "GND", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(net.Name, "Ground", StringComparison.OrdinalIgnoreCase))
                    {
                        lastCheckedRow = newRow;
                        newRow[0] = true;
                    }
                }
            }

            // Setting these controls raises their change events, which already rebuild the view;
            // the UpdateView call below covers the case without a name filter.
            if (!String.IsNullOrWhiteSpace(netNameFilter))
            {
                filterCheckBox.Checked = true;
                filterTextBox.Text = netNameFilter;
            }

            UpdateView();

            // Columns are set up after the first DataSource is bound, since the grid creates them
            // from the view; only the check column is editable, and the count, plane flag and
            // object columns are hidden.
            dataGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridView.Columns[0].ReadOnly = false;

            dataGridView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView.Columns[1].ReadOnly = true;

            dataGridView.Columns[2].Visible = false;
            dataGridView.Columns[3].Visible = false;
            dataGridView.Columns[4].Visible = false;

            dataGridView.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
            dataGridView.CellValueChanged += DataGridView_CellValueChanged;
        }

        private void DataGridView_CellValueChanged(object sender,
                                                   DataGridViewCellEventArgs e)
        {
            // Rows not bound to a table row are ignored.
            if (dataGridView.Rows[e.RowIndex].DataBoundItem != null)
            {
                DataRow row =
                    ((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem)
                        .Row;
                if (e.ColumnIndex == 0) //selection column
                {
                    // Any change in the check column, check or uncheck, clears the row remembered
                    // before and makes this row the remembered one.
                    if (lastCheckedRow != null)
                    {
                        lastCheckedRow[e.ColumnIndex] = false;
                    }
                    lastCheckedRow = row;
                }
            }
        }

        private void UpdateView()
        {
            if (table != null)
            {
                int minPins;
                string errorMessage;
                // The min-count filter applies only when the text gives a count above zero, and
                // the name filter only when the name box is checked and its text is valid;
                // otherwise those conditions are left out.
                StringUtils.TryParseIntString(filterConnectionTextBox.Text, out minPins, out errorMessage);
                DataView view = GetFilteredView(filterByConnectPolyCheckBox.Checked,
                                  filterByMinCountCheckBox.Checked && minPins > 0,
                                  minPins,
                                  filterCheckBox.Checked && filterTextBox.IsValid() ? filterTextBox.Text : "");
                dataGridView.DataSource = view;
            }
        }

        private void DataGridView_CurrentCellDirtyStateChanged(object sender,
                                                               EventArgs e)
        {
            // Committing at once makes a checkbox click raise CellValueChanged immediately instead
            // of when the cell loses focus.
            if (dataGridView.CurrentCell is DataGridViewCheckBoxCell)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        public string GetPickedNetName()
        {
            // Returns the first checked name in table order, whether filtered out or not, and ""
            // when none is checked.
            foreach (DataRow row in table.Rows)
            {
                if (Convert.ToBoolean(row[0]))
                {
                    return Convert.ToString(row[1]);
                }
            }
            return "";
        }

        private void FilterControlStatusChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Filter controls go on the top panel and OK and Cancel, with their dialog results, on the
        /// bottom; all five filter controls share FilterControlStatusChanged, both filter
        /// checkboxes start checked and the minimum count starts at 3.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.filterTextBox = new PDNAnalyzer.CommonControl.FilterTextBox(this.components);
            this.filterConnectionTextBox = new UITest.RealNumberTextBox();
            this.filterCheckBox = new System.Windows.Forms.CheckBox();
            this.filterByConnectPolyCheckBox = new System.Windows.Forms.CheckBox();
            this.filterByMinCountCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView.Location = new System.Drawing.Point(3, 75);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.Size = new System.Drawing.Size(269, 256);
            this.dataGridView.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(114, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(195, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // filterCheckBox
            // 
            this.filterCheckBox.AutoSize = true;
            this.filterCheckBox.Location = new System.Drawing.Point(3, 51);
            this.filterCheckBox.Name = "filterCheckBox";
            this.filterCheckBox.Size = new System.Drawing.Size(15, 14);
            this.filterCheckBox.TabIndex = 7;
            this.filterCheckBox.UseVisualStyleBackColor = true;
            this.filterCheckBox.CheckedChanged += new System.EventHandler(this.FilterControlStatusChanged);
            // 
            // filterByConnectPolyCheckBox
            // 
            this.filterByConnectPolyCheckBox.AutoSize = true;
            this.filterByConnectPolyCheckBox.Checked = true;
            this.filterByConnectPolyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterByConnectPolyCheckBox.Location = new System.Drawing.Point(3, 4);
            this.filterByConnectPolyCheckBox.Name = "filterByConnectPolyCheckBox";
            this.filterByConnectPolyCheckBox.Size = new System.Drawing.Size(262, 17);
            this.filterByConnectPolyCheckBox.TabIndex = 5;
            this.filterByConnectPolyCheckBox.Text = "Only display nets connected to planes &&  polygons";
            this.filterByConnectPolyCheckBox.UseVisualStyleBackColor = true;
            this.filterByConnectPolyCheckBox.CheckedChanged += new System.EventHandler(this.FilterControlStatusChanged);
            // 
            // filterByMinCountCheckBox
            // 
            this.filterByMinCountCheckBox.AutoSize = true;
            this.filterByMinCountCheckBox.Checked = true;
            this.filterByMinCountCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterByMinCountCheckBox.Location = new System.Drawing.Point(3, 27);
            this.filterByMinCountCheckBox.Name = "filterByMinCountCheckBox";
            this.filterByMinCountCheckBox.Size = new System.Drawing.Size(164, 17);
            this.filterByMinCountCheckBox.TabIndex = 6;
            this.filterByMinCountCheckBox.Text = "Filter by min # of connections";
            this.filterByMinCountCheckBox.UseVisualStyleBackColor = true;
            this.filterByMinCountCheckBox.CheckedChanged += new System.EventHandler(this.FilterControlStatusChanged);
            // 
            // filterTextBox
            // 
            this.filterTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.filterTextBox.Location = new System.Drawing.Point(24, 48);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Size = new System.Drawing.Size(247, 20);
            this.filterTextBox.TabIndex = 9;
            this.filterTextBox.Text = "<Filter By Name>";
            this.filterTextBox.TextChanged += new System.EventHandler(this.FilterControlStatusChanged);
            // 
            // filterConnectionTextBox
            // 
            this.filterConnectionTextBox.Location = new System.Drawing.Point(183, 25);
            this.filterConnectionTextBox.Name = "filterConnectionTextBox";
            this.filterConnectionTextBox.Size = new System.Drawing.Size(89, 20);
            this.filterConnectionTextBox.TabIndex = 8;
            this.filterConnectionTextBox.Text = "3";
            this.filterConnectionTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.filterConnectionTextBox.TextType = PDNA.Common.StringUtils.NumberTextType.Integer;
            this.filterConnectionTextBox.TextValue = 3D;
            this.filterConnectionTextBox.TextChanged += new System.EventHandler(this.FilterControlStatusChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView);
            this.panel1.Controls.Add(this.filterTextBox);
            this.panel1.Controls.Add(this.filterByMinCountCheckBox);
            this.panel1.Controls.Add(this.filterConnectionTextBox);
            this.panel1.Controls.Add(this.filterByConnectPolyCheckBox);
            this.panel1.Controls.Add(this.filterCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(276, 337);
            this.panel1.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.okButton);
            this.panel2.Controls.Add(this.cancelButton);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 337);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(276, 44);
            this.panel2.TabIndex = 11;
            // 
            // PickNetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "PickNetEditor";
            this.Size = new System.Drawing.Size(276, 381);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
