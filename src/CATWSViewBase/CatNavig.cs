/*
 * Editor navigation and authoring helpers for the Visual Studio environment reached through
 * CatToolServices. They read the word at the caret, switch between C/C++ sources and headers, open
 * web pages about that word, and insert include lines, forward declarations, review tags and
 * doc-comment skeletons into the active document. File lookups walk the prerequisite roots from
 * CatToolServices.ReadPrereqFile and the framework's identity card (XML if present, else the .h
 * form), trying the framework itself before its prerequisites. NextMethod and PrevMethod copy the
 * global Find options into static fields before changing them and write them back afterwards, so
 * MemSearchOptions has to run before RestoreSearchOptions. Many failures are caught and handed to
 * CatLogManager.SendMail, and the caller gets an empty string or null.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using QuavaNex.VisualStudio.CATWSDialog;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;

using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.CATSCMBase;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
	/// <summary>
	/// Description résumée de CatNaviguation.
	/// </summary>
	public static class CatNavig
	{
		/// <summary>
		/// Accès au mot courant de l'éditeur de code 
		/// </summary>
		public static string CurrentEditorWord
		{
			// Returns the trimmed text of the active selection with a trailing "_var" removed, so
			// "Length_var" gives "Length". Results shorter than two characters come back as "".
			// There is no active document or text selection returns "" as well.
			get {
                DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
                Document doc = dte2.ActiveDocument;
				if(doc==null) return "";
				TextSelection ts = doc.Selection as TextSelection;
				if(ts!=null) 
				{
					// With nothing selected, the caret is moved one word left and then the
					// selection is extended one word right, which selects the word under the
					// caret. This changes the visible selection in the editor.
					if(ts.IsEmpty) 
					{
						ts.WordLeft(false, 1);
						ts.WordRight(true,1);
					}
                    string sret = ts.Text;
					sret = sret.Trim();

					// Ordinal comparison, so only the exact lowercase suffix is removed. The
					// length check below then runs on the shortened text, so "x_var" ends up as
					// "".
					if(sret.EndsWith("_var", StringComparison.Ordinal)) sret = sret.Substring(0,sret.Length - 4);
                    if (sret.Length < 2) sret = "";
                    return sret;
				}
				return "";
			}
		}

        static string CurrentEditorWordVar
        {
            // Same as CurrentEditorWord, including the side effect on the selection, except that a
            // "_var" suffix is kept. CrossRefV2 and AddClass use this version so they work on the
            // exact name typed in the code.
            get
            {
                DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
                Document doc = dte2.ActiveDocument;
                if (doc == null) return "";
                TextSelection ts = doc.Selection as TextSelection;
                if (ts != null)
                {
                    if (ts.IsEmpty)
                    {
                        ts.WordLeft(false, 1);
                        ts.WordRight(true, 1);
                    }
                    string sret = ts.Text;
                    sret = sret.Trim();

                    if (sret.Length < 2) sret = "";
                    return sret;
                }
                return "";
            }
        }

        static string AskForCurrentWord
        {
            // Fallback when the caret gives no usable word. Shows a modal input box and returns
            // what the user typed on OK, or "" on any other result; callers treat "" as a request
            // to stop.
            get
            {
                using (CatInputBox iBox = new CatInputBox())
                {
                    iBox.Text = CATWSViewBase_nls.WordSelection;
                    iBox._Label.Text = CATWSViewBase_nls.EnterTheWordYouWantToWorkWith;
                    if (iBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        return iBox._TBEdit.Text;
                }
                return "";
            }
        }

		/// <summary>
		/// Permet à partir d'un fichier .cpp, avec le mot courant dans l'éditeur, de récupérer le .h correspondant contenant
		/// le mot courant ou
		/// à partir d'un fichier .h , avec le mot courant dans l'éditeur, de récupérer le .cpp correspondant contenant
		/// le mot courant
		/// </summary>
		/// <returns>Le nom du fichier à créer(ou créé)</returns>
		public static string SwapImplDecl()
		{
			// Any exception, including the ArgumentException thrown below for a relative path
			// without a separator, ends in the catch block and the method returns "".
			try
			{
                DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
				if(dte2==null) return "";
				Document doc = dte2.ActiveDocument;
				if(doc==null) return "";
				// Read before the other document is opened, because CurrentEditorWord works on
				// whatever document is active at the time of the call.
				string sWordSelected = CurrentEditorWord;

				//on recupere le nom du fichier courant, ses elements
				string sFullPath = doc.FullName;
				string sFileName = Path.GetFileNameWithoutExtension(sFullPath);
				
				string sFullPathR = CatToolServices.FromFullPathToRelative(sFullPath);
				// The first segment of the workspace-relative path is taken as the framework name.
				// For example "MyFw\Mod.m\src\Foo.cpp" gives "MyFw".
				int ifirstsep = sFullPathR.IndexOf(Path.DirectorySeparatorChar);
				if(ifirstsep == -1) throw new ArgumentException(sFullPathR);//invalid argument
				string sFramework = sFullPathR.Substring(0, ifirstsep);

                string extension = Path.GetExtension(sFullPath);
                // Any extension beginning with ".h" (".h", ".hpp", ".hxx") counts as a header. Its
                // source is searched as ".cpp" first and then as ".c".
                if (extension != null && (extension.StartsWith(".h", StringComparison.OrdinalIgnoreCase)))
                {
                    //a partir d'un fichier .h il faut trouver le .cpp correspondant
                    string s_cpp = SearchCorrespondingSource(sFramework, sFileName + ".cpp");
		            if(string.IsNullOrEmpty(s_cpp))
			            s_cpp = SearchCorrespondingSource(sFramework, sFileName + ".c");

		            if(s_cpp.Length>0) 
		            {
			            // Opening the file makes it the active document, which NextMethod then
			            // searches.
			            OpenDoc(s_cpp);

			            if(!string.IsNullOrEmpty(sWordSelected))
			            {
				            //on ouvre le fichier s_cpp et on recherche le mot courant ::sWordSelected 
				            string expression = "::"+sWordSelected;
				            // NextMethod uses regular-expression syntax. The qualified form
				            // "::Word" is tried first so the definition is found; if it is not
				            // found, a plain search for the word follows.
				            if(NextMethod(expression) == vsFindResult.vsFindResultNotFound)
                                NextMethod(sWordSelected);
			            }
		            }
                    return s_cpp;
                }
                else if (extension != null && (extension.EndsWith(".cpp", StringComparison.OrdinalIgnoreCase) || extension.EndsWith(".c", StringComparison.OrdinalIgnoreCase)))
                {
                    string s_h = sFileName + ".h";
                    // LookForHeaderFile returns a full path or "" and shows a message box itself
                    // when nothing is found.
                    string sh = LookForHeaderFile(s_h);
                    if (sh.Length > 0) OpenDoc(sh);
                    if (!string.IsNullOrEmpty(sWordSelected)) 
                        NextMethod(sWordSelected);
                    // In this branch the short name, such as "Foo.h", is returned rather than the
                    // resolved path held in sh.
                    return s_h;
                }
            }
            catch(Exception ex)
			{
				CatLogManager.SendMail(ex);
			}
			return "";
		}

		/// <summary>
		/// Specialisation Check Architecture
		/// </summary>
		public static void CheckArchitecture()
		{
			// The typed word is used when the caret gives nothing; an empty answer cancels the
			// command without opening a browser.
			string currentWord = CurrentEditorWord;
			if (string.IsNullOrEmpty(currentWord))
				currentWord = AskForCurrentWord;
			if(string.IsNullOrEmpty(currentWord)) return;
			string sWsId = CatToolServices.Instance.GetEnvValue("ADL_FR_CATIA");
			// The word and the workspace level from the ADL_FR_CATIA environment value go into the
			// query string as they are, with no URL encoding applied here.
			string sURL = 
				"http://archsearch.example/cgi-bin/SEARCHCGI1.sh?ARCHI_OBJECT="
				+ currentWord 
				+ "&ARCHI_IGNORECASE="
				+ "-i&ARCHI_CLASSDIR=http%3A%2F%2Farchsearch.example%2Farchicheck%2F"
				+ sWsId + "%2FClassList"
				+ "&ARCHI_DIR=%2Fu%2Flego%2FArchiCheck%2F"+sWsId;
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			if(dte2 != null && dte2.ItemOperations!=null)
				dte2.ExecuteCommand("View.WebBrowser", sURL);
		}

        /// <summary>
        /// objType picks the page: 0 is a framework search, 1 displays the module named by viewObj,
        /// 2 derives the binary from the module's ImakeFile.mk. A null viewObj always forces 0, so
        /// Name and FullPath are only read when an object is present.
        /// </summary>
        public static void WebArchitectureDmu( CatWsViewObject viewObj = null, int objType=0)
        {
            // objType = 0 view , =1 Module
            string sWsId = CatToolServices.Instance.GetEnvValue("ADL_FR_CATIA"); // template fonction de la ligne de commande
            string sURL ="";

            if (viewObj == null)
                objType = 0;
            switch(objType)
            {
                case 0:
					sURL = "http://search.example/mashup-ui/page/archi?page=searchframework&Level="+sWsId;
                    break;
                case 1: //module display
					sURL = "http://search.example/mashup-ui/page/archi?page=displayframework&Level="+sWsId+"&TypeName=" + viewObj.Name;
                    break;
                case 2:
                    //on prend l'imakefile et on regarde LIBRARY, CONSTITUTEPROGRAM ou INTERPROOBJECT 
                    // on recupere le nom du module....
                    string docname = viewObj.Name.Trim();
					// ProjectTypeFromImakeFile gets docname by ref and may rewrite it. The
					// returned code picks the branch below: 1 is a program, 2 a library, 3 an
					// object loaded by another process, 0 none of these.
					int ityp = CatwsViewTools.ProjectTypeFromImakeFile(Path.Combine(viewObj.FullPath,"ImakeFile.mk"),ref docname);
                    switch(ityp)
                    {
                        case 0:
                            sURL = "http://search.example/mashup-ui/page/archi?page=searchframework&Level="+sWsId;
                            break;
                        case 1://CONSTITUTE PROGRAM=
							// Module names become binary names. "Foo.m" becomes "Foo.exe" and
							// "Foo" becomes "Foo.exe"; Replace affects every ".m" in the name, not
							// only the suffix.
							docname = docname.Contains(".m") ? docname.Replace(".m",".exe") : docname + ".exe";
                            sURL = "http://search.example/mashup-ui/page/archi?page=displaybinary&Level="+sWsId+"&TypeName=" + docname;
                        break;
                        case 2://LIBRARY
							sURL = "http://search.example/mashup-ui/page/archi?page=searchframework&Level="+sWsId;
                            break;
                        case 3://INTERPROOBJECT
							// Same rule with ".dll": "Foo.m" becomes "Foo.dll".
							docname = docname.Contains(".m") ? docname.Replace(".m",".dll") : docname + ".dll";
                            sURL = "http://search.example/mashup-ui/page/archi?page=displaybinary&Level="+sWsId+"&TypeName=" + docname;
                            break;
                    }
                break;
            }
            DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            if(dte2 != null && dte2.ItemOperations!=null)
                dte2.ExecuteCommand("View.WebBrowser", sURL);
        }

        /// <summary>
        /// Specialisation Check Integration
        /// </summary>
        public static void CrossRefV2()
        {
            // Uses the word without removing "_var".
            string currentWord = CurrentEditorWordVar;
			if (string.IsNullOrEmpty(currentWord))
				currentWord = AskForCurrentWord;
			if(string.IsNullOrEmpty(currentWord)) return;

			// sinon les sous dossiers n'apparaissent pas
			currentWord = currentWord.Replace('"', ' ');
            string sURL = "http://search.example/mashup-ui/page/xrefsearch?q=" + currentWord;

            string asmpath = Assembly.GetExecutingAssembly().Location;
            // dsxplore.exe is expected in the same directory as the executing assembly.
            string dsxplorepath = Path.Combine(Path.GetDirectoryName(asmpath),"dsxplore.exe");
            // The query lists level paths for the TCK_ID tool level, and the output is piped
            // through "sort -u" so duplicates are dropped; the command line is run through
            // CatDosCommand.
            string dsxplorecmd = "\"" + dsxplorepath + "\" \"datamodel_class:xrefrelease tool_level:" + CatToolServices.Instance.GetEnvValue("TCK_ID") + "\" -metas \"levelpath\" | sort -u";
            CatDosCommand cmd = new CatDosCommand("SCM", dsxplorecmd, "Change set");
            cmd.OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("SCM"); // IVsOutputWindowPane
            cmd.Category = "ADL";
            // The output is read from cmd.Trace after the call, so ExecuteDosCommand has to finish
            // before the trace is read.
            CatToolServices.Instance.ExecuteDosCommand(cmd);
            string trace = cmd.Trace.ToString();
            // When there is output, its first line is lowercased, URL-encoded and added as a
            // levelpath filter. With no output, the query is narrowed by the ADL_FR_CATIA tool
            // level if that value is set.
            if (trace.Length > 0)
            {
                string[] ares = trace.Split(new string[] { "\r\n" },
                                                StringSplitOptions.RemoveEmptyEntries);
                if (ares.Length > 0)
                    sURL = sURL + "&xreffeed.r=%2Bf%2Flevelpath%2F" + System.Web.HttpUtility.UrlEncode(ares[0].ToLower());
            }
            else
            {
                string sWsId = CatToolServices.Instance.GetEnvValue("ADL_FR_CATIA"); // template fonction de la ligne de commande
                if (!string.IsNullOrEmpty(sWsId))
                    sURL = sURL + "+tool_level%3A" + sWsId;
            }

            DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            if (dte2 != null && dte2.ItemOperations != null)
                dte2.ExecuteCommand("View.WebBrowser", sURL);
        }

		/// <summary>
		/// Copie le chemin relatif du document actif dans le presse-papiers
		/// </summary>
		public static void ControlShiftF()
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			Document doc = dte2.ActiveDocument;
			if(doc==null) return;
			// Puts the workspace-relative form of the active document's full path on the
			// clipboard; does nothing without an active document.
			Clipboard.SetText(CatToolServices.FromFullPathToRelative(doc.FullName));
		}

		/// <summary>
		/// Ouvre le header correspondant au mot courant
		/// </summary>
		/// <returns>le chemin du header ou "" si pas trouvé</returns>
		public static string GetHeaderPathFromCurSelection()
		{
			// Treats the word at the caret (or the typed word) as a class name with a header of
			// the same name. "Foo" looks up "Foo.h" starting from the active document's module and
			// framework.
			string currentWord = CurrentEditorWord;
			if (string.IsNullOrEmpty(currentWord))
				currentWord = AskForCurrentWord;
			if(string.IsNullOrEmpty(currentWord)) return "";
			string s_h = currentWord + ".h";
			string headerPath = LookForHeaderFile(s_h);
			// Opens the header when one is found and returns its path; on failure
			// LookForHeaderFile has already shown a message.
			if(!string.IsNullOrEmpty(headerPath)) OpenDoc(headerPath);
			return headerPath;
		}

		/// <summary>
		/// add to include directly from selection without multiple inheritance and simple forwards declaration
		/// use a mapping file includeMapping.txt in the code directory to map the classname to the include file
		/// </summary>
		public static void AddIncludeClassFromCurSelection()
		{
            string currentWord = CurrentEditorWord;
			if (string.IsNullOrEmpty(currentWord))
				currentWord = AskForCurrentWord;
			if(string.IsNullOrEmpty(currentWord)) return;
            //Traduction en include
			string path = Assembly.GetExecutingAssembly().Location;
			// retour a code
			int icode = path.LastIndexOf("code", StringComparison.Ordinal);
			path = icode >= 0 ? path.Substring(0,icode) : Path.GetDirectoryName(path);
			// on a le code folder
			Hashtable ht = new Hashtable();
			string savepath = Path.Combine(path,"includeMapping.txt");
			if(File.Exists(savepath))
			{
				using(StreamReader sr = new StreamReader(savepath))
				{
					while(!sr.EndOfStream)
					{
						string line=sr.ReadLine();
						if(line==null)
							continue;
						// Each line is split at its first space into class name and header base
						// name; lines without a space are skipped. For duplicate keys the first
						// line wins, so "Foo FooDefs" maps Foo to FooDefs.
						int sep = line.IndexOf(" ",StringComparison.Ordinal);
						if(sep<0)
						{
							continue;
						}
						else
						{
							string key = line.Substring(0,sep);							
							if(!ht.ContainsKey(key))
								ht.Add(key,line.Substring(sep+1));
						}
					}
				}
			}
			// Unmapped words are used as they are, so the line inserted is #include "Word.h".
			if(ht.ContainsKey(currentWord))
				currentWord = ht[currentWord] as string;
			string textToInsert = "#include \""+currentWord+".h\"";
			AddLineInDocument("#include",textToInsert);
        }
		
		/// <summary>
		/// Inserts textToInsert on the line after the first match of key in the active text
		/// document. Nothing is inserted if the exact text already appears anywhere in the buffer.
		/// Non-text documents and a missing text view leave the document unchanged.
		/// </summary>
		private static void AddLineInDocument(string key, string textToInsert)
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));

			Document curDoc = dte2.ActiveDocument;
			if (curDoc == null) return;
			if (curDoc.Type != "Text") return;
			TextDocument doc = (TextDocument)dte2.ActiveDocument.Object(string.Empty);
			TextSelection ts = doc.Selection;
			int lineSelected = ts.CurrentLine;
			
			IVsTextManager textManager = (IVsTextManager)CatToolServices.Instance.ServiceProvider.GetService(typeof(SVsTextManager));
			// The legacy IVsTextView is converted to its WPF host through IVsUserData with
			// guidIWpfTextViewHost, so the whole buffer can be read from the current snapshot.
			IVsTextView currentTextView; textManager.GetActiveView(1, null, out currentTextView);
			if (currentTextView == null)
				return;
			
			object holder = null;
			Guid guidViewHost = DefGuidList.guidIWpfTextViewHost;
			IVsUserData userData;
			userData = currentTextView as IVsUserData;
			if(userData != null)
				userData.GetData(ref guidViewHost, out holder);
			IWpfTextViewHost viewHost = (IWpfTextViewHost)holder;

			if(viewHost != null)
			{
				string content = viewHost.TextView.TextSnapshot.GetText();
				int iex = content.LastIndexOf(textToInsert, StringComparison.Ordinal);
				if(iex >= 0)
				{
					Trace.WriteLine(textToInsert+" already exist");
				}
				else
				{
					// sauvegarder le curseur actuel
					int caretline = ts.BottomPoint.Line;
					//rajouter l'include
					ts.StartOfDocument(false);
					// FindPattern from the top moves the selection to the first key occurrence.
					// LineDown and StartOfLine then place the new text at the start of the
					// following line.
					TextRanges tr = null; ts.FindPattern(key, (int)vsFindOptions.vsFindOptionsNone, ref tr);
					ts.LineDown();
					ts.StartOfLine();
					ts.Insert(textToInsert+Environment.NewLine,(int)vsInsertFlags.vsInsertFlagsCollapseToEnd);
					// One is added to the saved line because the inserted line pushes the original
					// caret position down one line.
					ts.GotoLine(caretline+1,false);
				}
			}
		}

        private static void AddLineInDocument2(string key, string textToInsert)
        {
            IVsTextManager textManager = (IVsTextManager)CatToolServices.Instance.ServiceProvider.GetService(typeof(SVsTextManager));
            IVsTextView currentTextView;
            textManager.GetActiveView(1, null, out currentTextView);

            if (currentTextView == null)
                return;

            IWpfTextViewHost viewHost = null;
            object holder;
            IVsUserData userData;
            Guid guidViewHost = DefGuidList.guidIWpfTextViewHost;
            userData = currentTextView as IVsUserData;
            if (userData != null)
                userData.GetData(ref guidViewHost, out holder);
            else
                return;
            if (holder != null) 
                viewHost = (IWpfTextViewHost)holder;
            if (viewHost == null)
                return;

            // utilisation de la nouvelle interface depuis IW 2014
            string content = viewHost.TextView.TextSnapshot.GetText();
            if (content == null)
                return;
            int iex = content.IndexOf(textToInsert, StringComparison.Ordinal);
            if (iex >= 0)
            {
                Trace.WriteLine(textToInsert + " already exist");
            }
            else
            {
                // Example: with key "* @quickReview" found at offset 120, the new tag line is
                // inserted at 120, so newer tags end up above older ones.
                iex = content.IndexOf(key, StringComparison.Ordinal);
                if (iex < 0)
                {
                    iex = 0;
                    textToInsert = "/** " + Environment.NewLine + textToInsert + Environment.NewLine + "*/";
                }
                viewHost.TextView.TextBuffer.Insert(iex, textToInsert+Environment.NewLine);
            }
        }

		public static void AddClass()
		{
            // The word is kept with any "_var" suffix.
            string currentWord = CurrentEditorWordVar;
			if (string.IsNullOrEmpty(currentWord))
				currentWord = AskForCurrentWord;
			if(string.IsNullOrEmpty(currentWord)) return;
			
			// Writes a forward declaration "class Word;" on the line after the first line
			// containing "class ". It is skipped if that exact declaration already exists.
			string textToInsert = "class "+currentWord+";";
            AddLineInDocument("class ",textToInsert);
		}

		public static void QuickReview()
		{
			string login,coR="",com="";
			// The reviewer login comes from the saved settings and is offered in the dialog as the
			// default. It is written back only when the user changes it.
			string oldLogin = login= CATSCMBase.Properties.Settings.Default.Reviewer;
			using (ReviewerDlg rvDlg = new ReviewerDlg(ReviewerDlg.DataScope.DS_QuickRev, login, ""))
			{
                if (rvDlg.ShowDialog() != DialogResult.OK)
                    return;
				// Actors fills the login, co-reviewer and comment by ref. The quick review only
				// uses the login and the comment.
				rvDlg.Actors(ref login, ref coR, ref com);
				if (oldLogin!=login)
				{
					CATSCMBase.Properties.Settings.Default.Reviewer = login;
					CATSCMBase.Properties.Settings.Default.Save();
				}
				// Date with a two-digit year, then month and day, separated by colons. The tag
				// line is "* @quickReview login date comment".
				string qrdate = DateTime.Now.ToString ("yy:MM:dd");
				string sString = "* @quickReview "+login + " " + qrdate + " " + com;
				AddLineInDocument2("* @quickReview", sString);
			}
		}

        /// <summary>
        /// Runs the dialog once and applies the same tag line to each listed file. Files that
        /// OpenDoc cannot open are skipped.
        /// </summary>
        public static void QuickReview(List<string> docList)
        {
            string login, coR = "", com = "";
            string oldLogin = login = CATSCMBase.Properties.Settings.Default.Reviewer;
            using (ReviewerDlg rvDlg = new ReviewerDlg(ReviewerDlg.DataScope.DS_QuickRev, login, ""))
            {
                if (rvDlg.ShowDialog() != DialogResult.OK)
                    return;
                rvDlg.Actors(ref login, ref coR, ref com);
                if (oldLogin != login)
                {
                    CATSCMBase.Properties.Settings.Default.Reviewer = login;
                    CATSCMBase.Properties.Settings.Default.Save();
                }
                string qrdate = DateTime.Now.ToString("yy:MM:dd");
                string sString = "* @quickReview " + login + " " + qrdate + " " + com;

                Window wDoc;
                foreach (string docname in docList)
                {
                    wDoc = OpenDoc(docname);
                    if (wDoc != null)
                    {
                        // AddLineInDocument2 works on the active text view, so each opened window
                        // has to be activated before its insertion.
                        wDoc.Activate();
                        AddLineInDocument2("* @quickReview", sString);
                    }
                }
            }
        }

		public static void FullReview()
		{
			string login,coR;
			string oldLogin = login= CATSCMBase.Properties.Settings.Default.Reviewer;
			// The full review also pre-fills and saves the co-reviewer. Each setting that changed
			// is saved on its own.
			coR = CATSCMBase.Properties.Settings.Default.CoReviewer;
            using (ReviewerDlg rvDlg = new ReviewerDlg(ReviewerDlg.DataScope.DS_FullRev, login, coR))
            {
                if (rvDlg.ShowDialog() != DialogResult.OK)
                    return;
                string com="";
				rvDlg.Actors(ref login, ref coR, ref com);
                if (oldLogin != login)
                {
                    CATSCMBase.Properties.Settings.Default.Reviewer = login;
                    CATSCMBase.Properties.Settings.Default.Save();
                }
                if (coR != CATSCMBase.Properties.Settings.Default.CoReviewer)
                {
                    CATSCMBase.Properties.Settings.Default.CoReviewer = coR;
                    CATSCMBase.Properties.Settings.Default.Save();
                }

                string qrdate = DateTime.Now.ToString("yy:MM:dd");
				// The tag line has the form "* @fullReview login coReviewer date comment".
				string sString = "* @fullReview "+login + " " + coR + " " + qrdate + " " + com;
				AddLineInDocument2("* @fullReview", sString);
			}
		}

        /// <summary>
        /// Same flow as the single-document FullReview, with one dialog and one tag line applied to
        /// each file in docList that could be opened.
        /// </summary>
        public static void FullReview(List<string> docList)
        {
            string login, coR;
            string oldLogin = login = CATSCMBase.Properties.Settings.Default.Reviewer;
            coR = CATSCMBase.Properties.Settings.Default.CoReviewer;
            using (ReviewerDlg rvDlg = new ReviewerDlg(ReviewerDlg.DataScope.DS_FullRev, login, coR))
            {
                if (rvDlg.ShowDialog() != DialogResult.OK)
                    return;
                string com = "";
                rvDlg.Actors(ref login, ref coR, ref com);
                if (oldLogin != login)
                {
                    CATSCMBase.Properties.Settings.Default.Reviewer = login;
                    CATSCMBase.Properties.Settings.Default.Save();
                }
                if (coR != CATSCMBase.Properties.Settings.Default.CoReviewer)
                {
                    CATSCMBase.Properties.Settings.Default.CoReviewer = coR;
                    CATSCMBase.Properties.Settings.Default.Save();
                }

                string qrdate = DateTime.Now.ToString("yy:MM:dd");
                string sString = "* @fullReview " + login + " " + coR + " " + qrdate + " " + com;
                Window wDoc;
                foreach (string docname in docList)
                {
                    wDoc = OpenDoc(docname);
                    if (wDoc != null)
                    {
                        wDoc.Activate();
                        AddLineInDocument2("* @fullReview", sString);
                    }
                }
            }
        }


        /// <summary>
        /// Find corresponding .h file for current .cpp file
        /// </summary>
        /// <param name="headerFile">shortfilename of the searched file</param>
        /// <returns>The header path that must exists, "" if not found </returns>
        private static string LookForHeaderFile(string headerFile)
        {
            // Exceptions, including the ArgumentNullException for an empty name, are passed to
            // SendMail together with the header name, and the method returns "".
            try
            {
                if (string.IsNullOrEmpty(headerFile)) throw new ArgumentNullException("headerFile");

                DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
                Document doc = dte2.ActiveDocument;
                if (doc == null) return "";

                string sFullPath = doc.FullName;
                string sDocPath = System.IO.Path.GetDirectoryName(sFullPath);
                string sFrameworkPath = "";
                // cas where sDocPath is NN null
                if (sDocPath != null)
                {
                    // The source file's directory is normally "src", so its parent is either a
                    // module or the framework itself. Example: "W\Fw\Mod.m\src\Foo.cpp" has parent
                    // "W\Fw\Mod.m". If that parent is a module, the module name is "Mod.m" and the
                    // framework path is "W\Fw".
                    string sParent = System.IO.Directory.GetParent(sDocPath).FullName;//get module directory
                    string sModuleName = "";
                    string sFrameworkName;
                    if ((CatModule.IsAModule(sParent)))
                    {//the source file is a module
                        sModuleName = Path.GetFileName(sParent);
                        sFrameworkName = System.IO.Directory.GetParent(sParent).Name;
                        sFrameworkPath = System.IO.Directory.GetParent(sParent).FullName;
                    }
                    else
                    {//the source file is a framework
                        // Otherwise the parent is taken as the framework and the module name stays
                        // "", so the LocalInterfaces search happens directly under the framework
                        // path.
                        sFrameworkName = Path.GetFileName(sParent);
                        sFrameworkPath = sParent;
                    }

                    sFullPath = CatToolServices.FromFullPathToRelative(sFullPath);

                    string InterfacePath = SearchCorrespondingHeader2(sFrameworkPath, sModuleName, headerFile);
                    if (InterfacePath.Length > 0)
                    {
                        return InterfacePath;//quit
                    }
                }
                // The message box appears both when no header was found and when the document has
                // no directory part.
                MessageBox.Show(CATWSViewBase_nls.CorrespondingHeaderNotFound, CATWSViewBase_nls.LookFor, MessageBoxButtons.OK);

            }
            catch (Exception ex)
            {//If the Active WS is unknown, the resulting exception can be ignored
                CatLogManager.SendMail(ex, headerFile);
            }
            return "";
        }

        /// <summary>
        /// Search from prerequisites paths the filename target (h or else) path
        /// </summary>
        /// <param name="fwName">The framework name</param>
        /// <param name="module">the module in framework</param>
        /// <param name="shortFileName">the shortfilename to search (not complete)</param>
        /// <returns>the complete targeted path including filename</returns>
        public static string SearchCorrespondingHeader(string fwName, string module, string shortFileName)
        {
            // Prerequisite roots are read from the temporary workspace path. The roots are
            // searched in list order, and the first match wins.
            List<string> prereqlst = CatToolServices.ReadPrereqFile(CatToolServices.Instance.TempWorkspacePath);

            string srcpath = "";// get reference FW esthetic header....
            // Stops at the first existing prerequisite root where Path.Combine(root, fwName) is a
            // directory. Roots that are empty or missing are skipped. If none exists, srcpath
            // stays "" and the method returns "" below.
            foreach (string pathprln in prereqlst)
            {
                if (string.IsNullOrEmpty(pathprln) || (!Directory.Exists(pathprln)))
                    continue;

                srcpath = Path.Combine(pathprln, fwName);
                if (Directory.Exists(srcpath))
                {
                    break;
                }
            }
            if (srcpath.Length <= 1) return srcpath;

            srcpath = Path.Combine(srcpath, "IdentityCard");// get reference FW esthetic header....
            string idpath = Path.Combine(srcpath, "IdentityCard.xml");
            // Prerequisite frameworks come from IdentityCard.xml when it exists, else from
            // IdentityCard.h. The framework itself is put first because the card does not list its
            // owner.
            List<string> lst = File.Exists(idpath) ? ParseXmlIdentityCard(idpath) : ParseIdentityCard(Path.Combine(srcpath, "IdentityCard.h"));
            lst.Insert(0, fwName);

            // Search order, for each root and then each framework: the module's LocalInterfaces,
            // then PrivateInterfaces, ProtectedInterfaces and PublicInterfaces. The first existing
            // file is returned.
            foreach (string pathprln in prereqlst)
            {
                foreach (string fw in lst)
                {
                    // Rule by default is LocalInterfaces
                    string interfacePath = Path.Combine(pathprln, fw);
                    srcpath = Path.Combine(interfacePath, module, "LocalInterfaces");
                    string filename = LookForFile(srcpath, shortFileName);
                    if (!string.IsNullOrEmpty(filename))
                        return filename;
                    

                    srcpath = Path.Combine(interfacePath, "PrivateInterfaces");
                    filename = LookForFile(srcpath, shortFileName);
                    if (!string.IsNullOrEmpty(filename))
                        return filename;

                    srcpath = Path.Combine(interfacePath, "ProtectedInterfaces");
                    filename = LookForFile(srcpath, shortFileName);
                    if (!string.IsNullOrEmpty(filename))
                        return filename;

                    srcpath = Path.Combine(interfacePath, "PublicInterfaces");
                    filename = LookForFile(srcpath, shortFileName);
                    if (!string.IsNullOrEmpty(filename))
                        return filename;
                }
            }
            return "";
        }

		/// <summary>
		/// Search the header in the module LocalInterfaces, then through the precalculated header table
		/// </summary>
		/// <param name="fwPath">The framework path</param>
		/// <param name="module">the module in framework</param>
		/// <param name="shortFileName">the shortfilename to search</param>
		/// <returns>the complete targeted path including filename</returns>
		public static string SearchCorrespondingHeader2(string fwPath, string module, string shortFileName)
		{
			// The cheapest case is checked first: the header sits in the module's own
			// LocalInterfaces.
			string immediatePath = Path.Combine(fwPath, module, "LocalInterfaces", shortFileName);
			if (File.Exists(immediatePath))
				return immediatePath;

            // Without the MkmkOS_Buildtime value the precomputed table cannot be located, so the
            // identity-card search is used instead.
            string MkmkOS_Buildtime = CatToolServices.Instance.GetEnvValue("MkmkOS_Buildtime");
            if (string.IsNullOrEmpty(MkmkOS_Buildtime))
            {
                return SearchCorrespondingHeader(fwPath, module, shortFileName);
            }

            // Identity Card not available for external workspace => use precalculated prerequisites file .HeaderTable.file
            string s_h = Path.Combine(fwPath, "IdentityCard", "Objects", MkmkOS_Buildtime, ".HeaderTable.file");
            if (!File.Exists(s_h))
                return SearchCorrespondingHeader(fwPath, module, shortFileName);

            // mkreadhmap -d dumps the header table, one include directory per line. Its output is
            // read back from the command trace.
            string mkreadhmapcmd = "mkreadhmap -d \"" + s_h + "\"";
            CatDosCommand cmd = new CatDosCommand("Mkmk", mkreadhmapcmd, CATWSViewBase_nls.GetPrerequisitePaths);
            cmd.RegisterTrace = false;
            CatToolServices.Instance.ExecuteDosCommand(cmd);
            string prntrc = cmd.Trace.ToString();

            string[] inc_table = prntrc.Split(new string[] { Environment.NewLine },
                                                StringSplitOptions.RemoveEmptyEntries);
            // The first line must contain "\.\" after its first character. Otherwise the output is
            // not in the expected format, and the identity-card search is used.
            if ((inc_table.Length == 0) || (inc_table[0].IndexOf(@"\.\", StringComparison.Ordinal) < 1))
                return SearchCorrespondingHeader(fwPath, module, shortFileName);

            for (int i = 0; i < inc_table.Length; i++)
            {
                // Everything up to and including "\.\" is removed, which leaves a
                // workspace-relative directory. For example "X:\ws\.\Fw\PublicInterfaces" becomes
                // "Fw\PublicInterfaces".
                int ising = inc_table[i].IndexOf(@"\.\", StringComparison.Ordinal);
                if (ising > 0)
                    inc_table[i] = inc_table[i].Substring(ising + 3);
            } // rebuild relative path to workspace

            List<string> prereqlst = CatToolServices.ReadPrereqFile(CatToolServices.Instance.TempWorkspacePath);
            // Each prerequisite root is combined with each table entry in order, and the first
            // existing file is returned.
            foreach (string pathprln in prereqlst)
            {
                for (int i = 0; i < inc_table.Length; i++)
                {
                    string s_H = Path.Combine(pathprln, inc_table[i], shortFileName);
                    if (!File.Exists(s_H)) continue;

                    return s_H;
                }
            }

            return "";
        }

		/// <summary>
		/// Returns the full path of shortfilename inside pathI only if that file exists, otherwise
		/// "". Empty arguments throw ArgumentNullException, so callers have to build both parts
		/// first.
		/// </summary>
		private static string LookForFile(string pathI, string shortfilename)
		{
			if (string.IsNullOrEmpty(shortfilename)) throw new ArgumentNullException("shortfilename");
			if (string.IsNullOrEmpty(pathI)) throw new ArgumentNullException("pathI");
			string sfilename = "";
            if (!Directory.Exists(pathI)) return sfilename;
            try
            {
                sfilename = Path.Combine(pathI, shortfilename);
                if (!File.Exists(sfilename))
                    sfilename = "";
            }
            catch (ArgumentException e)// invalide URI for mails sent by CatLog.
            {
                CatLogManager.SendMail(e, pathI + " && " + shortfilename);
                sfilename = "";
            }
            return sfilename;
        }
		/// <summary>
		/// Trouve le chemin d'accès à un .cpp courant en fonction du .h (même nom sans l'extension)
		/// dont on obtient le nom complet ( existe déjà !)
		/// </summary>
		/// <param name="fwname">nom de la framework pour prendre les scripts du Outside</param>
		/// <param name="shortfilename">nom court du fichier source recherché</param>
		/// <returns>le nom du fichier reconstitué ou "" si pas trouvé</returns>
		private static string SearchCorrespondingSource(string fwname, string shortfilename)
		{
            String sep = Path.DirectorySeparatorChar.ToString();
            // Finds the framework's identity card under the first prerequisite root that contains
            // the framework. If none does, the last combination tried is kept and the card files
            // are simply absent.
            List<string> prereqlst = CatToolServices.ReadPrereqFile(CatToolServices.Instance.TempWorkspacePath);

            string IdentityCardPath = "";// get reference FW esthetic header....
            foreach (string pathprln in prereqlst)
            {
                IdentityCardPath = Path.Combine(pathprln, fwname);
                if (Directory.Exists(IdentityCardPath))
                {
                    break;
                }
            }
            IdentityCardPath = Path.Combine(IdentityCardPath, "IdentityCard");// get reference FW esthetic header....

            string idpath = Path.Combine(IdentityCardPath, "IdentityCard.xml");
            List<string> lst;
            if (File.Exists(idpath))
            {
                lst = ParseXmlIdentityCard(idpath);

            }
            else
            {
                idpath = Path.Combine(IdentityCardPath, "IdentityCard.h");// get reference FW esthetic header....
                lst = ParseIdentityCard(idpath);
                if (lst == null)
                    return "";
                //lst contains framework and the pre-req except owner FW;
            }

            // The framework itself is put first, so its own modules are searched before any
            // prerequisite.
            lst.Insert(0, fwname);//les cartes ne mettent jamais leur nom
            foreach (string pathprln in prereqlst)
            {
                foreach (string fw_pr in lst)
                {//read the FWName
                    string srcpath = pathprln + sep + fw_pr;

                    if (!Directory.Exists(srcpath))
                    {
                        continue;
                    }

                    // search the module folders (*.m) of the FW
                    string moduleDirPattern = "*.m";
                    // Only directories matching "*.m" are treated as modules. The source has to be
                    // directly in the module's "src" folder, for example
                    // "Root\Fw\Mod.m\src\Foo.cpp".
                    string[] moduleDirs = Directory.GetDirectories(srcpath, moduleDirPattern);
                    foreach (string moduleDir in moduleDirs)
                    {
                        if (File.Exists(moduleDir + sep + "src" + sep + shortfilename))
                        {
                            return moduleDir + sep + "src" + sep + shortfilename;
                        }
                    }
                }
            }
            // The message box appears only after every root, framework and module has been tried.
            MessageBox.Show(CATWSViewBase_nls.CorrespondingSourceNotFound, CATWSViewBase_nls.LookFor, MessageBoxButtons.OK);
			
			return "";
		}

		private static List<string> ParseIdentityCard(string idpath)
		{
			List<string> lst = new List<string>();
			if(!File.Exists(idpath)) 
				return lst;
			try 
			{
				using(StreamReader sr=new StreamReader(idpath))
				{
					while (!sr.EndOfStream)
					{
						string curLine = sr.ReadLine();
						if(curLine==null) continue;
						curLine = curLine.Trim();
						// Only lines starting with AddPrereqComponent, in any letter case, are
						// used. The text between the first two double quotes is taken as the
						// framework name.
						if(!curLine.StartsWith("AddPrereqComponent", StringComparison.OrdinalIgnoreCase)) continue;
						int isep = curLine.IndexOf("\"", StringComparison.OrdinalIgnoreCase);
						// isep is moved past the opening quote before the second search. Example:
						// for AddPrereqComponent("Base", Public) the opening quote is at 19, isep
						// becomes 20, isep2 is 24, and "Base" is taken. A line with no quote has
						// isep -1, which becomes 0, fails the isep>0 test and is skipped.
						int isep2 = curLine.IndexOf("\"", isep += 1, StringComparison.OrdinalIgnoreCase);
						if(isep>0 && isep2>0)
							lst.Add(curLine.Substring(isep,(isep2-isep)));
					}
				}
			}
			catch (Exception e)
			{
				// Read errors are reported, and the frameworks collected so far are still
				// returned.
				CatLogManager.SendMail(e, idpath);
			}
			return lst;
		}

		private static List<string> ParseXmlIdentityCard(string idpath)
		{
			List<string> lst = new List<string>();
			if(!File.Exists(idpath)) return lst;
			// Setting XmlResolver to null stops the reader from resolving external resources while
			// reading the card.
			XmlTextReader reader = new XmlTextReader(idpath);
			reader.XmlResolver = null;
			try
			{
				// Collects the name attribute of every "prerequisite" element in document order.
				// GetAttribute gives null when the attribute is missing, so the list can hold null
				// entries.
				while (reader.Read())
					if (reader.NodeType == XmlNodeType.Element && "prerequisite".Equals(reader.LocalName))
						lst.Add(reader.GetAttribute("name"));
			}
			catch (XmlException e)
			{
				CatLogManager.SendMail(e, idpath);
			}
			catch (Exception e)
			{
				CatLogManager.SendMail(e, idpath);
			}
			finally
			{
				// The reader is closed in finally, so the file handle is released even after a
				// parse error. A partial list is still returned.
				reader.Close();
			}
			return lst;
		}

		/// <summary>
		/// Ouverture d'un document dans la fenetre de l'éditeur
		/// </summary>
		/// <param name="fullFilePath">Nom complet du fichier</param>
		/// <returns>NULL si impossible</returns>
		public static Window OpenDoc(string fullFilePath)
		{
            try
            {
                // A missing file returns null without opening anything. Callers such as the review
                // loops use null to skip the file.
                if (!File.Exists(fullFilePath)) 
                    return null;
                DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
                if (dte2 != null && dte2.ItemOperations != null)
                    return dte2.ItemOperations.OpenFile(fullFilePath, EnvDTE.Constants.vsViewKindPrimary);
			}
            catch (Exception ex)
            {
                CatLogManager.SendMail(ex, fullFilePath);
            }
			return null;
		}

		/// <summary>
		/// Affiche la prototype de la fonction 
		/// avec en commentaires la description, les role, les arguments, la valeur de retour.
		/// </summary>
		public static void ControlShiftD()
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			if(dte2==null) return;
			Document doc = dte2.ActiveDocument;
			if(doc==null) return;
			TextSelection ts = doc.Selection as TextSelection;
			if(ts==null) return;
			// Selects from the first non-blank character of the caret line, then searches forward
			// for ";" or "{" to find where the declaration ends. If neither is found, nothing is
			// inserted.
			ts.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstText, true);
			int toplinepos = ts.TopPoint.Line;
			int topcharpos = ts.TopPoint.LineCharOffset;

			if(!ts.FindText(";") && !ts.FindText("{")) return;
			// After the find, the anchor is swapped and the selection extended back to the saved
			// start. The selection then spans the whole prototype, which may cover several lines.
			ts.SwapAnchor();
			ts.MoveTo(toplinepos, topcharpos, true);
			ts.OutlineSection();

			string methodPrototype = ts.Text;
			// Text before the first "(" holds the return type and name. Text after it, up to the
			// last ")", holds the parameters. Line breaks are removed so a multi-line parameter
			// list splits cleanly on commas.
			int idebParam = methodPrototype.IndexOf("(", StringComparison.OrdinalIgnoreCase);
			if(idebParam < 1)
			{
				MessageBox.Show(CATWSViewBase_nls.UnknownFormat);
				return;
			}
			string returnType = methodPrototype.Substring(0,idebParam);
			string parameters = methodPrototype.Substring(idebParam+1);
			idebParam = parameters.LastIndexOf(")", StringComparison.OrdinalIgnoreCase);
			if(idebParam>0) parameters = parameters.Substring(0,idebParam);
			parameters = parameters.Replace (Environment.NewLine, "");
			
			// Cancel collapses the selection, so the Insert calls below add text instead of
			// replacing the prototype.
			ts.Cancel();
			ts.Insert("\r\n/**\r\n*\r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtStart);
			ts.Insert("* <br><b>Role</b>: \r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
			string [] arryParam = parameters.Split(',');
			foreach(string onePrm in arryParam)
			{
				if(string.IsNullOrEmpty(onePrm))
					continue;
				// Each parameter is trimmed of spaces, '*' and '&' at its ends, and its last
				// space-separated word is taken as the name. "const Foo& iFoo" gives "@param
				// iFoo"; empty pieces, as in "()", are skipped.
				string cleanPrm = onePrm.Trim(" *&".ToCharArray());
				string [] arry = cleanPrm.Split(' ');
				if(arry.Length>0)
					ts.Insert("* @param "+arry[arry.Length-1]+"\r\n* \r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
			}
			// The second-to-last word before "(" is taken as the return type. "HRESULT Compute"
			// gives "HRESULT", which adds @return and an S_OK/E_FAIL list. "void Run" adds
			// neither. A single word, such as a constructor name, adds no return section.
			string [] arryType = returnType.Split(' ');
			int itypeparam = arryType.Length;
			if(itypeparam>1)
			{
				string typerc = arryType[itypeparam-2];
				if(string.Compare(typerc,"void", StringComparison.Ordinal)!=0)
					ts.Insert("* @return\r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);

				if(typerc.Contains("HRESULT"))
					ts.Insert("* <dl>\r\n* <dt><code>S_OK</code> <dd>\r\n* <dt><code>E_FAIL</code> <dd>\r\n* </dl>\r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
				else
					ts.Insert("* \r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
			}
			ts.Insert("*/\r\n", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
		}

		/// <summary>
		/// Trouver la prochaine méthode (commence à la ligne qui suit le point d'insertion)
		/// </summary>
		/// <param name="pattern">pattern recherché défaut ^{ </param>
        public static vsFindResult NextMethod(string pattern = "^{")
        {
            // Stays at vsFindResultError when the environment, the document or the Find object is
            // unavailable, so callers can tell that case apart from not found.
            vsFindResult res = vsFindResult.vsFindResultError;

            DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            if (dte2 == null)
                return res;
            Document doc = dte2.ActiveDocument;
            if (doc == null)
                return res;
            TextSelection ts = doc.Selection as TextSelection;
            if (ts != null)
            {
                // Moving down two lines first makes the forward search start after the current
                // position, so repeated calls step through successive matches.
                ts.LineDown(false, 2);
                // changer les options de recherche..On parle bien du document active
                MemSearchOptions();

                Find2 f2 = dte2.Find as Find2;
                if (f2 != null)
                {
                    f2.FindWhat = pattern;
                    f2.Target = vsFindTarget.vsFindTargetCurrentDocument;
                    f2.MatchCase = false;
                    f2.MatchWholeWord = false;
                    f2.Backwards = false;
                    f2.MatchInHiddenText = false;
                    // The pattern is a regular expression. The default "^{" matches a brace at the
                    // start of a line, which is how function bodies are located.
                    f2.PatternSyntax = vsFindPatternSyntax.vsFindPatternSyntaxRegExpr;
                    f2.Action = vsFindAction.vsFindActionFind;
                    f2.ResultsLocation = vsFindResultsLocation.vsFindResultsNone;
                    res = f2.Execute();
                    if ((res == vsFindResult.vsFindResultNotFound) || (res == vsFindResult.vsFindResultError))
                        ts.StartOfDocument(); // goto top of document if no method found
                }
                // Puts back the user's Find settings captured by MemSearchOptions. Action and
                // ResultsLocation are not part of that snapshot and keep the values set here.
                RestoreSearchOptions();
            }
            return res;
        }
		/// <summary>
		/// Trouver la méthode précédente (commence à la ligne précédente)
		/// </summary>
		/// <param name="pattern">pattern recherché défaut ^{ </param>
		public static void PrevMethod(string pattern="^{")
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			if(dte2==null) return;
			Document doc = dte2.ActiveDocument;
			if(doc==null) return;
			TextSelection ts = doc.Selection as TextSelection;
			// changer les options de recherche..On parle bien du document active
			MemSearchOptions();

			Find2 f2 = dte2.Find as Find2;
			if(f2!=null)
			{
				f2.FindWhat             = pattern;
				f2.Target               = vsFindTarget.vsFindTargetCurrentDocument;
				f2.MatchCase            = false;
				f2.MatchWholeWord       = false;
				// Searches backwards from the caret with the same options as NextMethod, then
				// moves the caret to the start of the line it ended on.
				f2.Backwards            = true;
				f2.MatchInHiddenText    = false;
				f2.PatternSyntax        = vsFindPatternSyntax.vsFindPatternSyntaxRegExpr;
				f2.Action               = vsFindAction.vsFindActionFind;
				f2.ResultsLocation      = vsFindResultsLocation.vsFindResultsNone;
				f2.Execute();
			}
			RestoreSearchOptions();
			if(ts!=null)
				ts.StartOfLine();
		}
		#region save or restore search options
		/// <summary>
		/// Single static snapshot of the global Find options. Each MemSearchOptions call overwrites
		/// it, so saving twice before restoring loses the first state.
		/// </summary>
		private static string _searchMem;
		private static vsFindTarget _targetMem;
		private static bool _matchMem;
		private static bool _matchWhole;
		
		private static bool _backMem;
		private static bool _hiddenMem;
		private static vsFindPatternSyntax _syntaxMem;

		/// <summary>
		/// Copies seven Find properties into the static fields; if the environment or Find2 is
		/// unavailable, it returns without touching them.
		/// </summary>
		public static void MemSearchOptions()
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			if(dte2 == null) return;
			Find2 f2 = dte2.Find as Find2;
			if(f2 == null) return;
			_searchMem = f2.FindWhat;
			_targetMem = f2.Target;
			_matchMem = f2.MatchCase;
			_matchWhole = f2.MatchWholeWord;
			_backMem = f2.Backwards;
			_hiddenMem = f2.MatchInHiddenText;
			_syntaxMem = f2.PatternSyntax;
		}
		
		/// <summary>
		/// Writes the saved values back to Find. Before any MemSearchOptions call, the fields hold
		/// their default values.
		/// </summary>
		public static void RestoreSearchOptions()
		{
			DTE2 dte2 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
			if(dte2 == null) return;
			Find2 f2 = dte2.Find as Find2;
			if(f2 == null) return;
			f2.FindWhat         = _searchMem;
			f2.Target           = _targetMem;
			f2.MatchCase        = _matchMem;
			f2.MatchWholeWord   = _matchWhole;
			f2.Backwards        = _backMem;
			f2.MatchInHiddenText= _hiddenMem;
			f2.PatternSyntax    = _syntaxMem;
		}
		#endregion
		/// <summary>
		/// Fonction pour Tracer la hierarchie du code
		/// </summary>
		/// <param name="elements">les éléments de code à tracer</param>
		/// <param name="level">niveau d'indentation</param>
		public static void ShowHierarchy(EnvDTE.CodeElements elements, int level)
		{
			// Writes each code element to the trace output, indented with level+1 tabs, and
			// recurses into its children. Parameters get an extra line giving their full type
			// name.
			foreach (CodeElement element in elements)
			{
				try
				{
					// Display the name of the code element with one tab
					// for each level of the hierarchy.
					for (int i = 0; i <= level; i++) System.Diagnostics.Trace.Write("\t");
					System.Diagnostics.Trace.WriteLine(string.Format("{0} [{1}] ({2})", element.Name, element.FullName, element.Kind));
					if (element.Kind == vsCMElement.vsCMElementParameter)
					{
						CodeParameter2 paramElement2 = element as CodeParameter2;
						if (paramElement2 != null)
						{
							for (int i = 0; i <= level + 1; i++) System.Diagnostics.Trace.Write("\t");
							System.Diagnostics.Trace.WriteLine(paramElement2.Type.AsFullName);
						}
					}
					// Check to make sure that the element has members before
					// performing the recursive call. Not doing so can result
					// in an E_NOTIMPL.
					if (element.Children != null)
					{
						// Recursive call to the ShowHierarchy function.
						ShowHierarchy(element.Children, level + 1);
					}
				}
				catch
				{ }
			} // End foreach
		}

        
	} // fin de la classe global
}
