using System;

/// <summary>
/// The scope that owns a setting in SettingsStore: the registry (MemoryConfig: the Engine page),
/// the preferences file (RegistryConfig: the Output page) or the open show (ShowConfig: the General
/// page). Each scope has its own change listeners (SourceZero, SourceOne, SourceTwo) and is saved
/// and loaded on its own. The other names are the names the callers use for the same three scopes.
/// </summary>
public enum StoreScope
{
    MemoryConfig = 0,
    Registry = MemoryConfig,
    regRead = MemoryConfig,
    Local = MemoryConfig,
    Engine = MemoryConfig,
    RegistryConfig = 1,
    File = RegistryConfig,
    User = RegistryConfig,
    CurrentUser = RegistryConfig,
    Window = RegistryConfig,
    hjr = RegistryConfig,
    Output = RegistryConfig,
    ShowConfig = 2,
    Show = ShowConfig,
    Setup = ShowConfig,
    Global = ShowConfig,
    General = ShowConfig,
    Application = ShowConfig,
}
