/*
 * Client for employees over the API hub. It covers lookups by id or code, full, changed-since and
 * paged lists, ordered navigation (first, last, next, previous) and writes. Single writes raise a
 * created, updated or deleted event on the entity event store after the hub call. SaveAsync
 * chooses between add and update, and SaveManyAsync raises one bulk event built from the counts
 * the hub returns.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EmployeeService : IEmployeeService
{
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;

    public async Task<Employee> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_FindByIdAsync(id, includes);
    }

    public async Task<Employee> FindByCodeAsync(string code, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_FindByCodeAsync(code, includes);
    }

    public async Task<List<Employee>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.Employee_GetUpdatedSinceAsync(dateTime, includes,includeDeleted);
    }

    public async Task<List<Employee>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.Employee_GetAllAsync(includes, includeDeleted);
    }

    public async Task<PaginatedResult<Employee>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    /// <summary>
    /// The order criteria are sent as given. With null, the hub alone decides which employee counts
    /// as first.
    /// </summary>
    public async Task<Employee> GetFirstAsync(List<OrderCriterion<Employee>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Employee> GetLastAsync(List<OrderCriterion<Employee>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_GetLastAsync(orderCriteria, includes);
    }

    /// <summary>
    /// currentId names the record to step from. Passing the same criteria used for first and last
    /// keeps the navigation in one consistent order.
    /// </summary>
    public async Task<Employee> GetNextAsync(Guid currentId, List<OrderCriterion<Employee>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Employee> GetPreviousAsync(Guid currentId, List<OrderCriterion<Employee>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Employee_GetPreviousAsync(currentId, orderCriteria, includes);
    }

    public EmployeeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<Employee> AddAsync(Employee employee)
    {
        var newEmployee = await _apiClient.Hub.Employee_AddAsync(employee);
        await _entityEventStore.Raise(new EntityCreatedEvent<Employee>(newEmployee));
        return newEmployee;
    }

    public async Task<Employee> UpdateAsync(Employee employee)
    {
        var updatedEmployee = await _apiClient.Hub.Employee_UpdateAsync(employee);
        await _entityEventStore.Raise(new EntityUpdatedEvent<Employee>(updatedEmployee));
        return updatedEmployee;
    }

    /// <summary>
    /// An employee whose Id has a value goes to UpdateAsync, and one with a null Id goes to
    /// AddAsync, so either path raises its matching event.
    /// </summary>
    public async Task<Employee> SaveAsync(Employee employee)
    {
        if (employee.Id.HasValue)
        {
            return await UpdateAsync(employee);
        }
        else
        {
            return await AddAsync(employee);
        }
    }
    
    public async Task<bool> DeleteAsync(Employee employee)
    {
        var result = await _apiClient.Hub.Employee_DeleteAsync(employee);
        if (result)
            await _entityEventStore.Raise(new EntityDeletedEvent<Employee>(employee));
        return result;
    }

    public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Employee> employees)
    {
        var result = await _apiClient.Hub.Employee_SaveManyAsync(employees);
        // One EntitiesChangedEvent replaces a per-employee event, built from the hub's created and
        // updated counts with 0 as the third value. For example, 3 new and 2 changed employees
        // give (3, 2, 0). The event is raised even when both counts are zero.
        await _entityEventStore.Raise(new EntitiesChangedEvent<Employee>(result.Item1, result.Item2, 0));
        return result;
    }
}
