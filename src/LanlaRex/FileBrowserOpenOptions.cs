/*
 * Chooses whether a file browser opens to load or to save a file.
 */
namespace LanlaRex
{
    public enum FileBrowserOpenOptions
    {
        Load,
        Save
    }
}
