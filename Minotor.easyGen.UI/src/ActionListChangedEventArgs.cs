/*
 * Declares an EventArgs subclass that carries no data, plus a handler delegate whose second
 * parameter takes that type.
 */
using System;

namespace Minotor.easyGen.UI
{
    public class ActionListChangedEventArgs : System.EventArgs
    {
        public ActionListChangedEventArgs()
        {
        }
    }

    public delegate void ActionListChangedEventHandler(object sender, ActionListChangedEventArgs e);
}
