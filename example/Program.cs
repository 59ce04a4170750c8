/*
 * The example: on input of its own, it does what the program's missing screens would do with the
 * library (a campaign, two devices, what was sent to them, the statistics report) and prints each
 * result on a line of its own. It deletes its campaign at the end, so every run starts the same way.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Bluetooth_Manager_Reloaded;
using Bluetooth_Manager_Reloaded.classes;
using InTheHand.Net.Sockets;

namespace Example
{
    internal static class Program
    {
        private static void Main()
        {
            // As DatabasemanagerTests shows, when database.mdb is missing from the output folder
            // this opens an ErrorForm naming that path and waits for the form to be closed. Every
            // later call needs that database.
            Databasemanager.TestConnection();
            Console.WriteLine( "TestConnection: the database opens" );

            // The name holds a single quote, which SQL literals need doubled, as
            // StringExtensions.FixSQL does.
            string name = "Mario's spring offer";
            // check_campaign gives True while no campaign has this name, and False once
            // add_campaign has used it.
            Console.WriteLine( "check_campaign: name is free = " + Databasemanager.check_campaign( name ) );
            int campaign = Databasemanager.add_campaign( name , "Pictures for phones nearby" , DateTime.Now , "" );
            Console.WriteLine( "add_campaign: id " + campaign );
            // The ListView only holds the items. add_resource and update_campaign_resource take
            // its Items, and each FileViewItem's name, folder and device kind come back as
            // resource_name, resource_path and sendto.
            ListView files = new ListView();
            files.Items.Add( new FileViewItem( Path.Combine( Application.StartupPath , "offer.jpg" ) , "Phone" ) );
            files.Items.Add( new FileViewItem( Path.Combine( Application.StartupPath , "coupon.png" ) , "Phone" ) );
            Databasemanager.add_resource( campaign , files.Items );
            Console.WriteLine( "add_resource: " + files.Items.Count + " files" );
            // As the campaign test reads them back, the second argument becomes checkBox1, the
            // third numud_maxdevice, the seventh lottary_file and the last numud_remember. The 60
            // here matches the minutes PrintCanSend passes.
            Databasemanager.add_campaign_options( campaign , true , 10 , 15 , false , 0 , "" , 1 , true , 60 );
            Console.WriteLine( "add_campaign_options: remember 60 minutes" );
            foreach (DataRow row in Databasemanager.campaign().Rows)
                Console.WriteLine( "campaign(): " + row["campaign_id"] + " " + row["name"] );

            BluetoothDeviceInfo anna = Device( "0017E4A1B2C3" , "Anna's phone" );
            BluetoothDeviceInfo luca = Device( "0017E4D4E5F6" , "Luca's phone" );
            Databasemanager.AddOrInsertdevice( anna );
            Databasemanager.AddOrInsertdevice( luca );
            // With the same address and a new name, AddOrInsertdevice finds the row by address and
            // updates it, so Anna keeps one id and the new name.
            anna.DeviceName = "Anna's new phone";
            Databasemanager.AddOrInsertdevice( anna );
            int annaId = Databasemanager.get_device_id( anna );
            int lucaId = Databasemanager.get_device_id( luca );
            Console.WriteLine( "AddOrInsertdevice, get_device_id: " + anna.DeviceName + " " + annaId + ", " + luca.DeviceName + " " + lucaId );
            // Neither device has a success or a failure yet, so both print True.
            PrintCanSend( annaId , lucaId );

            Databasemanager.success_insert( annaId.ToString() , campaign , "sent" );
            Databasemanager.failed_insert( lucaId.ToString() , campaign , "timeout" );
            // A refusal goes to refused_list and is not counted by failed_count. Luca's failure is
            // counted.
            Databasemanager.refused_insert( lucaId.ToString() , campaign , "refused" );
            Databasemanager.insert_contact_list( annaId.ToString() , anna , campaign );
            Databasemanager.insert_contact_list( lucaId.ToString() , luca , campaign );
            Console.WriteLine( "success_insert, failed_insert, refused_insert, insert_contact_list: done" );
            // Both now print False, because a success or a failure blocks a device for the
            // remember minutes, here 60.
            PrintCanSend( annaId , lucaId );

            // These are 1 and 1 here, so each report shows 50 per cent for each.
            int successfull = Databasemanager.success_count( campaign );
            int failed = Databasemanager.failed_count( campaign );
            Console.WriteLine( "success_count: " + successfull + ", failed_count: " + failed + ", campaign_count: " + Databasemanager.campaign_count() );

            // After coupon.png is dropped, update_campaign_resource keeps only the remaining item,
            // so one row prints, for offer.jpg.
            files.Items.RemoveAt( 1 );
            Databasemanager.update_campaign_resource( campaign , name , "Pictures for phones nearby" , "" , files.Items );
            foreach (DataRow row in Databasemanager.get_resource_info( campaign ).Rows)
                Console.WriteLine( "update_campaign_resource, get_resource_info: " + row["resource_name"] + " for " + row["sendto"] );
            // delete_resource matches on the full path, so the count printed is 0.
            Databasemanager.delete_resource( campaign , new Collection<string> { Path.Combine( Application.StartupPath , "offer.jpg" ) } );
            Console.WriteLine( "delete_resource: files left " + Databasemanager.get_resource_info( campaign ).Rows.Count );

            WriteReport( DocumentTypes.pdf , name , successfull , failed , GraphicModels.PieChart );
            WriteReport( DocumentTypes.rtf , name , successfull , failed , GraphicModels.Bars );
            WriteReport( DocumentTypes.html , name , successfull , failed , GraphicModels.Bars );

            // This also removes the campaign's successes and contact_list rows, as the counting
            // test checks. The two devices stay in the database.
            Databasemanager.delete_campaign( campaign );
            Console.WriteLine( "delete_campaign: name is free = " + Databasemanager.check_campaign( name ) );
        }

        private static BluetoothDeviceInfo Device( string address , string name )
        {
            BluetoothDeviceInfo device = new BluetoothDeviceInfo();
            device.DeviceAddress = address;
            device.DeviceName = name;
            device.ClassOfDevice = "5a020c";
            device.LastSeen = device.LastUsed = DateTime.Now;
            return device;
        }

        private static void PrintCanSend( int annaId , int lucaId )
        {
            Console.WriteLine( "can_send: Anna " + Databasemanager.can_send( annaId , DateTime.Now , 60 ) + ", Luca " + Databasemanager.can_send( lucaId , DateTime.Now , 60 ) );
        }

        private static void WriteReport( DocumentTypes type , string title , int successfull , int failed , GraphicModels model )
        {
            string file = Path.Combine( Application.StartupPath , "report." + type );
            // DocumentType is static state that GenerateDocumentSatitic reads, so it has to be set
            // before each call. The last value stays for any later caller.
            DocumentGenerator.DocumentType = type;
            DocumentGenerator.GenerateDocumentSatitic( new StatisticBlock( title , successfull , failed , model ) , file );
            Console.WriteLine( "GenerateDocumentSatitic: " + file );
        }
    }
}
