namespace QuavaNex.VisualStudio.CATWSViewBase {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis relancez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CATWSViewBase_nls {
        
        /// <summary>
        /// Created on first access to ResourceManager rather than at type load, so no resource work
        /// happens until a string is first needed.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes every lookup fall back to the calling thread's
        /// CurrentUICulture. A non-null value pins all lookups to that culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CATWSViewBase_nls() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // No lock guards this check, so two threads may both see null and each build a
                // manager, and the later assignment wins. Both managers read the same assembly
                // resources, so callers get the same strings either way.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the root namespace plus the resource file name,
                    // because that is how the embedded .resources stream is named. If the .resx is
                    // moved or renamed, or the namespace changes, every GetString below throws
                    // MissingManifestResourceException instead of returning text.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuavaNex.VisualStudio.CATWSViewBase.CATWSViewBase_nls", typeof(CATWSViewBase_nls).Assembly);
                    // Once set, the field is never reset. The manager and the per-culture resource
                    // sets it loads stay alive for the rest of the process.
                    resourceMan = temp;
                }
                // Never null once this getter has run, since the branch above always fills the
                // field.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null until a caller assigns a culture. Null here does not mean
                // "invariant"; it means "use the thread's UI culture".
                return resourceCulture;
            }
            set {
                // The field is static, so a new value changes lookups on every thread, not only
                // the caller's. Assigning null returns to per-thread CurrentUICulture. Strings
                // already fetched keep the language they were read in; only later reads use the
                // new culture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add all 3DEXPERIENCE SDK items into existing solution ....
        /// </summary>
        internal static string AddAllToSolution {
            get {
                // Each getter performs a fresh lookup keyed by its own property name, and nothing
                // is cached here beyond what ResourceManager keeps. The result therefore follows
                // Culture as it is at call time. A key missing from both the requested culture and
                // the neutral resources yields null, not an exception, so callers that format or
                // display the value must cope with null.
                return ResourceManager.GetString("AddAllToSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add 3DEXPERIENCE SDK items into existing solution (use normal solution item without SDK structure) ....
        /// </summary>
        internal static string AddToSolution {
            get {
                return ResourceManager.GetString("AddToSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to delete {0} ?.
        /// </summary>
        internal static string AreYouSureYouWantToDelete0 {
            get {
                // The text holds one format item, {0}, to be filled with string.Format. With the
                // English text shown, passing "Foo" gives "Are you sure you want to delete Foo ?".
                // The space before the question mark is part of the stored text.
                return ResourceManager.GetString("AreYouSureYouWantToDelete0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attach....
        /// </summary>
        internal static string Attach {
            get {
                return ResourceManager.GetString("Attach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attach some frameworks.....
        /// </summary>
        internal static string AttachSomeFrameworks {
            get {
                return ResourceManager.GetString("AttachSomeFrameworks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Build.
        /// </summary>
        internal static string Build {
            get {
                return ResourceManager.GetString("Build", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Build all (with mkmk) ....
        /// </summary>
        internal static string BuildAllWithMkmk {
            get {
                return ResourceManager.GetString("BuildAllWithMkmk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Building code ....
        /// </summary>
        internal static string BuildCode {
            get {
                // BuildCode and Build are separate entries. The progress text here and the short
                // command label are translated independently.
                return ResourceManager.GetString("BuildCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Build ID Card ....
        /// </summary>
        internal static string BuildIDCard {
            get {
                return ResourceManager.GetString("BuildIDCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Building tree ....
        /// </summary>
        internal static string BuildingTree {
            get {
                return ResourceManager.GetString("BuildingTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Build with mkmk ....
        /// </summary>
        internal static string BuildWithMkmk {
            get {
                return ResourceManager.GetString("BuildWithMkmk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Checking code ....
        /// </summary>
        internal static string CheckingCode {
            get {
                return ResourceManager.GetString("CheckingCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Check sources ....
        /// </summary>
        internal static string CheckSources {
            get {
                return ResourceManager.GetString("CheckSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clean & Build.
        /// </summary>
        internal static string CleanBuild {
            get {
                return ResourceManager.GetString("CleanBuild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Command Prompt....
        /// </summary>
        internal static string CommandPrompt {
            get {
                return ResourceManager.GetString("CommandPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compile.
        /// </summary>
        internal static string Compile {
            get {
                return ResourceManager.GetString("Compile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compile ID ....
        /// </summary>
        internal static string CompileId {
            get {
                return ResourceManager.GetString("CompileId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirm Delete.
        /// </summary>
        internal static string ConfirmDelete {
            get {
                return ResourceManager.GetString("ConfirmDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copy framework ....
        /// </summary>
        internal static string CopyFramework {
            get {
                return ResourceManager.GetString("CopyFramework", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copy locally directories for build-time [copy_locally_directories_for_buildtime].
        /// </summary>
        internal static string CopyLocallyDirectoriesForBuildtime {
            get {
                // The bracketed identifier is part of the stored text, not a placeholder. Only
                // curly-brace items are replaced by string.Format, so it is returned verbatim.
                return ResourceManager.GetString("CopyLocallyDirectoriesForBuildtime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Corresponding header not found .
        /// </summary>
        internal static string CorrespondingHeaderNotFound {
            get {
                return ResourceManager.GetString("CorrespondingHeaderNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Corresponding source not found .
        /// </summary>
        internal static string CorrespondingSourceNotFound {
            get {
                return ResourceManager.GetString("CorrespondingSourceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Delete.
        /// </summary>
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Directory {0} already exists! Operation cancelled!.
        /// </summary>
        internal static string Directory_already_exists__Operation_cancelled_ {
            get {
                // One format item, {0}, for the directory. The property name and key keep the
                // underscores generated from the resource name, so renaming either one means
                // changing the .resx entry too.
                return ResourceManager.GetString("Directory_already_exists__Operation_cancelled_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DS_command {0} untreated in {1}
        ///.
        /// </summary>
        internal static string DSCommand {
            get {
                // Two format items, {0} and {1}, and the stored text ends with a line break.
                // string.Format with fewer than two arguments throws FormatException. For example,
                // ("X", "Y") gives "DS_command X untreated in Y" followed by a newline.
                return ResourceManager.GetString("DSCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edit ID ....
        /// </summary>
        internal static string EditId {
            get {
                return ResourceManager.GetString("EditId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edit ID card ....
        /// </summary>
        internal static string EditIdCard {
            get {
                // EditId and EditIdCard are distinct keys. Changing one entry in the .resx leaves
                // the other untouched.
                return ResourceManager.GetString("EditIdCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enter the word you want to work with.
        /// </summary>
        internal static string EnterTheWordYouWantToWorkWith {
            get {
                return ResourceManager.GetString("EnterTheWordYouWantToWorkWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Explore....
        /// </summary>
        internal static string Explore {
            get {
                return ResourceManager.GetString("Explore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Extracting workspace....
        /// </summary>
        internal static string ExtractingWorkspace {
            get {
                return ResourceManager.GetString("ExtractingWorkspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à File Name:.
        /// </summary>
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Framework: {0} path can not be solved using prerequisite pathes !!!.
        /// </summary>
        internal static string FrameworkPathCanNotBeSolvedUsingPrerequisitePathes {
            get {
                // One format item, {0}, for the framework name. Calling string.Format with no
                // argument throws FormatException.
                return ResourceManager.GetString("FrameworkPathCanNotBeSolvedUsingPrerequisitePathes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Framework: {0} not compiled!!!.
        /// </summary>
        internal static string FwNotCompiled {
            get {
                // One format item, {0}. With "Fw1" the English text reads "Framework: Fw1 not
                // compiled!!!".
                return ResourceManager.GetString("FwNotCompiled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Generate intellisense ....
        /// </summary>
        internal static string GenerateIntellisense {
            get {
                return ResourceManager.GetString("GenerateIntellisense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Get prerequisite pathes ....
        /// </summary>
        internal static string GetPrerequisitePaths {
            get {
                return ResourceManager.GetString("GetPrerequisitePaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Initializing profile....
        /// </summary>
        internal static string InitializingProfile {
            get {
                return ResourceManager.GetString("InitializingProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intellisense ....
        /// </summary>
        internal static string Intellisense {
            get {
                return ResourceManager.GetString("Intellisense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid workspace path.
        /// </summary>
        internal static string InvalidWorkspacePath {
            get {
                return ResourceManager.GetString("InvalidWorkspacePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisé semblable à is null.
        /// </summary>
        internal static string is_null {
            get {
                // The stored text is a trailing fragment rather than a full sentence. Callers put
                // a name in front of it, so translations must keep that word order workable.
                return ResourceManager.GetString("is_null", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Link.
        /// </summary>
        internal static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Link all ....
        /// </summary>
        internal static string LinkAll {
            get {
                return ResourceManager.GetString("LinkAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Linking code ....
        /// </summary>
        internal static string LinkCode {
            get {
                return ResourceManager.GetString("LinkCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Link module ....
        /// </summary>
        internal static string LinkModule {
            get {
                return ResourceManager.GetString("LinkModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Load.
        /// </summary>
        internal static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Local copy of prerequisite files.
        /// </summary>
        internal static string LocalCopyOfPrerequisiteFiles {
            get {
                return ResourceManager.GetString("LocalCopyOfPrerequisiteFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Location:.
        /// </summary>
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Look for.
        /// </summary>
        internal static string LookFor {
            get {
                return ResourceManager.GetString("LookFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MkMk Toolbar.
        /// </summary>
        internal static string MkMkToolbar {
            get {
                return ResourceManager.GetString("MkMkToolbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Name.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New.
        /// </summary>
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New data ....
        /// </summary>
        internal static string NewData {
            get {
                return ResourceManager.GetString("NewData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New framework ....
        /// </summary>
        internal static string NewFramework {
            get {
                return ResourceManager.GetString("NewFramework", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New module ....
        /// </summary>
        internal static string NewModule {
            get {
                return ResourceManager.GetString("NewModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New workspace ....
        /// </summary>
        internal static string NewWorkspace {
            get {
                return ResourceManager.GetString("NewWorkspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No engine found !!!. 
        ///There must be an &quot;.engine&quot; in {0}/steer/codegen/prod.
        /// </summary>
        internal static string NoEngineFound {
            get {
                // The &quot; marks in the summary are XML escaping; the stored text contains plain
                // double quotes. {0} is followed by forward-slash segments. For example, a value
                // of C:\ws produces "C:\ws/steer/codegen/prod", with mixed separators, because the
                // text is used as is.
                return ResourceManager.GetString("NoEngineFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ODT_Replay: {0} selected tests!.
        /// </summary>
        internal static string ODT_Replay_Selection {
            get {
                // One format item, {0}, meant for the count. With 3 the English text reads
                // "ODT_Replay: 3 selected tests!".
                return ResourceManager.GetString("ODT_Replay_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open.
        /// </summary>
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open solution ....
        /// </summary>
        internal static string OpenSolution {
            get {
                return ResourceManager.GetString("OpenSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open workspace ....
        /// </summary>
        internal static string OpenWorkspace {
            get {
                return ResourceManager.GetString("OpenWorkspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please open a workspace and make only one selection.
        /// </summary>
        internal static string PleaseOpenAWorkspaceAndMakeOnlyOneSelection {
            get {
                return ResourceManager.GetString("PleaseOpenAWorkspaceAndMakeOnlyOneSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please open a workspace, select in first a command then select item.
        /// </summary>
        internal static string PleaseOpenAWorkspaceBefore {
            get {
                return ResourceManager.GetString("PleaseOpenAWorkspaceBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please open a workspace first ....
        /// </summary>
        internal static string PleaseOpenAWorkspaceFirst {
            get {
                return ResourceManager.GetString("PleaseOpenAWorkspaceFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prerequisite management ....
        /// </summary>
        internal static string PrerequisiteManagement {
            get {
                return ResourceManager.GetString("PrerequisiteManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prerequisites ....
        /// </summary>
        internal static string Prerequisites {
            get {
                return ResourceManager.GetString("Prerequisites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Refresh.
        /// </summary>
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Refresh runtimeview....
        /// </summary>
        internal static string RefreshRuntimeview {
            get {
                // Keys are matched case-sensitively because IgnoreCase is left false. This key and
                // RefreshTheRuntimeView are therefore separate entries with their own
                // translations.
                return ResourceManager.GetString("RefreshRuntimeview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Refresh solution ....
        /// </summary>
        internal static string RefreshSolution {
            get {
                return ResourceManager.GetString("RefreshSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Refresh the Runtime view ....
        /// </summary>
        internal static string RefreshTheRuntimeView {
            get {
                return ResourceManager.GetString("RefreshTheRuntimeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Removing compiled objects....
        /// </summary>
        internal static string RemovingCompiledObjects {
            get {
                return ResourceManager.GetString("RemovingCompiledObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Replay impacted tests ....
        /// </summary>
        internal static string ReplayImpactedTests {
            get {
                return ResourceManager.GetString("ReplayImpactedTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Replaying impacted tests ....
        /// </summary>
        internal static string ReplayingImpactedTests {
            get {
                return ResourceManager.GetString("ReplayingImpactedTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Replaying all unit tests for {0}....
        /// </summary>
        internal static string ReplayingUnitTests {
            get {
                // One format item, {0}, filled with what the tests are replayed for.
                return ResourceManager.GetString("ReplayingUnitTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Replay unit test ....
        /// </summary>
        internal static string ReplayUnitTest {
            get {
                return ResourceManager.GetString("ReplayUnitTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Run impacted ODTs.... (Run replay_all from {0}).
        /// </summary>
        internal static string RunImpactedODTs {
            get {
                // One format item, {0}, naming where replay_all runs from.
                return ResourceManager.GetString("RunImpactedODTs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Run tests ....
        /// </summary>
        internal static string RunTests {
            get {
                return ResourceManager.GetString("RunTests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save changes to the current solution ....
        /// </summary>
        internal static string SaveChangesToTheCurrentSolution {
            get {
                return ResourceManager.GetString("SaveChangesToTheCurrentSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Search file... .
        /// </summary>
        internal static string Search_file {
            get {
                return ResourceManager.GetString("Search_file", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Search into file name.
        /// </summary>
        internal static string Search_into_file_name {
            get {
                return ResourceManager.GetString("Search_into_file_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Search into full path....
        /// </summary>
        internal static string Search_into_full_path {
            get {
                return ResourceManager.GetString("Search_into_full_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Set prerequisite pathes ....
        /// </summary>
        internal static string SetPrerequisitePaths {
            get {
                return ResourceManager.GetString("SetPrerequisitePaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Show dependencies ....
        /// </summary>
        internal static string ShowDependencies {
            get {
                return ResourceManager.GetString("ShowDependencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sorry! No license found for that functionality!.
        /// </summary>
        internal static string SorryNoLicenseFoundForThisFunctionality {
            get {
                return ResourceManager.GetString("SorryNoLicenseFoundForThisFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Target path doesn&apos;t exist. Do you want to create it?.
        /// </summary>
        internal static string TargetPathDoesnTExistDoYouWantToCreateIt {
            get {
                // &apos; in the summary is XML escaping; the stored text holds a plain apostrophe.
                return ResourceManager.GetString("TargetPathDoesnTExistDoYouWantToCreateIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test.
        /// </summary>
        internal static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unexpected error: {0}.
        /// </summary>
        internal static string UnexpectedError {
            get {
                // One format item, {0}. With "timeout" the English text reads "Unexpected error:
                // timeout".
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unknown format.
        /// </summary>
        internal static string UnknownFormat {
            get {
                return ResourceManager.GetString("UnknownFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Updating environment: {0}....
        /// </summary>
        internal static string UpdatingEnvironment {
            get {
                // One format item, {0}, naming the environment being updated.
                return ResourceManager.GetString("UpdatingEnvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Upgrading prerequisite list ....
        /// </summary>
        internal static string UpgradingPrerequisiteList {
            get {
                return ResourceManager.GetString("UpgradingPrerequisiteList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Warning.
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Without SCM....
        /// </summary>
        internal static string WithoutSCM {
            get {
                return ResourceManager.GetString("WithoutSCM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Word selection.
        /// </summary>
        internal static string WordSelection {
            get {
                return ResourceManager.GetString("WordSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Workspace Finder ....
        /// </summary>
        internal static string WorkspaceFinder {
            get {
                return ResourceManager.GetString("WorkspaceFinder", resourceCulture);
            }
        }
    }
}
