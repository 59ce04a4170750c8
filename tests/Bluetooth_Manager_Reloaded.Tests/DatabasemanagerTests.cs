/*
 * Databasemanager's jobs on database.mdb in the output folder, through the stand-in for the Jet
 * provider. Each test uses names and addresses of its own, so that a second run passes too.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bluetooth_Manager_Reloaded.classes;
using Bluetooth_Manager_Reloaded.Forms;
using InTheHand.Net.Sockets;
using Mono.Data.Sqlite;
using Xunit;

namespace Bluetooth_Manager_Reloaded.Tests
{
    public class DatabasemanagerTests
    {
        /// <summary>
        /// The tests share this one file with earlier runs, so they check changes relative to what
        /// is already there rather than absolute contents.
        /// </summary>
        private static readonly string database = Path.Combine( Application.StartupPath , "database.mdb" );

        /// <summary>
        /// A GUID without dashes after the name keeps each run's campaigns apart.
        /// </summary>
        private static string Unique( string name )
        {
            return name + " " + Guid.NewGuid().ToString( "N" );
        }

        /// <summary>
        /// Twelve hex characters from a fresh GUID give an address no earlier run used. The device
        /// is stored so that get_device_id finds it.
        /// </summary>
        private static BluetoothDeviceInfo NewDevice()
        {
            BluetoothDeviceInfo device = new BluetoothDeviceInfo();
            device.DeviceAddress = Guid.NewGuid().ToString( "N" ).Substring( 0 , 12 );
            device.DeviceName = "Test phone";
            device.ClassOfDevice = "5a020c";
            device.LastSeen = device.LastUsed = DateTime.Now;
            Databasemanager.AddOrInsertdevice( device );
            return device;
        }

        /// <summary>
        /// Reads the file straight through Mono.Data.Sqlite, past the library's OleDb types, so
        /// COUNT(*) comes back as a long rather than the Int32 Databasemanager sees. Values bind by
        /// position to each ?.
        /// </summary>
        private static object Scalar( string sql , params object[] values )
        {
            using (SqliteConnection conn = new SqliteConnection( "Data Source=" + database ))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                foreach (object value in values)
                    cmd.Parameters.Add( new SqliteParameter { Value = value } );
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void AddOrInsertdevice_InsertsAnUnknownDeviceAndUpdatesAKnownOne()
        {
            BluetoothDeviceInfo device = new BluetoothDeviceInfo();
            device.DeviceAddress = Guid.NewGuid().ToString( "N" ).Substring( 0 , 12 );
            // An address with no row gives -1.
            Assert.Equal( -1 , Databasemanager.get_device_id( device ) );

            device.DeviceName = "Old name";
            Databasemanager.AddOrInsertdevice( device );
            int id = Databasemanager.get_device_id( device );
            // selectdevice looks up by address and gives the id as a string.
            Assert.Equal( id.ToString() , Databasemanager.selectdevice( device.DeviceAddress ) );

            device.DeviceName = "New name";
            device.LastSeen = new DateTime( 2026 , 5 , 1 , 10 , 0 , 0 );
            Databasemanager.AddOrInsertdevice( device );
            Assert.Equal( id , Databasemanager.get_device_id( device ) );
            // There is still one row for the address, because the second call updated rather than
            // inserted. The expected value is 1L because Scalar's counts are Int64.
            Assert.Equal( 1L , Scalar( "SELECT COUNT(*) FROM devices WHERE device_address=?" , device.DeviceAddress ) );
            Assert.Equal( "New name" , Scalar( "SELECT device_name FROM devices WHERE device_id=?" , id ) );
            // last_seen holds text: LastSeen converted to local time, in the current culture's
            // default format. A DateTime built this way has Kind Unspecified, which ToLocalTime
            // treats as UTC, so the stored time differs from 10:00 by the machine's offset.
            Assert.Equal( device.LastSeen.ToLocalTime().ToString() , Scalar( "SELECT last_seen FROM devices WHERE device_id=?" , id ) );
        }

        [Fact]
        public void Inserts_AreCountedForTheirCampaignAndInAll()
        {
            // The totals are read first because other tests and runs leave rows behind, and every
            // check below compares with them.
            int campaigns = Databasemanager.campaign_count();
            int successTotal = Databasemanager.success_count_total();
            int failedTotal = Databasemanager.failed_count_total();
            int campaign = Databasemanager.add_campaign( Unique( "Results" ) , "" , DateTime.Now , "" );
            BluetoothDeviceInfo device = NewDevice();
            string id = Databasemanager.get_device_id( device ).ToString();

            Databasemanager.success_insert( id , campaign , "sent" );
            Databasemanager.failed_insert( id , campaign , "didn't answer" );
            Databasemanager.failed_insert( id , campaign , "timeout" );
            Databasemanager.refused_insert( id , campaign , "refused" );
            Databasemanager.insert_contact_list( id , device , campaign );

            Assert.Equal( 1 , Databasemanager.success_count( campaign ) );
            // Two failed_insert calls count as 2. The refusal is counted in neither failed figure.
            Assert.Equal( 2 , Databasemanager.failed_count( campaign ) );
            Assert.Equal( successTotal + 1 , Databasemanager.success_count_total() );
            Assert.Equal( failedTotal + 2 , Databasemanager.failed_count_total() );
            Assert.Equal( campaigns + 1 , Databasemanager.campaign_count() );
            Assert.Equal( "refused" , Scalar( "SELECT status_string FROM refused_list WHERE campaign_id=?" , campaign ) );
            Assert.Equal( 1L , Scalar( "SELECT COUNT(*) FROM contact_list WHERE campaign_id=?" , campaign ) );

            // delete_campaign also removes the campaign's successes and contact_list rows,
            // returning the totals to what they were.
            Databasemanager.delete_campaign( campaign );
            Assert.Equal( campaigns , Databasemanager.campaign_count() );
            Assert.Equal( successTotal , Databasemanager.success_count_total() );
            Assert.Equal( 0L , Scalar( "SELECT COUNT(*) FROM contact_list WHERE campaign_id=?" , campaign ) );
        }

        [Fact]
        public void can_send_WaitsRememberMinutesAfterASuccessOrAFailure()
        {
            int campaign = Databasemanager.add_campaign( Unique( "Remember" ) , "" , DateTime.Now , "" );
            int sent = Databasemanager.get_device_id( NewDevice() );
            int failed = Databasemanager.get_device_id( NewDevice() );
            // can_send takes the device id, the moment to judge and the remember minutes. A device
            // with no success or failure may be sent to even with 0 minutes.
            Assert.True( Databasemanager.can_send( sent , DateTime.Now , 0 ) );

            Databasemanager.success_insert( sent.ToString() , campaign , "sent" );
            Databasemanager.failed_insert( failed.ToString() , campaign , "timeout" );

            foreach (int device in new[] { sent , failed })
            {
                // With 0 minutes a device stays blocked even a day later. With 10 it is blocked 9
                // minutes after its success or failure and free after 11.
                Assert.False( Databasemanager.can_send( device , DateTime.Now.AddDays( 1 ) , 0 ) );
                Assert.False( Databasemanager.can_send( device , DateTime.Now.AddMinutes( 9 ) , 10 ) );
                Assert.True( Databasemanager.can_send( device , DateTime.Now.AddMinutes( 11 ) , 10 ) );
            }
            Databasemanager.delete_campaign( campaign );
        }

        [Fact]
        public void Campaigns_AreAddedShownUpdatedAndDeleted()
        {
            string name = Unique( "Mario's offer" );
            // Nothing is written to this folder. Only the name and folder are stored and read
            // back.
            string folder = Path.Combine( Path.GetTempPath() , "files" );
            Assert.True( Databasemanager.check_campaign( name ) );
            int id = Databasemanager.add_campaign( name , "Spring" , DateTime.Now , "" );
            Assert.False( Databasemanager.check_campaign( name ) );

            ListView files = new ListView();
            files.Items.Add( new FileViewItem( Path.Combine( folder , "a.jpg" ) , "Phone" ) );
            files.Items.Add( new FileViewItem( Path.Combine( folder , "b.mp3" ) , "Computer" ) );
            Databasemanager.add_resource( id , files.Items );
            Databasemanager.add_campaign_options( id , true , 5 , 10 , false , 3 , "lottary.txt" , 2 , true , 15 );

            Assert.Contains( Databasemanager.campaign().Rows.Cast<DataRow>() , row => (string)row["name"] == name && (int)row["campaign_id"] == id );
            // An id of -1 gives one row for every campaign.
            Assert.Equal( Databasemanager.campaign_count() , Databasemanager.get_campaign_info( -1 ).Rows.Count );
            DataRow info = Databasemanager.get_campaign_info( id ).Rows[0];
            Assert.Equal( new object[] { name , "Spring" , true , 5 , "lottary.txt" , 15 } ,
                new[] { info["name"] , info["description"] , info["checkBox1"] , info["numud_maxdevice"] , info["lottary_file"] , info["numud_remember"] } );
            DataRow resource = Databasemanager.get_resource_info( id ).Rows[0];
            // resource_path is the folder alone, as FileViewItem splits it.
            Assert.Equal( new object[] { "a.jpg" , folder , "Phone" } , new[] { resource["resource_name"] , resource["resource_path"] , resource["sendto"] } );

            files.Items.RemoveAt( 0 );
            // With a.jpg removed from the list, the update leaves b.mp3 as the only resource and
            // renames the campaign.
            Databasemanager.update_campaign_resource( id , name + " 2" , "Summer" , "" , files.Items );
            Assert.Equal( name + " 2" , Databasemanager.get_campaign_info( id ).Rows[0]["name"] );
            Assert.Equal( "b.mp3" , Databasemanager.get_resource_info( id ).Rows.Cast<DataRow>().Single()["resource_name"] );

            // delete_resource takes full paths, with folder and name joined.
            Databasemanager.delete_resource( id , new Collection<string> { Path.Combine( folder , "b.mp3" ) } );
            Assert.Empty( Databasemanager.get_resource_info( id ).Rows );

            Databasemanager.delete_campaign( id );
            // A deleted id gives an empty table, not an error.
            Assert.Empty( Databasemanager.get_campaign_info( id ).Rows );
        }

        [Fact]
        public void TestConnection_OpensErrorFormOnlyWhenTheDatabaseIsMissing()
        {
            Assert.Null( MessageShownByTestConnection() );
            // With the file moved aside, OleDbConnection.Open finds no file and TestConnection
            // shows its form. The finally block puts the file back for the other tests.
            File.Move( database , database + ".away" );
            try
            {
                Assert.Contains( database , MessageShownByTestConnection() );
            }
            finally
            {
                File.Move( database + ".away" , database );
            }
        }

        private static string MessageShownByTestConnection()
        {
            string message = null;
            // This is the Windows Forms timer, whose Tick runs on this thread only while a message
            // loop runs. That happens while TestConnection's form is open, so a tick can close the
            // form and let the call return. With no form, TestConnection returns before any tick
            // and message stays null.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += ( sender , e ) =>
                {
                    // ToList copies the open forms first, because closing one changes
                    // Application.OpenForms during the loop.
                    foreach (ErrorForm form in Application.OpenForms.OfType<ErrorForm>().ToList())
                    {
                        message = form.Message;
                        form.Close();
                    }
                };
                timer.Start();
                Databasemanager.TestConnection();
            }
            return message;
        }
    }
}
