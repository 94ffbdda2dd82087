// Stand-in for the phone's Microsoft.WindowsCE.Forms: the soft input panel and the message window.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public InputPanel(IContainer container)
        {
            container.Add(this);
        }
        public bool Enabled { get; set; }
    }

    public struct Message
    {
        public int Msg { get; set; }
    }

    public class MessageWindow
    {
        /// <summary>A message reaching the base handler goes on to the phone's default handling.</summary>
        protected virtual void WndProc(ref Message m)
        {
            Console.WriteLine("MessageWindow: message 0x{0:X4} passed on", m.Msg);
        }
    }
}
