using System.Windows.Forms;

namespace QuavaNex.VisualStudio.Common.Package.Services
{
    /// <summary>
    /// Messages shown in a message box
    /// </summary>
    public class MessageService : IMessageService
    {
        public void ShowError(string message)
        {
            MessageBox.Show(message, "3DS", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
