/*
 * Builds a flat list of the files in the current workspace and filters it for display.
 * ComponentViewModel walks the workspace's frameworks, modules and data nodes, gathers
 * path-to-framework pairs into one dictionary, and SetList turns them into PathObject entries
 * sorted by path. FilteredList matches a wildcard pattern against names or paths, and
 * FilteredListByDate compares modification times against a date or an earlier snapshot. Both
 * update nbfiltered, which Ratio shows through PropertyChanged alongside the progress text from
 * SetInfo. The list is rebuilt at construction when a workspace is open, and again whenever the
 * CATWSViewTagWinOpen command is raised.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// One file entry. The name and path setters also refresh lowercase copies, so case-insensitive
    /// filtering and sorting need no per-query ToLower. Only filePath and modifTimeStamp are data
    /// members.
    /// </summary>
    [DataContract()]
    public class PathObject : IEquatable<PathObject>
    {
        /// <summary>
        /// Setting filePath or fileName to null throws inside ToLower, so callers must pass
        /// strings.
        /// </summary>
        private string _filePath = "";
        private string _fileName = "";
        public PathObject()
        {
        }

        [DataMember]
        public string filePath
        {
            get { return _filePath; }
            set 
            { 
                _filePath = value;  
                // lcFilePath is the field matched by case-insensitive full-path filtering and the
                // sort key used by FilteredList.
                lcFilePath = _filePath.ToLower();
            }
        }
        public string lcFilePath { set; get; }

        public string fileName
        {
            get { return _fileName; }
            set 
            { 
                _fileName = value; 
                lcFileName = _fileName.ToLower();
            }
        }
        public string lcFileName { set; get; }

        public string AssocFw { set; get; }

        public string ComponentText
        {
            // For fileName "a.cpp" and filePath "Fw/Mod/src/a.cpp" this gives
            // "a.cpp\t(Fw/Mod/src/a.cpp)".
            get{return String.Format("{0}\t({1})", fileName, filePath);}
        }

        DateTime _modifTimeStamp = new DateTime();
        [DataMember]
        public DateTime modifTimeStamp 
        {
            get 
            {
                // Zero ticks means the time has not been read yet. filePath is resolved against
                // the current workspace path. A missing file stores zero again, so every later get
                // checks the disk once more.
                if (_modifTimeStamp.Ticks == 0)
                {
                    string fileFullPath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, this.filePath);
                    _modifTimeStamp = File.Exists(fileFullPath) ? File.GetLastWriteTime(fileFullPath) : new DateTime(0); 
                }
                return _modifTimeStamp;
            }
            set 
            {
                _modifTimeStamp = value;
            }
        
        }


        /// <summary>
        /// Equality is an exact, case-sensitive comparison of filePath only.
        /// </summary>
        public bool Equals(PathObject other)
        {
            return other.filePath == this.filePath;
        }
    }

    public class ComponentViewModel : INotifyPropertyChanged
    {
        string _filterstring = null;
        /// <summary>
        /// Set by FillListParallel to the workspace root's full path.
        /// </summary>
        public string RootPath;

        public int nbElements
        {
            get
            {
                return PathObjectList.Count;
            }
        }

        public string filterString
        {
            get
            {
                // Null or empty reads back as "*", and that value is stored in the field.
                // FilteredList reads the field directly and treats null, empty and "*" alike as no
                // filter.
                if (string.IsNullOrEmpty(_filterstring))
                    _filterstring = "*"; 

                return _filterstring; 
            }
            set { _filterstring = value; OnPropertyChanged("filterString"); }
        }
        /// <summary>
        /// A public field so Interlocked.Increment can take it by ref from parallel code. It holds
        /// the match count of the last filter call.
        /// </summary>
        public int nbfiltered = 0;
        private List<PathObject> PathObjectList = new List<PathObject>();

        public IEnumerable<PathObject> FilteredList
        {
            get
            {
                // Raising Ratio here makes the view show "Filtering..." until SetInfo("") clears
                // it on either return path.
                SetInfo("Filtering...");

                #region filtering

                Stopwatch timer = new Stopwatch();
                timer.Start();
                // With no filter, the backing list itself is returned in SetList order. It is not
                // a copy, so a later SetList or ComputeFullList clears the object the caller is
                // holding.
                if(string.IsNullOrEmpty(_filterstring) || _filterstring == "*")  
                {
                    nbfiltered = PathObjectList.Count;
                    SetInfo("");
                    timer.Stop();
                    System.Diagnostics.Trace.WriteLine("$$$$$filtering time: " + timer.ElapsedMilliseconds);
                    return PathObjectList;
                }
                else
                {
                    // transform the filter as a regex
                    string filterStringWild = "*" + ( _CaseSensitivePath ? _filterstring : _filterstring.ToLower()) + "*";
                    // Example: the case-insensitive filter "Ab?c" becomes "*ab?c*". Regex.Escape
                    // turns that into \*ab\?c\*, and the replacements give ^.*ab.c.*$. So *
                    // matches any run of characters, ? matches exactly one, and everything else
                    // matches literally.
                    string compareRE = "^" + Regex.Escape(filterStringWild).
                                           Replace("\\*", ".*").
                                           Replace("\\?", ".") + "$";

                    List<PathObject> pol = new List<PathObject>();

                    nbfiltered = 0;

                    #region matching paths

                    IEnumerable<PathObject> proj = null;
                    // Picks which of four fields is matched. Lowercase copies are used when the
                    // search is case-insensitive, original text otherwise; names are used for
                    // local search, paths for full-path search.
                    if (!_CaseSensitivePath)
                    {
                        if (!_checkFullPath)
                        {
                            proj = from po_i in PathObjectList.AsParallel()
                                   where Regex.IsMatch(po_i.lcFileName, compareRE)
                                   select po_i;
                        }
                        else
                        {
                            proj = from po_i in PathObjectList.AsParallel()
                                   where Regex.IsMatch(po_i.lcFilePath, compareRE)
                                   select po_i;
                        }
                    }
                    else
                    {
                        if (!_checkFullPath)
                        {
                            proj = from po_i in PathObjectList.AsParallel()
                                   where Regex.IsMatch(po_i.fileName, compareRE)
                                   select po_i;
                        }
                        else
                        {
                            proj = from po_i in PathObjectList.AsParallel()
                                   where Regex.IsMatch(po_i.filePath, compareRE)
                                   select po_i;
                        }
                    }
                    Trace.WriteLine("0 $$$$$filtering time: " + timer.ElapsedMilliseconds);

                    // PLINQ does not keep source order, so the matches are sorted by lowercase
                    // path, descending, to give a stable display order.
                    proj = proj.OrderByDescending(elem => elem.lcFilePath);

                    Trace.WriteLine("1 $$$$$filtering time: " + timer.ElapsedMilliseconds);
                    // The parallel query only runs here, as it is enumerated into pol.
                    foreach (PathObject vco_i in proj)
                    {
                        pol.Add(vco_i);
                        nbfiltered++;
                    } 
                    #endregion

                    timer.Stop();
                    Trace.WriteLine("2 $$$$$filtering time: " + timer.ElapsedMilliseconds);
                    SetInfo("");
                    return pol;
                }
                #endregion
            }
        }

        /// <summary>
        /// NewerOnly keeps entries modified after dtRef. Otherwise any entry whose time differs
        /// from dtRef is kept, including older ones. Reading modifTimeStamp may query the disk for
        /// each entry, in parallel. The result is not sorted.
        /// </summary>
        public IEnumerable<PathObject> FilteredListByDate(DateTime dtRef, bool NewerOnly = true)
        {
            List<PathObject> pol = new List<PathObject>();
            nbfiltered = 0;

            IEnumerable<PathObject> proj = NewerOnly ? from po_i in PathObjectList.AsParallel()
                                                       where (DateTime.Compare(po_i.modifTimeStamp, dtRef) > 0)
                                                       select po_i
                                                     : from po_i in PathObjectList.AsParallel()
                                                       where (DateTime.Compare(po_i.modifTimeStamp, dtRef) != 0)
                                                       select po_i;


            foreach (PathObject po in proj)
            {
                pol.Add(po);
                nbfiltered++;
            }

            return pol;
        }

        /// <summary>
        /// Rebuilds the list and then returns every file missing from oldProjection, plus every
        /// file whose time is newer than (NewerOnly) or different from its old entry. Paths are
        /// compared ignoring case, by a linear search per file. Files that are no longer present
        /// are not reported. Result order is unspecified.
        /// </summary>
        public IEnumerable<PathObject> FilteredListByDate(IEnumerable<PathObject> oldProjection, bool NewerOnly)
        {
            ConcurrentBag<PathObject> pol = new ConcurrentBag<PathObject>();
            nbfiltered = 0;

            // This replaces PathObjectList with fresh objects whose times are read from disk on
            // demand. An entry in oldProjection whose time was never read would also read the
            // current time now and compare equal, so old times must be read before files change.
            ComputeFullList();

            Parallel.ForEach(PathObjectList, po => 
                {
                    PathObject po_Found = oldProjection.FirstOrDefault(po_i => string.Compare(po_i.filePath, po.filePath,true) == 0);
                    if (po_Found != null)
                    {
                        if ( (NewerOnly && po.modifTimeStamp > po_Found.modifTimeStamp) || (!NewerOnly && po.modifTimeStamp != po_Found.modifTimeStamp) )
                        {
                            pol.Add(po);
                            // The lambda runs on several threads, so the counter is incremented
                            // atomically and results go into a ConcurrentBag.
                            Interlocked.Increment(ref this.nbfiltered);
                        }
                    }
                    else // new file 
                    {
                        pol.Add(po);
                        Interlocked.Increment(ref this.nbfiltered);
                    }
            });

            return pol;
        }

        private bool _checkFullPath = true;
        /// <summary>
        /// SearchFullPath and SearchLocalPath are opposite views of one flag. Each setter raises
        /// both notifications so controls bound to either one refresh together.
        /// </summary>
        public bool SearchFullPath
        {
            set
            {
                _checkFullPath = value;
                OnPropertyChanged("SearchFullPath");
                OnPropertyChanged("SearchLocalPath");
            }
            get
            {
                return _checkFullPath;
            }
        }

        public bool SearchLocalPath
        {
            set
            {
                _checkFullPath = !value;
                OnPropertyChanged("SearchLocalPath");
                OnPropertyChanged("SearchFullPath");
            }
            get
            {
                return !_checkFullPath;
            }
        }
        
        private bool _CaseSensitivePath = false;
        /// <summary>
        /// Changing this does not re-filter anything by itself. The new mode applies the next time
        /// FilteredList is read.
        /// </summary>
        public bool CaseSensitivePath
        {
            get
            {
                return _CaseSensitivePath;
            }
            set
            {
                _CaseSensitivePath = value;
                OnPropertyChanged("CaseSensitivePath");
            }
        }

        string _progressInfo = "";
        /// <summary>
        /// Shows the progress text while one is set, otherwise the match count, e.g. 12 of 340
        /// files gives "(12/340)". The setter ignores its value and only raises the notification.
        /// </summary>
        public string Ratio
        {
            get
            {
                return string.IsNullOrEmpty(_progressInfo) ?
                    string.Format("({0}/{1})", nbfiltered, this.nbElements) :
                                                           _progressInfo;
            }
            set
            {
                OnPropertyChanged("Ratio");
            }
        }
        private void SetInfo(string info)
        {
            _progressInfo = info;
            OnPropertyChanged("Ratio");
        }
        /// <summary>
        /// Without a workspace path and name, the instance stays empty and is not subscribed to
        /// commands. Such an instance is only filled by an explicit ComputeFullList or SetList.
        /// </summary>
        public ComponentViewModel()
        {
            // There is no context at package initialization time
            if (string.IsNullOrEmpty(CatToolServices.Instance.CurrentWorkspacePath)) return;
            if (string.IsNullOrEmpty(CatToolServices.Instance.WorkspaceName)) return;

            ComputeFullList();

            // The event manager's handler keeps a reference to this instance.
            CatEventManager.Instance().CmdRequested += new EventHandler<CatEventArgs>(ComponentViewModel_CmdRequested);
        }

        private void ComponentViewModel_CmdRequested(object sender, CatEventArgs e)
        {
            switch (e.CmdId)
            {
                case CATCommands.CATWSViewTagWinOpen:
                    Model.CatWorkSpace tmpRoot = new Model.CatWorkSpace(CatToolServices.Instance.CurrentWorkspacePath, CatToolServices.Instance.WorkspaceName);
                    ComputeFullList();
                    break;
            }

        }

        /// <summary>
        /// Keys become filePath and values become AssocFw. A null or empty dictionary leaves the
        /// list empty. Clearing first empties any list previously handed out by the unfiltered
        /// FilteredList.
        /// </summary>
        public void SetList(IDictionary<String, String> list)
        {
            PathObjectList.Clear();

            if (list != null && list.Count > 0)
            {
                foreach (string path in list.Keys)
                {
                    string assocFw = list[path];
                    PathObjectList.Add(
                            new PathObject()
                        {
                            AssocFw = assocFw, 
                            filePath = path, 
                            fileName = Path.GetFileName(path)
                        });
                }

                
                // Sorts by original-case path, descending, and replaces the list with a new one.
                PathObjectList = PathObjectList.OrderByDescending(x => x.filePath).ToList();
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread and shows "Computing List..." while the
        /// workspace is scanned.
        /// </summary>
        public void ComputeFullList()
        {
            SetInfo("Computing List...");
            PathObjectList.Clear();
            // There is no context at package initialization time
            if (string.IsNullOrEmpty(CatToolServices.Instance.CurrentWorkspacePath)) return;
            if (string.IsNullOrEmpty(CatToolServices.Instance.WorkspaceName)) return;
            Model.CatWorkSpace tmpRoot = new Model.CatWorkSpace(CatToolServices.Instance.CurrentWorkspacePath, CatToolServices.Instance.WorkspaceName);
            FillListParallel(tmpRoot);
            SetInfo("");
        }
        /// <summary>
        /// objNode must be a CatWorkSpace, otherwise the cast gives null and the first call on root
        /// throws. Each framework contributes itself, its modules and its data nodes. All nodes are
        /// then scanned in parallel and their file maps merged.
        /// </summary>
        private void FillListParallel(object objNode)
        {
            ConcurrentDictionary<string, string> allFilePaths = new ConcurrentDictionary<string, string>();
            Model.CatWorkSpace root = objNode as Model.CatWorkSpace;
            
            List<Model.CatWsViewObject> allChildren = new List<Model.CatWsViewObject>();
            // module category
            int Fwnumber = 0;
            string[] frameworkPaths;
            // When no frameworks are reported, nothing is scanned; RootPath is still set and the
            // list ends up empty.
            root.GetListOfFrameworks(out frameworkPaths, out Fwnumber);

            if (Fwnumber != 0)
            {
                foreach (string framePath in frameworkPaths)
                {
                    string frameName = Path.GetFileName(framePath);
                    Model.CatFramework framework_i = new Model.CatFramework(root.FullPath, frameName, root);
                    allChildren.Add(framework_i);

                    string[] tmp;
                    int NbModules;
                    framework_i.GetListOfModules(out tmp, out NbModules);

                    // The loops trust the returned counts rather than the array lengths.
                    for (int i = 0; i < NbModules; i++)
                        allChildren.Add(new Model.CatModule(framework_i.FullPath, tmp[i], framework_i));

                    string[] FileNames; int nb;
                    Model.CatFramework.GetListOfData(framework_i.FullPath, out FileNames, out nb);

                    for (int i = 0; i < nb; i++)
                        allChildren.Add(new Model.CatData(framework_i.FullPath, FileNames[i], framework_i));
                }

                if (allChildren.Count() > 0)
                {
                    Parallel.ForEach(allChildren, wsnode_i =>
                    {
                        // Each node fills its own Hashtable, so only the ConcurrentDictionary is
                        // shared between threads. If two nodes report the same path, whichever
                        // write lands last is kept.
                        Hashtable allComponents = new Hashtable();
                        CatwsViewTools.Instance().GetObjectList(root.FullPath, wsnode_i, ref allComponents);

                        foreach (var path_i in allComponents.Keys)
                            allFilePaths[path_i as string] = allComponents[path_i] as string;
                    });
                }
            }

            RootPath = root.FullPath; ;
            // ConcurrentDictionary implements IDictionary, so it passes straight into SetList.
            SetList(allFilePaths);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
