namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Identifiers of the requests and notifications exchanged through CatEventManager
    /// </summary>
    public enum CATCommands
    {
        ActionRequest6,
        ActionRequest9,
        Activate,
        CATCMDIDActiveQueue,
        CATCMDIDCommandPromptRT,
        CATCMD_IMPORTRT,
        CATCmdIDBuildSelection,
        CATCmdIDExplore,
        CATWSViewChanged,
        CATWSViewTagWinOpen,
        CatCmdEventAdaptorActivated,
        CatCmdEventCmdPromptBt,
        CatCmdEventCmdPromptRt,
        CatCmdEventExploreMenu,
        CatCmdEventQueueCmdWnd,
        CatCmdEventRefreshTree,
        CatcmdIDActivateEngine,
        ExploreFromObject,
        NewWorkspace,
        OnCatEvent,
        OpenWorkspace,
        RefreshToolBar,
        RefreshTree,
        RefreshView,
        SETCONFIGURATION,
        WORKSPACECREATION,
        catNewWorkspace,
        catOpenWorkspace,

        // other names of the requests above, under which their senders send them
        /// <summary>the explorer menu's Command prompt: the build-time prompt of the selected nodes</summary>
        CATCMD_CMDPROMPT = CATCmdIDBuildSelection,
        /// <summary>the explorer menu's Explore: the folders of the selected nodes</summary>
        CATCMD_EXPLORE = CATCmdIDExplore,
        /// <summary>the explorer menu's Refresh: the tree is read again</summary>
        CATCMD_REFRESH = RefreshToolBar,
        /// <summary>the task list's Parse result: the compiler lines of the text go to the error list</summary>
        catCmdErrMsg = OnCatEvent
    }
}
