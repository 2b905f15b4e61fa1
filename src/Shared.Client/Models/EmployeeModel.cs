/*
 * Wraps an Employee entity so views can edit it in place. Property reads come from the entity, and
 * writes land in it through SetProperty, which raises change events only for differing values.
 * GetEmployee hands back the same edited instance.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class EmployeeModel : ObservableValidator
{
    private readonly Employee employee;

    /// <summary>
    /// The parameterless form starts from a new, empty Employee.
    /// </summary>
    public EmployeeModel()
    {
        employee = new Employee();
    }

    public EmployeeModel(Employee employee)
    {
        this.employee = employee;
    }

    public Employee GetEmployee() => employee;

    public Guid? Id => employee.Id;

    public string? Code
    {
        get => employee.Code;
        set => SetProperty(employee.Code, value, employee, (u, n) => u.Code = n);
    }

    public string? Name
    {
        get => employee.Name;
        set => SetProperty(employee.Name, value, employee, (u, n) => u.Name = n);
    }

    public string? WorkEmail
    {
        get => employee.WorkEmail;
        set => SetProperty(employee.WorkEmail, value, employee, (u, n) => u.WorkEmail = n);
    }

    public bool IsActive
    {
        get => employee.IsActive;
        set => SetProperty(employee.IsActive, value, employee, (u, n) => u.IsActive = n);
    }

    public Guid? UserId => employee.UserId;

    public User? User
    {
        get => employee.User;
        // UserId is kept in step with the assigned User and becomes null when User is cleared.
        // Both writes notify under the name User.
        set
        {
            SetProperty(employee.User, value, employee, (u, n) => u.User = n);
            SetProperty(employee.UserId, value?.Id, employee, (u, n) => u.UserId = n, nameof(User));
        }
    }
}
