/*
 * Lets UI code edit a HandlingUnitType entity in place. Getters read the wrapped instance, and
 * setters write to it via SetProperty, which raises change events only when the value changes.
 * GetHandlingUnitType returns that same instance.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class HandlingUnitTypeModel : ObservableValidator
{
    private readonly HandlingUnitType handlingUnitType;

    /// <summary>
    /// Without an argument, the model wraps a new HandlingUnitType, so it starts from a blank
    /// entity.
    /// </summary>
    public HandlingUnitTypeModel()
    {
        handlingUnitType = new HandlingUnitType();
    }

    public HandlingUnitTypeModel(HandlingUnitType handlingUnitType)
    {
        this.handlingUnitType = handlingUnitType;
    }

    public HandlingUnitType GetHandlingUnitType() => handlingUnitType;

    public Guid? Id => handlingUnitType.Id;

    public string? Code
    {
        get => handlingUnitType.Code;
        set => SetProperty(handlingUnitType.Code, value, handlingUnitType, (u, n) => u.Code = n);
    }

    public string? Name
    {
        get => handlingUnitType.Name;
        set => SetProperty(handlingUnitType.Name, value, handlingUnitType, (u, n) => u.Name = n);
    }

    public bool Active
    {
        get => handlingUnitType.Active;
        set => SetProperty(handlingUnitType.Active, value, handlingUnitType, (u, n) => u.Active = n);
    }
}
