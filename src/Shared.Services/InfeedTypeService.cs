/*
 * Serves a fixed, in-memory list of two infeed types built in the constructor.
 */
using Shared.Data.Models;

namespace Shared.Services;

public class InfeedTypeService
{
    List<InfeedType> _all;

    /// <summary>
    /// Returns the shared list itself, so any edits a caller makes persist in this service.
    /// </summary>
    public List<InfeedType> GetAll()
    {
        return _all;
    }


    public InfeedTypeService()
    {
        _all =
        [
            new InfeedType
            {
                Id = "A",
                Name = "Acumulador"
            },
            new InfeedType
            {
                Id = "L",
                Name = "Loader"
            }
        ];
    }
}
