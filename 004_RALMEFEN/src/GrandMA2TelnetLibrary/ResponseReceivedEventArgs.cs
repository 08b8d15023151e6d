/*
 * Carries a response string to handlers of a response event, together with whether the response is
 * complete and an optional error text that is null when omitted.
 */
using System;

namespace GrandMA2TelnetLibrary
{
    /// <summary>
    /// The params returned in the OnResponseReceived event args
    /// </summary>
    public class ResponseReceivedEventArgs : EventArgs
    {
        public string Response { get; }
        public bool IsComplete { get; }
        public string Error { get; }
        public ResponseReceivedEventArgs(string response, 
                                         bool isComplete, 
                                         string error = null)
        {
            Response = response;
            IsComplete = isComplete;
            Error = error;
        }
    }
}
