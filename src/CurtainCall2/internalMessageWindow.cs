/*
 * Filters window messages for a Form1: while that form's bBlockHardwareKeys is set, WM_HOTKEY
 * messages are dropped instead of reaching the base handler, and all other messages pass through.
 * The flag is read for each message, so changing it takes effect at once.
 */
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

namespace CurtainCall2
{
    public class internalMessageWindow : MessageWindow
    {
        public const int WM_HOTKEY = 0x0312;
        System.Windows.Forms.Form theFormReferred;

        public internalMessageWindow(Form referredForm)
        {
            theFormReferred = referredForm;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            // The cast throws InvalidCastException if the window was built with a form other than
            // Form1.
            Form1 curtainCall2Form = (Form1)theFormReferred;
            if (curtainCall2Form.bBlockHardwareKeys)
            {
                switch (msg.Msg)
                {
                    case WM_HOTKEY:
                        break;

                    default:
                        base.WndProc(ref msg);
                        break;
                }
            }
            else
            {
                base.WndProc(ref msg);
            }
    }
    }
}
