using System.Drawing;
using System.Windows.Forms;

namespace Clock_Programmer
{
    /// <summary>
    /// Standard methods of a view, through which the document attaches and sizes it.
    /// </summary>
    public interface IView
    {
        void SetDoc(IDocument doc);
        bool IsViewActive();
        enumViews GetViewName();
        void ConnectViewToForm(Form x);
        Form GetNativeForm();
        Size GetMinSize();
        bool IsSizeable();
        void RepaintStatusBar();
    }
}
