/*
 * Defines whether a window edits an existing item or creates one, and a parameterless callback
 * type.
 */
using System.Windows.Forms;

namespace Bluetooth_Manager_Reloaded.Forms
{
    public enum EditModeTypes { Edit, New }

    public delegate void OnBeforeClose();
}
