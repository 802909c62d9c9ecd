using System.Runtime.InteropServices;
using BrataLix.Framework.Components.FileManager.FileSystem.Settings;
using BrataLix.Framework.IComponents.DataCache;
using BrataLix.Framework.IComponents.FileManager;
using BrataLix.Framework.IComponents.FileManager.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrataLix.Framework.Components.FileManager.FileSystem
{
    /// <inheritdoc />
    public class FileSystemManager : IFileManager
    {
        /// <summary>
        /// Cache Prefix
        /// </summary>
        private const string FILE_MANAGER_CACHE_PREFIX = "file_manager-";

        /// <summary>
        /// Logging service
        /// </summary>
        private readonly ILogger<FileSystemManager> _logger;

        /// <summary>
        /// Data Cache Service
        /// </summary>
        private readonly IDataCacheService _dataCacheService;

        /// <summary>
        /// Root of the physical system
        /// </summary>
        private readonly string _absolutePath;

        /// <summary>
        /// Temporary file folder
        /// </summary>
        private readonly string _tempPath;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="logger">Logging service</param>
        /// <param name="dataCacheService">Data Cache Service</param>
        /// <param name="configuration">FileSystemManager Settings</param>
        /// <exception cref="Exception">When the 'absolutePath' and/or 'tempPath' properties are not set in the settings.</exception>
        public FileSystemManager(ILogger<FileSystemManager> logger, IDataCacheService dataCacheService, IOptions<FileSystemManagerOptions> configuration)
        {
            if (string.IsNullOrEmpty(configuration.Value?.AbsolutePath) || string.IsNullOrEmpty(configuration.Value?.TempPath))
            {
                throw new Exception("The configuration properties: 'AbsolutePath' and 'TempPath' are mandatory.");
            }

            _logger = logger;
            _dataCacheService = dataCacheService;
            // Both roots always end with exactly one trailing separator, for example "data/" or
            // "data" becoming "data" plus the platform separator.
            _absolutePath = configuration.Value.AbsolutePath.TrimEnd('/').TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            _tempPath = configuration.Value.TempPath.TrimEnd('/').TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <inheritdoc />
        public async Task<byte[]?> ReadFileContentAsync(string relativePath)
        {
            var path = GetCompletePhysicalPath(relativePath);
            if (!System.IO.File.Exists(path))
            {
                _logger.LogDebug("ReadFileContentAsync-NotFound => Path: " + path);
                return null;
            }

            _logger.LogDebug("ReadFileContentAsync-Success => Path: " + path);
            return await System.IO.File.ReadAllBytesAsync(path);
        }

        /// <inheritdoc />
        public async Task<bool> WriteFileAsync(string relativePath, byte[] content)
        {
            var pathArchivo = GetCompletePhysicalPath(relativePath);
            // Missing parent folders are created, so writes never fail for a missing directory.
            if (!Directory.Exists(Path.GetDirectoryName(pathArchivo)))
            {
                _logger.LogDebug("WriteFileAsync => CreateDirectory: " + Path.GetDirectoryName(pathArchivo));
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(pathArchivo)!);
            }

            // FileMode.Create overwrites an existing file entirely.
            await using var writer = new FileStream(pathArchivo, FileMode.Create, FileAccess.ReadWrite);
            await writer.WriteAsync(content, 0, content.Length);
            _logger.LogDebug("WriteFileAsync-Success => WriteFile: " + pathArchivo);
            return true;
        }

        /// <inheritdoc />
        public bool RemoveFile(string relativePath)
        {
            var path = GetCompletePhysicalPath(relativePath);
            if (!System.IO.File.Exists(path))
            {
                return false;
            }

            System.IO.File.Delete(path);
            return true;
        }

        /// <inheritdoc />
        public async Task<bool> CopyFileAsync(string relativePathSource, string relativePathDestination)
        {
            // The whole source is loaded into memory before writing.
            var file = await ReadFileContentAsync(relativePathSource);
            if (file == null)
            {
                return false;
            }

            await WriteFileAsync(relativePathDestination, file);
            return true;
        }

        /// <inheritdoc />
        public bool RemoveDirectory(string relativePath)
        {
            var path = GetCompletePhysicalPath(relativePath);
            if (!System.IO.Directory.Exists(path))
            {
                return false;
            }

            // Deletes recursively, including all contents.
            System.IO.Directory.Delete(path, true);
            return true;
        }

        /// <inheritdoc />
        public FileData GetFileInfo(string relativePath)
        {
            var result = new FileData();
            // Length throws FileNotFoundException when the file is absent.
            var fileStat = new FileInfo(GetCompletePhysicalPath(relativePath));
            result.Name = fileStat.Name;
            result.Length = fileStat.Length;
            return result;
        }

        /// <inheritdoc />
        public IEnumerable<FileData> ListDirectoryFiles(string relativePath)
        {
            var dirInfo = new DirectoryInfo(GetCompletePhysicalPath(relativePath));
            if (!dirInfo.Exists)
            {
                return Array.Empty<FileData>();
            }

            // Only files directly in the folder are listed, not those in subfolders.
            return dirInfo.GetFiles().Select(f => new FileData()
            {
                Name = f.Name,
                Length = f.Length
            });
        }

        /// <inheritdoc />
        public bool Exist(string relativePath)
        {
            return System.IO.File.Exists(GetCompletePhysicalPath(relativePath)) ||
                    System.IO.Directory.Exists(GetCompletePhysicalPath(relativePath));
        }

        /// <inheritdoc />
        public async Task<Guid> CreateTempFileAsync(string fileName, byte[] fileContent)
        {
            // We obtain the unique identifier as the file name, this unique identifier will be returned to the invoker of this method to access the file again within the system.
            var tempFileId = Guid.NewGuid();
            // The file is named by the id alone; the original name lives only in the cache entry.
            if (!await WriteFileAsync(_tempPath + tempFileId, fileContent))
            {
                throw new IOException("Error saving temporary file");
            }

            var tuple = new Tuple<string, string>(fileName, tempFileId.ToString());
            // The information is stored in the system cache, the key uses a unique identifier because we need to know which file the information is associated with.
            // On the other hand, a day is assigned to the time to live in the cache in case the file is not accessed or removed, to free up space.
            await _dataCacheService.PutAsync(FILE_MANAGER_CACHE_PREFIX + tempFileId, tuple, TimeSpan.FromHours(24));
            _logger.LogDebug($"Stored a temporary file with name: '{tempFileId}'");
            // Finally, the unique identifier is returned as a reference to the file saved in the temporary folder.
            return tempFileId;
        }

        /// <inheritdoc />
        public async Task<Tuple<string?, byte[]>?> ReadTempFileAsync(Guid tempFileId)
        {
            // Retrieve the name information and the path to the temporary file from the cache.
            var fileNameAndPath = await _dataCacheService.GetAsync<Tuple<string, string>>(FILE_MANAGER_CACHE_PREFIX + tempFileId);

            // Read the file data
            var content = await ReadFileContentAsync(_tempPath + tempFileId);
            // An empty file is treated the same as a missing one and returns null.
            if (content == null || content.Length == 0)
            {
                return null;
            }

            // The content is returned even if the cache entry has expired, in which case the name
            // is null.
            return new Tuple<string?, byte[]>(fileNameAndPath?.Item1, content);
        }

        /// <inheritdoc />
        public async Task<string?> GetTempFileNameAsync(Guid tempFileId)
        {
            var tuple = await _dataCacheService.GetAsync<Tuple<string, string>>(FILE_MANAGER_CACHE_PREFIX + tempFileId);
            return tuple?.Item1;
        }

        /// <inheritdoc />
        public async Task SetTempFileNameAsync(Guid tempFileId, string name)
        {
            var tuple = await _dataCacheService.GetAsync<Tuple<string, string>>(FILE_MANAGER_CACHE_PREFIX + tempFileId);
            // Renaming an expired or unknown id does nothing; a rename also resets the 24 hour
            // lifetime.
            if (tuple != null)
            {
                await _dataCacheService.PutAsync(FILE_MANAGER_CACHE_PREFIX + tempFileId, new Tuple<string, string>(name, tuple.Item2), TimeSpan.FromHours(24));
            }
        }

        /// <inheritdoc />
        public async Task SaveTempFileAsync(Guid tempFileId, string relativePath)
        {
            // The information is extracted from the temporary file
            var archivoContent = await ReadFileContentAsync(_tempPath + tempFileId); // This method reads the file and automatically closes it afterwards.
            // Empty content throws here, unlike ReadTempFileAsync which returns null.
            if (archivoContent == null || archivoContent.Length == 0)
            {
                throw new Exception($"The temporary file could not be accessed: {tempFileId}");
            }
            // Finally it copies it to the physical path indicated
            await WriteFileAsync(relativePath, archivoContent);
        }

        /// <inheritdoc />
        public async Task<Guid> TemporalizeSavedFile(string relativePath)
        {
            var fileName = Path.GetFileName(relativePath);
            // A missing source still creates an empty temporary file, with only a warning logged.
            var data = await ReadFileContentAsync(relativePath) ?? new byte[] { };
            if (data.Length == 0)
            {
                _logger.LogWarning("Error while Temporizing. The file could not be accessed in the path: '" + relativePath + "'");
            }

            return await CreateTempFileAsync(fileName, data);
        }

        /// <summary>
        /// Concatenates the root path of the system with the folder structure indicated in the storage path
        /// </summary>
        /// <param name="relativePath">Subpath to root path</param>
        /// <returns>Path ready to locate</returns>
        private string GetCompletePhysicalPath(string relativePath)
        {
            // A path that is already fully qualified is accepted if it lies under either the
            // storage root or the temp folder; temp paths reach here as such when TempPath is
            // absolute.
            if (relativePath == Path.GetFullPath(relativePath))
            {
                if (!IsInsideFolder(relativePath, _absolutePath) && !IsInsideFolder(relativePath, _tempPath))
                {
                    throw new UnauthorizedAccessException("The path is outside the configured storage folders: " + relativePath);
                }

                return relativePath;
            }

            // Relative paths always resolve under the storage root only, with forward slashes
            // turned into the platform separator.
            var result = (_absolutePath + relativePath).Replace('/', Path.DirectorySeparatorChar);
            // Resolving the full path catches ".." segments that would step outside the root.
            if (!IsInsideFolder(result, _absolutePath))
            {
                throw new UnauthorizedAccessException("The path is outside the configured storage folder: " + relativePath);
            }

            _logger.LogDebug("GetCompletePhysicalPath => Source: " + relativePath + ", Destination: " + result);
            return result;
        }

        /// <summary>
        /// Checks whether a path, once resolved, lies within the given folder
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <param name="folder">Folder that must contain the path (ending with a directory separator)</param>
        /// <returns>True when the path is the folder itself or lies below it</returns>
        private static bool IsInsideFolder(string path, string folder)
        {
            // Windows paths compare without regard to case, other platforms with case.
            var comparison = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;
            var fullPath = Path.GetFullPath(path);
            var fullFolder = Path.GetFullPath(folder);
            // The trailing separator stops a sibling such as "data2" from matching the folder
            // "data".
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }

            // The second test accepts the folder itself given without its trailing separator.
            return fullPath.StartsWith(fullFolder, comparison) ||
                   string.Equals(fullPath + Path.DirectorySeparatorChar, fullFolder, comparison);
        }

        public Task<bool> DeleteTempFilesAsync(Guid[] tempFileIds)
        {
            foreach (var tempFileId in tempFileIds)
            {
                // Ids whose files are absent are silently ignored, and the result is always true.
                RemoveFile(_tempPath + tempFileId);
            }

            return Task.FromResult(true);
        }
    }
}
