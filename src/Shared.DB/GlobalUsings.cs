// The repositories are written against these usings of the data library.
global using System.Linq.Expressions;
global using Microsoft.EntityFrameworkCore;
global using Shared.Data.DbContexts;
global using Shared.Data.Entities;
global using Shared.Data.Filters;
global using Shared.DB.Interfaces;
