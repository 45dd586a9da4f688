// Stand-in for Plugin.SecureStorage: key/value strings kept on the device.
namespace Plugin.SecureStorage;

public static class CrossSecureStorage
{
    public static SecureStorageImplementation Current { get; internal set; } = new SecureStorageImplementation();
}

public class SecureStorageImplementation
{
    readonly Dictionary<string, string> values = new Dictionary<string, string>();
    /// <summary>
    /// Values stay in memory here and are lost at each launch; the plugin keeps them stored on the
    /// device.
    /// </summary>
    public string GetValue(string key, string defaultValue) => values.GetValueOrDefault(key, defaultValue);
    public bool SetValue(string key, string value) { values[key] = value; return true; }
}
