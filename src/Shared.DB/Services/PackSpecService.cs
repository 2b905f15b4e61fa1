/*
 * Saves a pack spec with its levels, each level's materials and its products as one unit inside a
 * database transaction, then raises a created or updated entity event. Loaded related objects are
 * reduced to their foreign-key ids and child collections are detached before the parent is
 * written, so the parent has an Id first. Each collection is then synced against the stored rows:
 * stored rows missing from the input are deleted, input rows without an Id are added, and input
 * rows with an Id are updated. Each level's materials are synced right after that level is
 * written.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Shared.DB.Services;

public class PackSpecService : BaseDBEntityService<PackSpec>, IPackSpecService
{
    private readonly IPackSpecLevelRepository _packSpecLevelRepository;
    private readonly IPackSpecMaterialRepository _packSpecMaterialRepository;
    private readonly IPackSpecProductRepository _packSpecProductRepository;
    private readonly IPackSpecRepository _packSpecRepository;

    public PackSpecService(
        Shared.Data.DbContexts.AppDbContext dbContext,
        IPackSpecLevelRepository packSpecLevelRepository,
        IPackSpecMaterialRepository packSpecMaterialRepository,
        IPackSpecProductRepository packSpecProductRepository,
        IPackSpecRepository packSpecRepository,
        IEntityEventStore entityEventStore)
        : base(dbContext, packSpecRepository, entityEventStore)
    {
        _packSpecLevelRepository = packSpecLevelRepository;
        _packSpecMaterialRepository = packSpecMaterialRepository;
        _packSpecProductRepository = packSpecProductRepository;
        _packSpecRepository = packSpecRepository;
    }

    /// <summary>
    /// Insert or update is decided inside _saveAsync by packSpec.Id, not by which public method is
    /// called. The event is raised only after the commit, so a failed save raises no event.
    /// </summary>
    public override async Task<PackSpec> AddAsync(PackSpec packSpec)
    {
        var result = await _saveAsync(packSpec);
        await _entityEventStore.Raise(new EntityCreatedEvent<PackSpec>(result));
        return result;
    }

    public override async Task<PackSpec> UpdateAsync(PackSpec packSpec)
    {
        var result = await _saveAsync(packSpec);
        await _entityEventStore.Raise(new EntityUpdatedEvent<PackSpec>(result));
        return result;
    }

    /// <summary>
    /// Any exception rolls back every parent and child write made here and is then rethrown. The
    /// method returns the entity the repository gave back.
    /// </summary>
    private async Task<PackSpec> _saveAsync(PackSpec packSpec)
    {
        if (packSpec == null)
        {
            throw new ArgumentNullException(nameof(packSpec));
        }

        using (var transaction = await _dbContext.Database.BeginTransactionAsync())
        {
            try
            {
                // Null out navigation property to avoid conflicts
                if (packSpec.HandlingUnitType != null)
                {
                    // Copies the related id into HandlingUnitTypeId before clearing the object, so
                    // the link survives.
                    packSpec.HandlingUnitTypeId = packSpec.HandlingUnitType.Id;
                    packSpec.HandlingUnitType = null;
                }

                // A null collection becomes an empty list. The sync then deletes every stored
                // level or product of this pack spec.
                var packSpecLevels = packSpec.PackSpecLevels ?? new();
                packSpec.PackSpecLevels = null;

                var packSpecProducts = packSpec.PackSpecProducts ?? new();
                packSpec.PackSpecProducts = null;

                // The returned entity replaces the local one. This matters because the child syncs
                // read packSpec.Id.Value, so that entity must carry an Id.
                if (packSpec.Id == null)
                {
                    packSpec = await _packSpecRepository.AddAsync(packSpec);
                }
                else
                {
                    packSpec = await _packSpecRepository.UpdateAsync(packSpec);
                }
                await SyncPackSpecLevels(packSpec, packSpecLevels);
                await SyncPackSpecProducts(packSpec, packSpecProducts);

                // The commit comes after all child syncs, so a failure in any child leaves nothing
                // saved.
                await transaction.CommitAsync();
                return packSpec;
            }
            catch
            {
                await transaction.RollbackAsync();
                throw;
            }
        }
    }

    /// <summary>
    /// Example: stored ids {A, B, C}, and the input holds one new level plus A and C. B is deleted,
    /// the new level is added, and A and C are updated. Deletes run first, then adds, then updates.
    /// </summary>
    private async Task SyncPackSpecLevels(PackSpec packSpec, List<PackSpecLevel> packSpecLevels)
    {
        var records = await _packSpecLevelRepository.GetByPackSpecIdAsync(packSpec.Id.Value);
        var recordsToAdd = packSpecLevels.Where(ps => !ps.Id.HasValue).ToList();
        var recordsToUpdate = packSpecLevels.Where(ps => ps.Id.HasValue).ToList();
        // Incoming rows that carry an Id which is not stored still go to UpdateAsync.
        var recordsToDelete = records.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

        foreach (var record in recordsToDelete)
        {
            await _packSpecLevelRepository.DeleteAsync(record);
        }

        foreach (var record in recordsToAdd)
        {
            record.PackSpecId = packSpec.Id;
            await SavePackSpecLevelAsync(record);
        }

        foreach (var record in recordsToUpdate)
        {
            record.PackSpecId = packSpec.Id;
            await SavePackSpecLevelAsync(record);
        }
    }

    /// <summary>
    /// Clears the pack spec back reference so only PackSpecId links the level, then writes the
    /// level and syncs its materials.
    /// </summary>
    public async Task SavePackSpecLevelAsync(PackSpecLevel packSpecLevel)
    {
        packSpecLevel.PackSpec = null;

        // Materials are detached before the level is written and synced afterwards. A null
        // collection deletes every stored material of the level.
        var packSpecMaterials = packSpecLevel.PackSpecMaterials ?? new();
        packSpecLevel.PackSpecMaterials = null;

        // The result of AddAsync is discarded. SyncPackSpecMaterials therefore reads Id.Value from
        // this same instance, which must have an Id by then.
        if (packSpecLevel.Id == null)
        {
            await _packSpecLevelRepository.AddAsync(packSpecLevel);
        }
        else
        {
            await _packSpecLevelRepository.UpdateAsync(packSpecLevel);
        }
        await SyncPackSpecMaterials(packSpecLevel, packSpecMaterials);
    }

    /// <summary>
    /// Uses the same delete, add and update pattern as SyncPackSpecLevels, keyed on the level's Id.
    /// </summary>
    private async Task SyncPackSpecMaterials(PackSpecLevel packSpecLevel, List<PackSpecMaterial> packSpecMaterials)
    {
        var records = await _packSpecMaterialRepository.GetByPackSpecLevelIdAsync(packSpecLevel.Id.Value);
        var recordsToAdd = packSpecMaterials.Where(ps => !ps.Id.HasValue).ToList();
        var recordsToUpdate = packSpecMaterials.Where(ps => ps.Id.HasValue).ToList();
        var recordsToDelete = records.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

        foreach (var record in recordsToDelete)
        {
            await _packSpecMaterialRepository.DeleteAsync(record);
        }

        foreach (var record in recordsToAdd)
        {
            record.PackSpecLevelId = packSpecLevel.Id;
            await SavePackSpecMaterialAsync(record);
        }

        foreach (var record in recordsToUpdate)
        {
            record.PackSpecLevelId = packSpecLevel.Id;
            await SavePackSpecMaterialAsync(record);
        }
    }

    /// <summary>
    /// Replaces each loaded product, unit, separator product and separator unit with its id before
    /// writing. When an object is null, any id already set is left as it is.
    /// </summary>
    public async Task SavePackSpecMaterialAsync(PackSpecMaterial packSpecMaterial)
    {
        packSpecMaterial.PackSpecLevel = null;

        if (packSpecMaterial.Product != null)
        {
            packSpecMaterial.ProductId = packSpecMaterial.Product.Id;
            packSpecMaterial.Product = null;
        }

        if (packSpecMaterial.UOM != null)
        {
            packSpecMaterial.UOMId = packSpecMaterial.UOM.Id;
            packSpecMaterial.UOM = null;
        }

        if (packSpecMaterial.SeparatorProduct != null)
        {
            packSpecMaterial.SeparatorProductId = packSpecMaterial.SeparatorProduct.Id;
            packSpecMaterial.SeparatorProduct = null;
        }

        if (packSpecMaterial.SeparatorUOM != null)
        {
            packSpecMaterial.SeparatorUOMId = packSpecMaterial.SeparatorUOM.Id;
            packSpecMaterial.SeparatorUOM = null;
        }

        if (packSpecMaterial.Id == null)
        {
            await _packSpecMaterialRepository.AddAsync(packSpecMaterial);
        }
        else
        {
            await _packSpecMaterialRepository.UpdateAsync(packSpecMaterial);
        }
    }

    /// <summary>
    /// Uses the same pattern as SyncPackSpecLevels. Products have no children, so each is written
    /// directly.
    /// </summary>
    private async Task SyncPackSpecProducts(PackSpec packSpec, List<PackSpecProduct> packSpecProducts)
    {
        var records = await _packSpecProductRepository.GetByPackSpecIdAsync(packSpec.Id.Value);
        var recordsToAdd = packSpecProducts.Where(ps => !ps.Id.HasValue).ToList();
        var recordsToUpdate = packSpecProducts.Where(ps => ps.Id.HasValue).ToList();
        var recordsToDelete = records.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

        foreach (var record in recordsToDelete)
        {
            await _packSpecProductRepository.DeleteAsync(record);
        }

        foreach (var record in recordsToAdd)
        {
            record.PackSpecId = packSpec.Id;
            await SavePackSpecProductAsync(record);
        }

        foreach (var record in recordsToUpdate)
        {
            record.PackSpecId = packSpec.Id;
            await SavePackSpecProductAsync(record);
        }
    }

    /// <summary>
    /// Clears the back reference and reduces the product and both quantity units to ids, then
    /// inserts when Id is null and updates otherwise.
    /// </summary>
    public async Task SavePackSpecProductAsync(PackSpecProduct packSpecProduct)
    {
        packSpecProduct.PackSpec = null;

        if (packSpecProduct.Product != null)
        {
            packSpecProduct.ProductId = packSpecProduct.Product.Id;
            packSpecProduct.Product = null;
        }

        if (packSpecProduct.QuantityUOM != null)
        {
            packSpecProduct.QuantityUOMId = packSpecProduct.QuantityUOM.Id;
            packSpecProduct.QuantityUOM = null;
        }

        if (packSpecProduct.TotalQuantityUOM != null)
        {
            packSpecProduct.TotalQuantityUOMId = packSpecProduct.TotalQuantityUOM.Id;
            packSpecProduct.TotalQuantityUOM = null;
        }

        if (packSpecProduct.Id == null)
        {
            await _packSpecProductRepository.AddAsync(packSpecProduct);
        }
        else
        {
            await _packSpecProductRepository.UpdateAsync(packSpecProduct);
        }
    }
}
