/*
 * Wraps a Customer entity for data binding: each editable property reads from the entity and
 * writes back through SetProperty, which assigns and raises change notification only when the new
 * value differs. GetCustomer returns the same instance the setters modify, so edits made through
 * the model are already on the entity when it is handed back. Id and CountryId are read-only here,
 * and CountryId changes only by assigning Country.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;

namespace Shared.Client.Models;

public partial class CustomerModel : ObservableValidator
{
    private readonly Customer _customer;

    public CustomerModel()
    {
        _customer = new Customer();
    }

    /// <summary>
    /// The given entity is kept by reference, so the caller sees every edit made through this
    /// model.
    /// </summary>
    public CustomerModel(Customer customer)
    {
        _customer = customer;
    }

    public Customer GetCustomer() => _customer;

    #region Properties

    public Guid? Id => _customer.Id;

    public string? Code
    {
        get => _customer.Code;
        set => SetProperty(_customer.Code, value, _customer, (u, n) => u.Code = n);
    }

    public string? VatNumber
    {
        get => _customer.VatNumber;
        set => SetProperty(_customer.VatNumber, value, _customer, (u, n) => u.VatNumber = n);
    }

    public string? Name
    {
        get => _customer.Name;
        set => SetProperty(_customer.Name, value, _customer, (u, n) => u.Name = n);
    }

    public string? Address
    {
        get => _customer.Address;
        set => SetProperty(_customer.Address, value, _customer, (u, n) => u.Address = n);
    }

    public string? Address2
    {
        get => _customer.Address2;
        set => SetProperty(_customer.Address2, value, _customer, (u, n) => u.Address2 = n);
    }

    public string? City
    {
        get => _customer.City;
        set => SetProperty(_customer.City, value, _customer, (u, n) => u.City = n);
    }

    public string? PostalCode
    {
        get => _customer.PostalCode;
        set => SetProperty(_customer.PostalCode, value, _customer, (u, n) => u.PostalCode = n);
    }

    public Guid? CountryId => _customer.CountryId;

    public string? Phone
    {
        get => _customer.Phone;
        set => SetProperty(_customer.Phone, value, _customer, (u, n) => u.Phone = n);
    }

    public string? Mobile
    {
        get => _customer.Mobile;
        set => SetProperty(_customer.Mobile, value, _customer, (u, n) => u.Mobile = n);
    }

    public string? Email
    {
        get => _customer.Email;
        set => SetProperty(_customer.Email, value, _customer, (u, n) => u.Email = n);
    }

    public string? CAE
    {
        get => _customer.CAE;
        set => SetProperty(_customer.CAE, value, _customer, (u, n) => u.CAE = n);
    }

    public bool Active
    {
        get => _customer.Active;
        set => SetProperty(_customer.Active, value, _customer, (u, n) => u.Active = n);
    }

    public Country? Country
    {
        get => _customer.Country;
        set
        {
            // Both SetProperty calls take the property name from the calling member, so the Id
            // change is also reported as a change of Country; a null country clears CountryId.
            SetProperty(_customer.Country, value, _customer, (u, n) => u.Country = n);
            SetProperty(_customer.CountryId, value?.Id, _customer, (u, n) => u.CountryId = n);
        }
    }

    #endregion
}
