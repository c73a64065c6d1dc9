/*
 * Tree node that wraps a CatWsViewObject: it shows the object's text, uses that text as its key,
 * and attaches a context menu built for the same object.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
  [Serializable()]
  public sealed class CatwsViewTreeNode : TreeNode
  {
    private readonly CatWsViewObject _object;
    public CatWsViewObject AssocObject
    { get { return _object; } }


    public CatwsViewTreeNode(CatWsViewObject obj, int imageIndex, int selectedImageIndex)
      : base(obj.ToString(), imageIndex, selectedImageIndex)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");
      _object = obj;
      // Name mirrors Text so the node can be found by key in its TreeNodeCollection.
      Name = Text;
      ContextMenuStrip = new CatwsViewCtxtMenu(obj);
    }

    private CatwsViewTreeNode(SerializationInfo info, StreamingContext context): base(info, context)
    {
      throw new NotImplementedException("constructor not impl");
    }

    public override string ToString()
    {
      return _object != null ? _object.ToString() : "";
    }

  }
}
