// Stand-in for the Talnelio exporter host's SDK (Talnelio.Common.EcmExporterWizard, Talnelio.Common.MessageBoxes): what the host's wizard gives an exporter's options panel.
using System.Windows.Forms;

namespace Talnelio.Common.EcmExporterWizard
{
    /// <summary>
    /// A page of the host's wizard on which an exporter shows its options.
    /// </summary>
    public class CustomOptionsWizardPanel : UserControl
    {
        /// <summary>The options as set on the panel.</summary>
        public virtual object GetExportParams()
        {
            return null;
        }

        /// <summary>Shows the options on the panel.</summary>
        public virtual void SetExportParams(object options)
        {
        }

        /// <summary>Called when the page is shown.</summary>
        public virtual void Start()
        {
        }

        /// <summary>Whether the wizard may go on.</summary>
        public virtual bool IsValid()
        {
            return true;
        }
    }

    /// <summary>
    /// The host's export options that the panels show: the automatic pause and resume.
    /// </summary>
    public static class Options
    {
        public static string OptionExporterOptionPause { get; set; }
        public static string OptionExporterOptionResume { get; set; }
        public static bool OptionExportOptionUseAutoPauseAndResume { get; set; }
    }
}

namespace Talnelio.Common.MessageBoxes
{
    public class MessageBoxManager
    {
        public static MessageBoxManager Instance { get; } = new MessageBoxManager();

        public DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
