using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win
{
    public interface IEmbeddedEditor
    {
        void Initialize(object value, IDictionary atts);

        object GetValue();

        bool IsValueValid();

        void UpdateBounds(Rectangle rc);

        bool HandleFinishEdit(KeyEventArgs e);

        void SetFormat(string format);

        UITypeEditorEditStyle GetEditStyle();
    }
}
