/*
 * One file of a campaign in a ListView: its name, its folder and the kind of device it goes to.
 */
using System.IO;
using System.Windows.Forms;

namespace Bluetooth_Manager_Reloaded.classes
{
    public class FileViewItem : ListViewItem
    {
        public string FileName { get; private set; }
        public string FilePath { get; private set; }
        public string ClassOfDevice { get; private set; }

        public FileViewItem( string fullPath , string classOfDevice ) : base( Path.GetFileName( fullPath ) )
        {
            FileName = Path.GetFileName( fullPath );
            FilePath = Path.GetDirectoryName( fullPath );
            ClassOfDevice = classOfDevice;
        }
    }
}
