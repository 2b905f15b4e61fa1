using System;

namespace Server.Client.Services
{
    public class LayoutService
    {
        public event Action<string>? OnTextInputAction;

        /// <summary>
        /// Handlers run synchronously, and an exception in one stops the rest.
        /// </summary>
        public void BroadcastTextInput(string text)
        {
            // Invoca o evento para quem estiver inscrito
            OnTextInputAction?.Invoke(text);
        }
    }

}
