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
        CATCMD_CMDPROMPT,
        CATCMD_EXPLORE,
        CATCMD_IMPORTRT,
        CATCMD_REFRESH,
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
        catCmdErrMsg,
        catNewWorkspace,
        catOpenWorkspace
    }
}
