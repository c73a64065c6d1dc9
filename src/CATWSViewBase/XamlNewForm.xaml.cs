/*
 * Presents a dialog for choosing one of several workspace-creation providers, showing its wizard
 * UI, and finishing the creation through it. The constructor keeps only adaptors that implement
 * INewWorkspace, in the same order as the combo box entries, so a combo index addresses
 * _providerList directly. Changing the selection swaps the panel to the chosen provider's UI. OK
 * validates, finishes with the selected provider, cancels all the others and closes with a true
 * result, after which WsName can be read.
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
    /// Interaction logic for XamlNewForm.xaml
    /// </summary>
    public partial class XamlNewForm : Window
    {
        /// <summary>
        /// Holds only INewWorkspace providers, so index i here matches combo item i.
        /// </summary>
        private readonly List<CATWSViewToolBarAdaptor> _providerList;
        private string _wsName = "";
        public string WsName
        {
            get { return _wsName; }
        }

        public XamlNewForm(List<CATWSViewToolBarAdaptor> listbar, string workspaceName = "")
        {
            InitializeComponent();
            // FindAll and the loop below both keep the INewWorkspace adaptors in list order, which
            // keeps the combo and list indexes aligned.
            _providerList = listbar.FindAll(bar => bar is INewWorkspace);
            foreach (CATWSViewToolBarAdaptor bar in listbar)
            {
                INewWorkspace bar1 = bar as INewWorkspace;
                if (bar1 != null)
                    _provCB.Items.Add(bar1.GetNewName());
            }
            // Assigned before an item is selected, because the selection handler passes _wsName to
            // the provider.
            _wsName = workspaceName;
            if (_provCB.Items.Count > 0)
                _provCB.SelectedIndex = 0;
            // With a single provider there is nothing to choose, so the chooser and its label are
            // hidden.
            if (_provCB.Items.Count == 1)
            {
                _provCB.Visibility = Visibility.Hidden;
                label1.Visibility = Visibility.Hidden;
            }
        }

        public void OK_Click(object sender, RoutedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            if (index < 0)
                return;
            INewWorkspace bar = _providerList[index] as INewWorkspace;
            if (bar != null && !bar.NewValidation())
                return;

            // The buttons stay disabled while the provider finishes; a nonzero return below
            // re-enables them and leaves the dialog open.
            OKBtn.IsEnabled = false;
            CancelBtn.IsEnabled = false;

            if (_wsName == null)
                _wsName = "";

            // The provider may replace the name through ref, and that value is what WsName returns
            // afterwards.
            if (bar != null && bar.OnFinishNewTask(ref _wsName) != 0)
            {
                OKBtn.IsEnabled = true;
                CancelBtn.IsEnabled = true;
                return;
            }

            // For example, with three providers and index 1 chosen, providers 0 and 2 receive
            // OnCancelNewTask.
            for (int i = 0; i < _providerList.Count; i++)
            {
                if (i != index)
                {
                    INewWorkspace bar1 = _providerList[i] as INewWorkspace;
                    if (bar1 != null)
                        bar1.OnCancelNewTask();
                }
            }
            DialogResult = true;
        }

        private void _provCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            // The combo index is used directly, relying on the constructor keeping the combo items
            // and _providerList in the same order.
            INewWorkspace bar = _providerList[index] as INewWorkspace;
            if (bar != null)
            {
                UIElement wizardui = bar.GetWizardNewUIElement();
                if (wizardui != null)
                {
                    wizardui.Visibility = Visibility.Visible;
                    bar.OnActivateNewTabs(_wsName);

                    panel1.Children.Clear();
                    panel1.Children.Add(wizardui);
                    panel1.UpdateLayout();
                }
            }
            // The Activate request is sent even when bar is null or supplies no UI.
            CatEventManager.Instance().SendRequestEvent(new CatActivateEventArgs(CATCommands.Activate, bar));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int index = _provCB.SelectedIndex;
            // Only the selected provider is told to cancel here; the others are not notified.
            INewWorkspace bar = index < 0 ? null : _providerList[index] as INewWorkspace;
            if (bar != null)
                bar.OnCancelNewTask();
        }

    }
}
