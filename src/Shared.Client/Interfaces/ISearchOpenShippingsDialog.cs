/*
 * Declares a dialog contract that shows itself and exposes a readable and writable Document
 * result.
 */
using Shared.Data.Entities;

namespace Shared.Client.Interfaces
{
    public interface ISearchOpenShippingsDialog
    {
        Document Result { get; set; }
        bool? ShowDialog();
    }
}
