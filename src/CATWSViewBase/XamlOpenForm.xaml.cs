/*
 * Lets the user choose among workspace-opening providers, shows the chosen provider's wizard UI
 * and completes the open through it. Only adaptors implementing IOpenWorkspace are kept, and the
 * combo box is filled from the same list in the same order, so a selected index is also an index
 * into _providerList. A selection change replaces the panel content with that provider's UI and
 * broadcasts an Activate request. OK validates, runs OnFinishOpenTask, cancels every other
 * provider and sets DialogResult to true, after which WsName holds the name the provider returned.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Interaction logic for XamlOpenForm.xaml
    /// </summary>
    public partial class XamlOpenForm : Window
    {
        /// <summary>
        /// Contains only IOpenWorkspace providers; position i matches combo item i.
        /// </summary>
        private readonly List<CATWSViewToolBarAdaptor> _providerList;
        private string _wsName = "";

        public string WsName
        {
            get { return _wsName; }
        }

        public XamlOpenForm(List<CATWSViewToolBarAdaptor> listbar, string workspaceName)
        {
            InitializeComponent();
            // Both this filter and the loop below take adaptors in listbar order, so indexes stay
            // aligned.
            _providerList = listbar.FindAll(bar => bar is IOpenWorkspace);
            foreach (CATWSViewToolBarAdaptor bar in listbar)
            {
                IOpenWorkspace bar1 = bar as IOpenWorkspace;
                if (bar1 != null)
                    _provCB.Items.Add(bar1.GetOpenName());
            }
            // Set before selecting the first item, since the selection handler hands _wsName to
            // the provider.
            _wsName = workspaceName;
            if (_provCB.Items.Count > 0)
            {
                _provCB.SelectedIndex = 0;
            }
            // A lone provider leaves nothing to pick, so the chooser and its label are hidden.
            if (_provCB.Items.Count == 1)
            {
                _provCB.Visibility = Visibility.Hidden;
                label1.Visibility = Visibility.Hidden;
            }
        }

        public void OK_Click(object sender, RoutedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            // Nothing happens when no provider is selected.
            if (index < 0)
                return;
            IOpenWorkspace bar = _providerList[index] as IOpenWorkspace;
            if (bar != null && !bar.OpenValidation())
                return;

            // Disabling both buttons blocks further clicks while the open runs; a nonzero result
            // below restores them and keeps the dialog open.
            OKBtn.IsEnabled = false;
            CancelBtn.IsEnabled = false;

            if (_wsName == null)
                _wsName = "";

            // OnFinishOpenTask may change _wsName through ref; WsName then exposes the updated
            // value.
            if (bar != null && bar.OnFinishOpenTask(ref _wsName) != 0)
            {
                OKBtn.IsEnabled = true;
                CancelBtn.IsEnabled = true;
                return;
            }

            // For example, with providers 0, 1, 2 and index 2 chosen, providers 0 and 1 get
            // OnCancelOpenTask.
            for (int i = 0; i < _providerList.Count; i++)
            {
                if (i != index)
                {
                    IOpenWorkspace bar1 = _providerList[i] as IOpenWorkspace;
                    if (bar1 != null)
                        bar1.OnCancelOpenTask();
                }
            }
            DialogResult = true;
        }

        private void _provCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            IOpenWorkspace bar = _providerList[index] as IOpenWorkspace;
            if (bar != null)
            {
                UIElement wizardui = bar.GetWizardOpenUIElement();
                if (wizardui != null)
                {
                    wizardui.Visibility = Visibility.Visible;
                    bar.OnActivateOpenTabs(_wsName);

                    panel1.Children.Clear();
                    panel1.Children.Add(wizardui);
                    panel1.UpdateLayout();
                }
            }
            // This request goes out whether or not a UI was shown.
            CatEventManager.Instance().SendRequestEvent(new CatActivateEventArgs(CATCommands.Activate, bar));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            // A negative index yields null, so nothing is cancelled when no provider is selected.
            IOpenWorkspace bar = index < 0 ? null : _providerList[index] as IOpenWorkspace;
            if (bar != null)
                bar.OnCancelOpenTask();
        }

    }
}
