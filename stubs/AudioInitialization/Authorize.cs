// Stand-in for the licence server client AudioInitialization.AudioSource.Authorize: the server can't be had, so every key is refused.
namespace AudioInitialization.AudioSource
{
    public class Authorize
    {
        public string ServerAuthUrl { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Why the last <see cref="Auth"/> refused.
        /// </summary>
        public string ResponseStatus { get; private set; }

        /// <summary>
        /// Contacts no server and always refuses.
        /// </summary>
        public bool Auth(string key)
        {
            ResponseStatus = "License server " + ServerAuthUrl + " is not available: the license for " + ProductName + " can't be checked.";
            return false;
        }
    }
}

namespace AudioInitialization.AudioSource.ASIO
{
    /// <summary>
    /// Nothing of this namespace is called; it exists so that About.xaml.cs's using resolves.
    /// </summary>
    internal static class Placeholder
    {
    }
}
