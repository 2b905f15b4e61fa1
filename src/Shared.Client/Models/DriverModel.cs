/*
 * Exposes a Driver entity to bindable UI code by reading and writing the wrapped instance
 * directly, so GetDriver returns every edit made through the properties. Setters go through
 * SetProperty, which skips unchanged values and otherwise raises change events around the write.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class DriverModel : ObservableValidator
{
    private readonly Driver driver;

    public DriverModel()
    {
        driver = new Driver();
    }

    public DriverModel(Driver driver)
    {
        this.driver = driver;
    }

    public Driver GetDriver() => driver;

    public Guid? Id => driver.Id;

    public string? Name
    {
        get => driver.Name;
        set => SetProperty(driver.Name, value, driver, (u, n) => u.Name = n);
    }

    public bool Active
    {
        get => driver.Active;
        set => SetProperty(driver.Active, value, driver, (u, n) => u.Active = n);
    }

    public Guid? EmployeeId => driver.EmployeeId;

    public Guid? VehicleId => driver.VehicleId;

    public Employee? Employee
    {
        get => driver.Employee;
        // Setting the navigation also copies its Id into EmployeeId, and null clears both. The Id
        // update is announced under the name Employee.
        set
        {
            SetProperty(driver.Employee, value, driver, (u, n) => u.Employee = n);
            SetProperty(driver.EmployeeId, value?.Id, driver, (u, n) => u.EmployeeId = n, nameof(Employee));
        }
    }

    public Vehicle? Vehicle
    {
        get => driver.Vehicle;
        // This follows the same pairing as Employee: VehicleId follows the assigned Vehicle.
        set
        {
            SetProperty(driver.Vehicle, value, driver, (u, n) => u.Vehicle = n);
            SetProperty(driver.VehicleId, value?.Id, driver, (u, n) => u.VehicleId = n, nameof(Vehicle));
        }
    }
}
