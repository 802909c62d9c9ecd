/*
 * Opens a PDF document from its bytes under the given file name.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IArchiveServices
{
    Task OpenArchiveAsync(byte[] pdfBytes, string fileName);
}
