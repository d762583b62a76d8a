/*
 * Opens a modal form for the module held by the given I/O object, passing the offline flag to it,
 * and reports any exception through EventCenter under the module's ID.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
    public class AO : IPlugin
    {
        public void Execute(CIO io,bool ifOffline)
        {
            try
            {
                UI_AO frmAO = new UI_AO(io, ifOffline);
                if (frmAO.ShowDialog() == DialogResult.OK)
                {
                    frmAO.Text = io.module.ID + "====[" + io.module.Firmware + "]";
                }
                // The form is disposed after the dialog closes, whichever result it returned.
                frmAO.Dispose();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(io.module.ID+" Load Form Failed", ex.Message);
            }
        }
    }
}
