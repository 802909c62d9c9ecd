using BrataLix.Framework.IComponents.Security;
using BrataLix.Framework.IComponents.Security.Models;
using BrataLix.Framework.IComponents.Security.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Text.Json;

namespace BrataLix.Framework.Components.Security.DefaultImpl;

/// <inheritdoc />
public class FilePermissionService : IPermissionService
{
    /// <summary>
    ///  List of permissions assigned to operations (cache)
    /// </summary>
    private static Dictionary<int, int[]>? Permissions;

    /// <summary>
    /// Path to the file with the relationship between permissions assigned to operations
    /// </summary>
    private readonly string _pathPermissionFile;

    /// <summary>
    /// Logging service
    /// </summary>
    private readonly ILogger<FilePermissionService> _logger;

    /// <summary>
    /// The enumeration containing all permissions defined by microservice.
    /// </summary>
    private readonly Type _enumType;

    /// <summary>
    /// The constructor
    /// </summary>
    /// <param name="logger">Logging service</param>
    /// <param name="configuration">Security Settings</param>
    /// <param name="enumType">The enumeration containing all permissions defined by microservice.</param>
    /// <exception cref="ArgumentException">When the parameter passed in 'enumType' is not an Enumerable.</exception>
    public FilePermissionService(ILogger<FilePermissionService> logger, IOptions<OwnSecurityOptions> configuration, Type enumType)
    {
        _logger = logger;
        _pathPermissionFile = configuration.Value.PathPermissionFile;
        _enumType = enumType;
        // Fields are assigned before the check, but the exception still prevents the instance from
        // being used.
        if (!enumType.IsEnum)
        {
            throw new ArgumentException("When constructing the instance of PermissionService the enumType argument is not of type Enum");
        }
    }

    /// <inheritdoc />
    public async Task<List<int>> GetPermissionsAsync(int[] operationIds)
    {
        // Null or empty input returns an empty list without touching the file.
        if (operationIds == null || operationIds.Length == 0)
        {
            return new List<int>();
        }

        var permissionsDict = await GetPermissionsAsync();
        // Unknown operation ids contribute nothing; duplicate permissions across operations are
        // removed.
        return operationIds.SelectMany(id => permissionsDict.GetValueOrDefault(id, Array.Empty<int>())).Distinct().ToList();
    }

    /// <inheritdoc />
    public async Task<Dictionary<int, int[]>> GetPermissionsAsync()
    {
        // Checking if the dictionary exists in cache
        if (Permissions != null)
        {
            // Failure paths below return a fresh empty dictionary without caching it, so a missing
            // or bad file is retried on each call.
            return Permissions;
        }

        // Check that the path to the file exists in the configuration
        if (string.IsNullOrEmpty(_pathPermissionFile))
        {
            _logger.LogError("The path to the permissions configuration file is not configured.");
            return new Dictionary<int, int[]>();
        }

        // A relative path resolves against the current working directory, not the application base
        // directory.
        var path = Path.Combine(Directory.GetCurrentDirectory(), _pathPermissionFile);
        // Check if file really exist
        if (!File.Exists(path))
        {
            _logger.LogError("The path to the permissions configuration file is not correct, the file does not exist.");
            return new Dictionary<int, int[]>();
        }

        // Load file
        var data = await File.ReadAllBytesAsync(path);
        if (data is not { Length: > 0 })
        {
            // If the file is empty, it returns an empty dictionary
            _logger.LogError("The permissions configuration file is empty.");
            return new Dictionary<int, int[]>();
        }

        // Any parse failure, including a null JSON result or a duplicate operation key in
        // ToDictionary, is logged as a corrupted file.
        try
        {
            // De-serializing the file into a list of permissions
            var operationChildrenInfos = await JsonSerializer.DeserializeAsync<OperationChildrenInfo[]>(new MemoryStream(data), cancellationToken: CancellationToken.None);
            // Parse that list of permissions as required by the dictionary
            Permissions = operationChildrenInfos!
                .Select(permission =>
                {
                    // Get the role whose operations are searched for
                    var parentPermissionValue = GetEnumValue(permission.Key);
                    // Keys that are not names or values of the enum are skipped; parsing ignores
                    // case.
                    if (parentPermissionValue == null)
                    {
                        // Always omit the operation if you can't get the overall role
                        return null;
                    }

                    // Get an array of all the operations associated with the overall role
                    if (permission.Children == null)
                    {
                        // Always omit the operation if there are no child operations associated with the overall role
                        return null;
                    }
                    // Child entries that do not parse to the enum are dropped while the rest of
                    // the entry is kept, so an entry may end with an empty array.
                    var childrenPermissions = permission.Children
                        .Select(c => GetEnumValue(c))// Select the child's operation and check if you can parse it to an enumerable
                        .Where(c => c != null)// Omit those that could not be parsed to enumerable
                        .Select(c => Convert.ToInt32(c))// Parse that child operation enumerable to integer
                        .ToArray();// Create an array of all valid operations.

                    return new
                    {
                        Operation = Convert.ToInt32(parentPermissionValue), // Associated role in integer
                        Children = childrenPermissions // <- Create an Anonymous object with the operations and their corresponding children.
                    };
                })
                .Where(p => p != null)// Make sure precedents and children are not null
                .ToDictionary(p => p!.Operation, p => p!.Children); // Turn the data list into a dictionary where "Operation" is the key and "Children" the associated data

            return Permissions;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "The permissions configuration file is corrupted.");
        }

        return new Dictionary<int, int[]>();
    }

    /// <summary>
    /// Returns the boxed enum value, or null when the text parses neither as a member name nor as a
    /// number.
    /// </summary>
    protected object? GetEnumValue(string value)
    {
        if (Enum.TryParse(_enumType, value, true, out var result))
        {
            return result;
        }

        return null;
    }
}
