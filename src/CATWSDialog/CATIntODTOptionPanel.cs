/*
 * User control that shows and edits the mkodt replay options kept by OdtIntOptionPaneModel: the
 * number of jobs, one of plain replay, memory check or coverage, and extra options. ReadOptions
 * loads a new model into the controls. Each getter and SaveOptions first copies the controls back
 * into the model through UpdateModel, so the results match what is on screen.
 */
using System;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// mkodt options with memory check and coverage
    /// </summary>
    public class CATIntODTOptionPanel : UserControl
    {
        private OdtIntOptionPaneModel _model;
        private NumericUpDown _JobsNUD;
        private RadioButton _PlainRB;
        private RadioButton _MemoryCheckRB;
        private RadioButton _CoverageRB;
        private TextBox _OthersTB;

        public CATIntODTOptionPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the options saved in the current workspace
        /// </summary>
        public void ReadOptions()
        {
            _model = new OdtIntOptionPaneModel();
            int jobs;
            // A saved job count that does not parse becomes 1, and a parsed one is clamped to
            // 1..Maximum (64): "100" shows 64 and "0" shows 1.
            _JobsNUD.Value = int.TryParse(_model.NumberOfJobs, out jobs) ? Math.Max(1, Math.Min(jobs, (int)_JobsNUD.Maximum)) : 1;
            _MemoryCheckRB.Checked = _model.WithReplayMemoryCheck;
            // Memory check wins when both flags are saved, because only one radio button can be
            // on. Plain replay is checked when neither flag is set.
            _CoverageRB.Checked = !_model.WithReplayMemoryCheck && _model.WithCoverage;
            _PlainRB.Checked = !_MemoryCheckRB.Checked && !_CoverageRB.Checked;
            _OthersTB.Text = _model.OthersOptions.Trim();
        }

        /// <summary>
        /// The options to add to the mkodtjobs command line (leading blank)
        /// </summary>
        public string GetOptions()
        {
            UpdateModel();
            return _model.GetOptions;
        }

        /// <summary>
        /// Saves the options in the current workspace
        /// </summary>
        public void SaveOptions()
        {
            UpdateModel();
            _model.SaveOptions();
        }

        /// <summary>
        /// Replay with the memory check
        /// </summary>
        public bool ReplayMemoryCheck()
        {
            UpdateModel();
            return _model.WithReplayMemoryCheck;
        }

        /// <summary>
        /// Replay measuring the coverage
        /// </summary>
        public bool ActivateCoverage()
        {
            UpdateModel();
            return _model.WithCoverage;
        }

        private void UpdateModel()
        {
            // Builds a model when ReadOptions was never called, so the getters still work from the
            // controls' defaults.
            if (_model == null)
                _model = new OdtIntOptionPaneModel();
            _model.NumberOfJobs = _JobsNUD.Value.ToString();
            _model.WithReplayMemoryCheck = _MemoryCheckRB.Checked;
            _model.WithCoverage = _CoverageRB.Checked;
            _model.OthersOptions = _OthersTB.Text;
        }

        private void InitializeComponent()
        {
            _JobsNUD = new NumericUpDown { Name = "_JobsNUD", Minimum = 1, Maximum = 64, Value = 1, Width = 60 };
            _PlainRB = new RadioButton { Name = "_PlainRB", Text = "Replay", AutoSize = true, Checked = true };
            _MemoryCheckRB = new RadioButton { Name = "_MemoryCheckRB", Text = "Replay with memory check", AutoSize = true };
            _CoverageRB = new RadioButton { Name = "_CoverageRB", Text = "Replay with coverage", AutoSize = true };
            _OthersTB = new TextBox { Name = "_OthersTB", Width = 400 };
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill };
            layout.Controls.AddRange(new Control[]
                {
                    new Label { Text = "Number of jobs:", AutoSize = true }, _JobsNUD,
                    _PlainRB, _MemoryCheckRB, _CoverageRB,
                    new Label { Text = "Other mkodt options:", AutoSize = true }, _OthersTB
                });
            Text = "Options";
            Controls.Add(layout);
        }
    }
}
