/*
 * A dialog that shows an error message, with one button that closes it.
 */
using System.Windows.Forms;

namespace Bluetooth_Manager_Reloaded.Forms
{
    public class ErrorForm : Form
    {
        private readonly Label label = new Label();

        /// <summary>
        /// Reads and writes the label's text. DatabasemanagerTests reads it off the open form.
        /// </summary>
        public string Message
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public ErrorForm()
        {
            Text = "Error";
            Size = new System.Drawing.Size( 420 , 180 );
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            // Clicking OK sets DialogResult, which closes a form shown with ShowDialog.
            // AcceptButton makes Enter do the same.
            ok.DialogResult = DialogResult.OK;
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding( 10 );
            Controls.Add( label );
            Controls.Add( ok );
            AcceptButton = ok;
        }
    }
}
