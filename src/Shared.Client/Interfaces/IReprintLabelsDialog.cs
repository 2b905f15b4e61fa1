/*
 * Declares a dialog contract whose single member shows the dialog and returns a nullable bool.
 */
namespace Shared.Client.Interfaces
{
    public interface IReprintLabelsDialog
    {
        bool? ShowDialog();
    }
}
