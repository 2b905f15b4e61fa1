namespace Shared.Client.Models
{
    /// <summary>
    /// Defines the application operation mode
    /// </summary>
    public enum ApplicationMode
    {
        /// <summary>
        /// Backoffice is zero, so an unassigned ApplicationMode field reads as Backoffice.
        /// </summary>
        Backoffice,
        Touch
    }
}
