/*
 * Root model of the task view. It exposes two branches, to-do first and then history, which are
 * created on the first read of Children.
 */
using System.Collections.ObjectModel;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    public class QueueCmdModel : MultiTreeElement
    {
        public QueueCmdModel() : base()
        {
        }

        public ObservableCollection<MultiTreeElement> _Children;
        /// <summary>
        /// Declared without override, this read-only property hides the base Children, so the
        /// branches are reached only through the QueueCmdModel type.
        /// </summary>
        public ObservableCollection<MultiTreeElement> Children
        {
            get
            {
                // Each branch subscribes to trace events in its constructor, so events raised
                // before the first read are never recorded.
                if (_Children==null)
                {
                    _Children = new ObservableCollection<MultiTreeElement>();

                    _Children.Add(new MultiTreeToDoNodes(this));

                    _Children.Add(new MultiTVDoneNodes(this));
                }
                return _Children;
            }
        }
    }
}
