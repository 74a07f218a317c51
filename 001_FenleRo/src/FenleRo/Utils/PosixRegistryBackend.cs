using System;

namespace FenleRo.Utils
{
    /// <summary>
    /// Registry backend for Linux and other Posix systems. Mono's Microsoft.Win32.Registry keeps
    /// the registry in files there (~/.mono/registry, or MONO_REGISTRY_PATH), so the calls of the
    /// Windows backend serve unchanged.
    /// </summary>
    internal class PosixRegistryBackend : WindowsRegistryBackend
    {
    }
}
