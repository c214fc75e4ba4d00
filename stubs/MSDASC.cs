// Stand-in for Windows' OLE DB Data Links dialog (MSDASC), a COM component that is not on
// this platform: a plain modal form where the connection string is typed.
using System.Windows.Forms;

namespace MSDASC
{
    public class DataLinksClass
    {
        // OK writes the typed text into the ADODB.Connection and returns true; Cancel returns false.
        public bool PromptEdit(ref object connection)
        {
            var cn = (ADODB.Connection)connection;
            var text = new TextBox { Text = cn.ConnectionString, Dock = DockStyle.Top };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            using (var form = new Form { Text = "Data Link Properties", AcceptButton = ok, CancelButton = cancel, Height = 130 })
            {
                form.Controls.AddRange(new Control[] { text, ok, cancel });
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                cn.ConnectionString = text.Text;
                return true;
            }
        }
    }
}
