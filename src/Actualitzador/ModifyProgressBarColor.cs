/*
 * Gives every ProgressBar a SetState extension that can be called from any thread. A call made off
 * the UI thread is queued onto the control's thread. On that thread it sets the bar's colour and
 * sends the native state message.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Actualitzador
{
    public static class ModifyProgressBarColor
    {
        // PBM_SETSTATE: 1 normal, 2 error (vermell), 3 pausa
        const uint PBM_SETSTATE = 0x410;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// When InvokeRequired, BeginInvoke queues the same call and returns at once, so the change
        /// happens later. The re-entered call then runs the else branch on the UI thread.
        /// </summary>
        public static void SetState(this ProgressBar pBar, int state)
        {
            if (pBar.InvokeRequired)
            {
                pBar.BeginInvoke(new MethodInvoker(() => {
                    SetState(pBar, state);
                }));
            }
            else
            {
                // Windows amb estils visuals fa servir l'estat; Mono pinta la barra amb ForeColor
                pBar.ForeColor = state == 2 ? Color.Red : SystemColors.Highlight;
                // Reading Handle creates the native window if needed. The state travels in wParam,
                // and lParam is unused.
                SendMessage(pBar.Handle, PBM_SETSTATE, (IntPtr)state, IntPtr.Zero);
            }
        }
    }
}
