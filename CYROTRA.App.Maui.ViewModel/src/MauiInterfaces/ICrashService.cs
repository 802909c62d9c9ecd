/*
 * Crash reporting: HandlingError sends unhandled exceptions here; Report takes plain text
 * messages.
 */
using System;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface ICrashService
{
    void CrashReport(Exception exception);
    
    void Report(string message);
}
