/*
 * Selects the platform a file-browser settings object targets; Scene builds one of each.
 */
namespace LanlaRex
{
    public enum FileBrowserPlatform
    {
        PC,
        Mobile
    }
}
