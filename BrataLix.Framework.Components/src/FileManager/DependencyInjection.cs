/*
 * Binds the "Files" configuration section to FileSystemManagerOptions and registers
 * FileSystemManager as the transient IFileManager, returning the collection so calls can be
 * chained.
 */
using BrataLix.Framework.Components.FileManager.FileSystem;
using BrataLix.Framework.Components.FileManager.FileSystem.Settings;
using BrataLix.Framework.IComponents.FileManager;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BrataLix.Framework.Components.FileManager;

public static class DependencyInjection
{
    public static IServiceCollection AddFileSystemManager(this IServiceCollection services,
        IConfiguration configuration)
    {
        services.Configure<FileSystemManagerOptions>(configuration.GetSection(FileSystemManagerOptions.FileSystemOptions));
        // Each resolution builds a new FileSystemManager, whose constructor throws when
        // AbsolutePath or TempPath is empty, so missing settings fail on first resolution rather
        // than here.
        services.AddTransient<IFileManager, FileSystemManager>();
        return services;
    }
}
