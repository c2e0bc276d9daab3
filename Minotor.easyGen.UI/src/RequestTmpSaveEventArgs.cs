/*
 * Declares an EventArgs subclass that carries no data, plus a matching handler delegate that takes
 * a sender and that argument.
 */
using System;

namespace Minotor.easyGen.UI
{
    public class RequestTmpSaveEventArgs : System.EventArgs
    {
        public RequestTmpSaveEventArgs()
        {
        }
    }

    public delegate void RequestTmpSaveEventHandler(object sender, RequestTmpSaveEventArgs e);
}
