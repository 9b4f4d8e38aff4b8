using System;

/// <summary>
/// The scope that owns a setting in SettingsStore: the preferences file (MemoryConfig), the
/// registry (RegistryConfig) or the open show (ShowConfig). Each scope has its own change listeners
/// (SourceZero, SourceOne, SourceTwo) and is saved and loaded on its own. The other names are the
/// names the callers use for the same three scopes.
/// </summary>
public enum StoreScope
{
    MemoryConfig = 0,
    File = MemoryConfig,
    Local = MemoryConfig,
    Application = MemoryConfig,
    Engine = MemoryConfig,
    RegistryConfig = 1,
    Registry = RegistryConfig,
    User = RegistryConfig,
    CurrentUser = RegistryConfig,
    Window = RegistryConfig,
    regRead = RegistryConfig,
    hjr = RegistryConfig,
    Output = RegistryConfig,
    ShowConfig = 2,
    Show = ShowConfig,
    Setup = ShowConfig,
    Global = ShowConfig,
    General = ShowConfig,
}
