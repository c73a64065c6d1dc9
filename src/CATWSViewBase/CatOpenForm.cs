using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Open workspace dialog: the page of the chosen provider
    /// </summary>
    public class CatOpenForm : CatProviderForm
    {
        /// <summary>
        /// The adaptor list is shared by the open and new dialogs. This form keeps only the
        /// adaptors that implement IOpenWorkspace.
        /// </summary>
        public CatOpenForm(List<CATWSViewToolBarAdaptor> adaptors, string workspaceName)
            : base(adaptors, workspaceName, CATWSViewBase_nls.OpenWorkspace)
        {
        }

        /// <summary>
        /// This is called from the base constructor, before this constructor's body runs. A null
        /// name keeps the adaptor out of both the combo and the provider list.
        /// </summary>
        protected override string ProviderName(CATWSViewToolBarAdaptor bar)
        {
            var provider = bar as IOpenWorkspace;
            return provider != null ? provider.GetOpenName() : null;
        }

        protected override Control ActivatePage(CATWSViewToolBarAdaptor bar, string wsName)
        {
            // The cast cannot fail, because only adaptors that ProviderName accepted reach the
            // provider list.
            var provider = (IOpenWorkspace)bar;
            Control page = provider.GetWizardOpenCont();
            // The tabs are told the workspace name only when the provider gives a page.
            if (page != null)
                provider.OnActivateOpenTabs(wsName);
            return page;
        }

        protected override bool Validation(CATWSViewToolBarAdaptor bar)
        {
            return ((IOpenWorkspace)bar).OpenValidation();
        }

        protected override int Finish(CATWSViewToolBarAdaptor bar, ref string wsName)
        {
            return ((IOpenWorkspace)bar).OnFinishOpenTask(ref wsName);
        }

        protected override int Cancel(CATWSViewToolBarAdaptor bar)
        {
            return ((IOpenWorkspace)bar).OnCancelOpenTask();
        }
    }
}
