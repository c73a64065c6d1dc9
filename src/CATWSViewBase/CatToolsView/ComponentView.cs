/*
 * Shows the workspace files that a ComponentViewModel keeps, filtered by the text box and the path
 * and case options. The explorer delivers the file list through FillComponentListUi, which loads
 * the model and rebuilds the list box. Filter and option changes are written into the model,
 * followed by an explicit rebuild. The model itself only pushes Ratio changes back.
 * Double-clicking a file opens it through CatNavig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Component finder: the files of the workspace, filtered by name or path
    /// </summary>
    public class ComponentView : UserControl
    {
        /// <summary>
        /// Matches the signature of FillComponentListUi.
        /// </summary>
        public delegate void FillComponentList(string rootPath, Hashtable list);

        private readonly ComponentViewModel _model;

        private TextBox _filterTB;
        private RadioButton _fullPathRB;
        private RadioButton _localPathRB;
        private CheckBox _caseCB;
        private Label _ratioLbl;
        private ListBox _componentLB;

        public ComponentView()
        {
            InitializeComponent();
            _model = new ComponentViewModel();
            _fullPathRB.Checked = _model.SearchFullPath;
            _localPathRB.Checked = _model.SearchLocalPath;
            _caseCB.Checked = _model.CaseSensitivePath;
            _model.PropertyChanged += Model_PropertyChanged;
            RefreshList();
            // the explorer fills the finder through the tools
            CatwsViewTools.Instance().ComponentViewer = this;
        }

        /// <summary>
        /// Clears the registration only when disposing, so the tools no longer hand lists to a
        /// disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CatwsViewTools.Instance().ComponentViewer = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fills the finder with the files listed from the explorer (relative path -> framework)
        /// </summary>
        public void FillComponentListUi(string rootPath, Hashtable list)
        {
            // Each key and value is cast to string, so a non-string entry throws
            // InvalidCastException before the model changes.
            var files = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in list)
                files[(string)entry.Key] = (string)entry.Value;
            _model.RootPath = rootPath;
            _model.SetList(files);
            // Model_PropertyChanged refreshes only the ratio label, so the list has to be rebuilt
            // here.
            RefreshList();
        }

        /// <summary>
        /// Shows the files the model keeps with the filter and options of the view, and their count
        /// </summary>
        private void RefreshList()
        {
            // BeginUpdate and EndUpdate keep the list box from repainting once per added item.
            _componentLB.BeginUpdate();
            _componentLB.Items.Clear();
            foreach (PathObject file in _model.FilteredList)
                _componentLB.Items.Add(file);
            _componentLB.EndUpdate();
            _ratioLbl.Text = _model.Ratio;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Ratio")
                return;
            // Ratio may change on another thread; BeginInvoke posts the label update to the UI
            // thread without waiting.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(() => _ratioLbl.Text = _model.Ratio));
            else
                _ratioLbl.Text = _model.Ratio;
        }

        private void FilterTB_TextChanged(object sender, EventArgs e)
        {
            _model.filterString = _filterTB.Text;
            RefreshList();
        }

        private void Options_Changed(object sender, EventArgs e)
        {
            // Only the full-path button and the case box are wired. Both radio buttons sit in
            // searchPanel, so checking the local one unchecks the full one and still raises this
            // handler.
            _model.SearchFullPath = _fullPathRB.Checked;
            _model.CaseSensitivePath = _caseCB.Checked;
            RefreshList();
        }

        /// <summary>
        /// Opens the file in the editor
        /// </summary>
        private void ComponentLB_DoubleClick(object sender, EventArgs e)
        {
            var file = _componentLB.SelectedItem as PathObject;
            if (file == null)
                return;
            // The list holds paths relative to the root: root "ws" with "FW\src\a.cpp" opens
            // "ws\FW\src\a.cpp".
            CatNavig.OpenDoc(Path.Combine(_model.RootPath, file.filePath));
        }

        private void InitializeComponent()
        {
            var searchPanel = new TableLayoutPanel();
            var lookForLbl = new Label();
            _filterTB = new TextBox();
            _fullPathRB = new RadioButton();
            _localPathRB = new RadioButton();
            _caseCB = new CheckBox();
            _ratioLbl = new Label();
            _componentLB = new ListBox();
            searchPanel.SuspendLayout();
            SuspendLayout();
            //
            // searchPanel
            //
            searchPanel.AutoSize = true;
            searchPanel.ColumnCount = 4;
            searchPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            searchPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            searchPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            searchPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            searchPanel.Controls.Add(lookForLbl, 0, 0);
            searchPanel.Controls.Add(_filterTB, 1, 0);
            searchPanel.Controls.Add(_ratioLbl, 2, 0);
            searchPanel.Controls.Add(_fullPathRB, 1, 1);
            searchPanel.Controls.Add(_localPathRB, 1, 2);
            searchPanel.Controls.Add(_caseCB, 2, 1);
            searchPanel.SetColumnSpan(_caseCB, 2);
            searchPanel.Dock = DockStyle.Top;
            searchPanel.Name = "searchPanel";
            searchPanel.RowCount = 3;
            //
            // lookForLbl
            //
            lookForLbl.Anchor = AnchorStyles.Left;
            lookForLbl.AutoSize = true;
            lookForLbl.Name = "lookForLbl";
            lookForLbl.Text = CATWSViewBase_nls.LookFor;
            //
            // _filterTB
            //
            _filterTB.Dock = DockStyle.Fill;
            _filterTB.Name = "_filterTB";
            _filterTB.TabIndex = 0;
            _filterTB.TextChanged += FilterTB_TextChanged;
            //
            // _ratioLbl
            //
            _ratioLbl.Anchor = AnchorStyles.Left;
            _ratioLbl.AutoSize = true;
            _ratioLbl.Name = "_ratioLbl";
            //
            // _fullPathRB
            //
            _fullPathRB.AutoSize = true;
            _fullPathRB.Name = "_fullPathRB";
            _fullPathRB.TabIndex = 1;
            _fullPathRB.Text = CATWSViewBase_nls.Search_into_full_path;
            _fullPathRB.CheckedChanged += Options_Changed;
            //
            // _localPathRB
            //
            _localPathRB.AutoSize = true;
            _localPathRB.Name = "_localPathRB";
            _localPathRB.TabIndex = 2;
            _localPathRB.Text = CATWSViewBase_nls.Search_into_file_name;
            //
            // _caseCB
            //
            _caseCB.AutoSize = true;
            _caseCB.Name = "_caseCB";
            _caseCB.TabIndex = 3;
            _caseCB.Text = "Case sensitive";
            _caseCB.CheckedChanged += Options_Changed;
            //
            // _componentLB
            //
            _componentLB.DisplayMember = "ComponentText";
            _componentLB.Dock = DockStyle.Fill;
            _componentLB.HorizontalScrollbar = true;
            _componentLB.IntegralHeight = false;
            _componentLB.Name = "_componentLB";
            _componentLB.TabIndex = 4;
            _componentLB.DoubleClick += ComponentLB_DoubleClick;
            //
            // ComponentView
            //
            Controls.Add(_componentLB);
            Controls.Add(searchPanel);
            Name = "ComponentView";
            Size = new Size(400, 300);
            searchPanel.ResumeLayout(false);
            searchPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
