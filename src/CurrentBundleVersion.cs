/// <summary>
/// Exposes a fixed resource version string as a read-only static field.
/// </summary>
public static class CurrentBundleVersion
{
    // 当前的资源版本，当此版本大于 BundleVersion 时更新资源
    public static readonly string version = "1.1.0";
}
