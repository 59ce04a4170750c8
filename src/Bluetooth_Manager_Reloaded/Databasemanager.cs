/*
 * Keeps a Jet database file, database.mdb in the application's startup folder, that records
 * discovered Bluetooth devices, campaigns with their resource files and option columns, and
 * contact, success, failed and refused transfer logs for each campaign. Each call opens a fresh
 * connection from the shared connection string, runs one or a few statements and closes it, so the
 * methods share no state except the database itself. Devices are upserted by address through
 * AddOrInsertdevice, and their numeric id is looked up with get_device_id or selectdevice. That id
 * is then written into the log tables, which can_send reads back to decide whether a device may be
 * sent to again.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using Bluetooth_Manager_Reloaded.classes;
using Bluetooth_Manager_Reloaded.Forms;
using InTheHand.Net.Sockets;

namespace Bluetooth_Manager_Reloaded
{
    public static class Databasemanager
    {
        /// <summary>
        /// Built once when the class is first used, from the startup folder, so the database file
        /// has to sit beside the executable.
        /// </summary>
        private static string connectionstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\database.mdb;User Id=admin;Password=;";

        /// <summary>
        /// Upserts by Bluetooth address. IsInserted returns the stored device_id or -1, so -1
        /// inserts a full row and any other value rewrites only the name and the two timestamps.
        /// IsInserted also returns -1 when its query throws, so a failed lookup also leads to an
        /// insert attempt.
        /// </summary>
        public static void AddOrInsertdevice( BluetoothDeviceInfo info )
        {
            int deviceid = IsInserted( info );
            if (deviceid <= -1)
            {
                Insertdevice( info );
                return;
            }
            else
            {
                UpdateDevice( info , deviceid );
                return;
            }
        }

        private static void UpdateDevice( BluetoothDeviceInfo info , int deviceid )
        {

            OleDbConnection conn = new OleDbConnection( connectionstring );
            try
            {
                conn.Open( );
                // OleDb binds the ? marks by position, not by the @names given below, so the four
                // AddWithValue calls must stay in the same order as the marks in this SQL.
                string sql = "UPDATE devices SET device_name=?" +
                ",last_seen=?" +
                ",last_used=?" +
                " WHERE device_address=?";
                OleDbCommand cmd = new OleDbCommand( sql , conn );
                cmd.Parameters.AddWithValue( "@device_name" , info.DeviceName ?? "" );
                // Timestamps are stored as text: converted to local time, then formatted by the
                // current culture.
                cmd.Parameters.AddWithValue( "@last_seen" , info.LastSeen.ToLocalTime().ToString() );
                cmd.Parameters.AddWithValue( "@last_used" , info.LastUsed.ToLocalTime().ToString() );
                // Concatenating with an empty string gives the address's string form, and gives an
                // empty string when DeviceAddress is null.
                cmd.Parameters.AddWithValue( "@device_address" , info.DeviceAddress + "" );
                cmd.ExecuteNonQuery( );
            }
            finally
            {
                conn.Close( );
            }
        }

        //account if is inserted in database
        private static int IsInserted( BluetoothDeviceInfo info )
        {
            OleDbConnection conn = new OleDbConnection( connectionstring );
            try
            {
                conn.Open( );


                OleDbCommand cmd = new OleDbCommand( "Select * from devices where device_address=?" , conn );
                cmd.Parameters.AddWithValue( "@device_address" , info.DeviceAddress + "" );
                OleDbDataReader reader = cmd.ExecuteReader( );
                if (!reader.HasRows)
                    return -1;

                reader.Read( );
                // The (int) unboxing only works if device_id comes back as Int32. Any other type
                // throws, and the catch turns that into -1.
                return (int)reader["device_id"];
            }
            catch
            {
                return -1;
            }
            finally
            {
                conn.Close( );
            }
        }

        //this method insert a new device in a table of devices
        private static int Insertdevice( BluetoothDeviceInfo info )
        {
            OleDbConnection conn = new OleDbConnection( connectionstring );
            try
            {
                string cod = info.ClassOfDevice + "";
                // Text longer than 100 characters is cut. Substring(0, 99) keeps 99 characters, so
                // a 150-character value is stored as its first 99, while a value of exactly 100
                // characters is kept whole.
                if (cod.Length > 100)
                {
                    cod = cod.Substring( 0 , 99 );
                }

                conn.Open( );
                // The three flags are concatenated into the SQL as bool.ToString() text, True or
                // False. The other six values go through the six ? marks, one for class_of_device
                // and five for address through last_used.
                string sql = 
                    "INSERT INTO devices "+
                    "( authenticated, "+
                    "class_of_device, "+
                    "connected, "+
                    "device_address, "+
                    "bluetooth_device_id, "+
                    "device_name, "+
                    "last_seen, "+
                    "last_used, "+
                    "remembered ) VALUES (" +
                    info.Authenticated + ",?," + 
                    info.Connected + ",?,?,?,?,?," +
                    info.Remembered + ");";
                
                // The six AddWithValue calls fill the six ? marks from left to right, so
                // reordering either the columns or these calls shifts values into the wrong
                // columns.
                OleDbCommand cmd = new OleDbCommand( sql , conn );
                cmd.Parameters.AddWithValue( "@class_of_device" , cod );
                cmd.Parameters.AddWithValue( "@device_address" , info.DeviceAddress + "" );
                cmd.Parameters.AddWithValue( "@bluetooth_device_id" , info.DeviceID + "" );
                cmd.Parameters.AddWithValue( "@device_name" , info.DeviceName ?? "" );
                cmd.Parameters.AddWithValue( "@last_seen" , info.LastSeen.ToLocalTime().ToString() );
                cmd.Parameters.AddWithValue( "@last_used" , info.LastUsed.ToLocalTime().ToString() );
                cmd.ExecuteNonQuery( );
                //result = inserted
                return 1;
            }
            catch
            {
                return -1;
            }
            finally
            {
                conn.Close( );
            }
        }

        /// <summary>
        /// Checks only that the database can be opened. Any exception message is shown in an
        /// ErrorForm dialog instead of being thrown, and a message that stays empty means the open
        /// succeeded.
        /// </summary>
        public static void TestConnection( )
        {
            string res = "";
            try
            {
                OleDbConnection conn = new OleDbConnection( connectionstring );
                conn.Open( );
                conn.InfoMessage += new OleDbInfoMessageEventHandler( conn_InfoMessage );
                conn.Close( );
                conn.Dispose( );
            }
            catch (Exception e)
            {
                res = e.Message;
            }
            if (res != "")
            {
                ErrorForm err = new ErrorForm();
                err.Message = res;
                err.ShowDialog();
            }
        }

        static void conn_InfoMessage( object sender , OleDbInfoMessageEventArgs e )
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        //this method insert a successfull trasfer device in database
        //it will report other successfull transfer based on campaign id
        public static void success_insert( string device_id, int camp_id, string status )
        {
            device_id = device_id.FixSQL();
            status = status.FixSQL();

            // date_time is DateTime.Now formatted by the current culture, which is the text
            // can_send parses back with DateTime.TryParse.
            string sql = "INSERT INTO success_list (date_time, device_id, campaign_id,status_string) VALUES ('"+DateTime.Now.ToString()+"',"+device_id +","+ camp_id+",'"+ status+"' );";
            
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sql , conn );
            cmd.ExecuteNonQuery( );
            conn.Close( );
            return;
            
        }

        //this method insert a failed trasfer device in database
        //it will report other failed transfer based on campaign id
        public static void failed_insert( string device_id , int camp_id , string status )
        {
            device_id = device_id.FixSQL();
            status = status.FixSQL();

            string sql = "INSERT INTO failed_list (date_time, device_id, campaign_id,status_string) VALUES ('"+DateTime.Now.ToString()+"'," + device_id +"," + camp_id +",'"+ status+"');";
            
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sql , conn );
            cmd.ExecuteNonQuery( );
            conn.Close( );
            return;
        }

        /// <summary>
        /// Returns device_id as a string. With no matching row, reader[0] throws, so only addresses
        /// already stored through AddOrInsertdevice should be passed; get_device_id returns -1 in
        /// that case instead.
        /// </summary>
        public static string selectdevice( string address )
        {
            string sqlselect = "SELECT device_id FROM devices WHERE device_address=?";
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sqlselect , conn );
            cmd.Parameters.AddWithValue( "@device_address" , address ?? "" );
            OleDbDataReader reader = cmd.ExecuteReader( );

            reader.Read( );
            string rs = reader[0].ToString();
                        
            reader.Close( );
            conn.Close( );

            return rs;
        }
        
        /// <summary>
        /// Records that a device was met in a campaign. The time stored is the device's LastSeen in
        /// local time, not the current time, and device_id must be numeric text because it goes in
        /// unquoted.
        /// </summary>
        public static void insert_contact_list( string device_id , BluetoothDeviceInfo device , int campaign_id )
        {
            device_id = device_id.FixSQL();

            string sql = "INSERT INTO contact_list (last_contact, device_id, campaign_id) VALUES ('"+device.LastSeen.ToLocalTime().ToString()+"'," + device_id+","+campaign_id.ToString()+");";
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sql , conn );
            cmd.ExecuteNonQuery( );
            conn.Close( );
        }
        
        /// <summary>
        /// COUNT(*) returns exactly one row even when the campaign has no entries, giving 0, so a
        /// single Read is enough.
        /// </summary>
        public static int success_count( int camp_id )
        {
            string statement = "SELECT COUNT(*) FROM success_list WHERE campaign_id=" + camp_id.ToString();
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            OleDbDataReader read = cmd.ExecuteReader( );
            read.Read( );
            int result = (int)read[0];
            read.Close( );
            conn.Close( );
            return result;
        }
        
        /// <summary>
        /// Works like success_count over failed_list. refused_list rows are not counted.
        /// </summary>
        public static int failed_count( int camp_id )
        {
            string statement = "SELECT COUNT(*) FROM failed_list WHERE campaign_id=" + camp_id.ToString();
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            OleDbDataReader read = cmd.ExecuteReader( );
            read.Read( );
            int result = (int)read[0];
            read.Close( );
            conn.Close( );
            return result;
        }

        /// <summary>
        /// Works like selectdevice but returns an int. When no row matches, reading reader[0]
        /// throws, and the catch closes the reader and the connection before returning -1.
        /// </summary>
        internal static int get_device_id( BluetoothDeviceInfo info )
        {
            string sqlselect = "SELECT device_id FROM devices WHERE device_address=?";
            OleDbConnection conn = new OleDbConnection(connectionstring);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand(sqlselect, conn);
            cmd.Parameters.AddWithValue("@device_address", info.DeviceAddress + "");
            OleDbDataReader reader = cmd.ExecuteReader();
            reader.Read();

            try
            {
                int rs = (int)reader[0];
                reader.Close();
                conn.Close();
                return rs;
            }
            catch
            {
                reader.Close();
                conn.Close();
                return -1;
            }
        }

        /// <summary>
        /// remember is a window in minutes, checked against this device's rows in success_list and
        /// then failed_list, across all campaigns. Any logged time t with dateTime &lt; t +
        /// remember blocks sending. Example: remember 30 and a success at 10:00 give false at 10:20
        /// and true at 10:31. Entries whose date_time fails TryParse are skipped, and refused_list
        /// is not checked.
        /// </summary>
        internal static bool can_send( int device_id, DateTime dateTime, int remember )
        {
            string statement = "SELECT date_time FROM success_list WHERE device_id=" + device_id.ToString();
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement, conn );
            OleDbDataReader read = cmd.ExecuteReader( );
            // The zero case has to be handled before the loop. With remember 0, AddMinutes(0)
            // would block only entries logged after dateTime, so any history at all is treated as
            // a block instead.
            if (read.HasRows && remember == 0)
            {
                read.Close( );
                conn.Close( );
                return false;

            }
            while (read.Read( ))
            {
                DateTime last_transfer;
                if (DateTime.TryParse( read[0].ToString(), out last_transfer ))
                    if (dateTime < last_transfer.AddMinutes( remember ))
                    {
                        read.Close( );
                        conn.Close( );
                        return false;
                    }
            }
            read.Close( );
            // The second query reuses the same connection. The first reader is closed just above,
            // because an OleDb connection allows only one open data reader at a time.
            statement = "SELECT date_time FROM failed_list WHERE device_id=" + device_id.ToString();
            OleDbCommand cmd1 = new OleDbCommand( statement, conn );
            read = cmd1.ExecuteReader( );
            if (read.HasRows && remember == 0)
            {
                read.Close( );
                conn.Close( );
                return false;

            }
            while (read.Read( ))
            {
                DateTime last_transfer;
                if (DateTime.TryParse( read[0].ToString( ), out last_transfer ))
                    if (dateTime < last_transfer.AddMinutes( remember ))
                    {
                        read.Close( );
                        conn.Close( );
                        return false;
                    }
            }
            read.Close();
            conn.Close();
            return true;
        }

        /// <summary>
        /// Inserts the campaign, then finds its new campaign_id by selecting on the name. The
        /// result is only unambiguous while names are unique; check_campaign returns false for a
        /// name that is already taken. creation_date is stored as text formatted by the current
        /// culture.
        /// </summary>
        internal static int add_campaign( string name, string description, DateTime dateTime, string settings )
        {
            name = name.FixSQL();
            description = description.FixSQL();
            settings = settings.FixSQL();

            int result = -1;

            string statement = "INSERT INTO campaign (name, description, creation_date, settings) VALUES ('" + name +"','" + description +"','" + dateTime.ToString() +"','" + settings+"');";
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            cmd.ExecuteNonQuery( );
            statement = "SELECT campaign_id FROM campaign WHERE name ='" + name + "'";
            OleDbCommand cmd1 = new OleDbCommand( statement , conn );
            OleDbDataReader read = cmd1.ExecuteReader();
            read.Read();
            result = (int)read[0];
            read.Close();
            conn.Close();
            return result;
        }

        /// <summary>
        /// Adds one resources row per list item, each on its own connection through InsertResource.
        /// Every item must be a FileViewItem, or the cast in foreach throws.
        /// </summary>
        internal static void add_resource( int CampaignID, ListView.ListViewItemCollection resources )
        {
            foreach (FileViewItem item in resources)
            {
                InsertResource( CampaignID, item );
            }
        }

        /// <summary>
        /// Returns true when no campaign has this name, meaning the name is free, and false when at
        /// least one row matches.
        /// </summary>
        internal static bool check_campaign( string name )
        {
            name = name.FixSQL();
            string sqlselect = "SELECT * FROM campaign WHERE name='" + name + "'";
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sqlselect , conn );
            OleDbDataReader reader = cmd.ExecuteReader( );

            if (reader.HasRows)
            {
                reader.Close( );
                conn.Close();
                return false;
            }

            reader.Close();
            conn.Close();
            return true;
        }

        /// <summary>
        /// Fills a DataTable with the name and campaign_id of every campaign. The adapter runs its
        /// command on the connection that is already open.
        /// </summary>
        internal static DataTable campaign()   
        {
            string statement = "SELECT name,campaign_id FROM campaign";
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            DataTable dataTable = new DataTable();
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
            dataAdapter.Fill(dataTable);
            conn.Close( );
            return dataTable;
        }

        /// <summary>
        /// -1 selects every campaign. Any other id filters to that campaign, and an id with no row
        /// gives an empty table.
        /// </summary>
        internal static DataTable get_campaign_info( int camp_id )
        {
            string statement;
            if (camp_id == -1)
            {
                statement = "SELECT * FROM campaign";
            }
            else
            {
                statement = "SELECT * FROM campaign WHERE campaign_id = " + camp_id.ToString() + " ";
            }
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            DataTable dataTable = new DataTable( );
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter( cmd );
            dataAdapter.Fill( dataTable );
            conn.Close( );
            return dataTable;
        }

        internal static DataTable get_resource_info( int camp_id )
        {
            string statement = "SELECT * FROM resources WHERE campaign_id = " + camp_id.ToString() ;
            
            OleDbConnection conn = new OleDbConnection( connectionstring );
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( statement , conn );
            DataTable dataTable = new DataTable( );
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter( cmd );
            dataAdapter.Fill( dataTable );
            conn.Close( );
            return dataTable;
        }

        /// <summary>
        /// Runs three steps, each on its own connection: update name, description and settings;
        /// delete every resource of the campaign; then reinsert each item of resource_edit. Each
        /// step is committed separately, so an exception partway through leaves the earlier steps
        /// applied.
        /// </summary>
        internal static void update_campaign_resource( int camp_id, string name, string descr, string settings, ListView.ListViewItemCollection resource_edit )
        {
            UpdateCampaing( camp_id, name, descr, settings );
            DeleteAllResources( camp_id );
            foreach(FileViewItem resource in resource_edit)
                InsertResource( camp_id, resource );
        }

        /// <summary>
        /// The file name is bound as a parameter. FilePath and the ClassOfDevice text, which fills
        /// sendto, are placed in quotes after FixSQL. delete_resource matches on resource_name and
        /// resource_path, so FilePath must be the directory part of the full path it is later
        /// given.
        /// </summary>
        private static void InsertResource( int camp_id, FileViewItem resource )
        {
            OleDbConnection conn = new OleDbConnection(connectionstring);
            try
            {
                conn.Open();
                string sql = "INSERT INTO resources (resource_name, campaign_id ,resource_path, sendto) VALUES ("+
                "?," +
                camp_id.ToString() +
                ",'"+ resource.FilePath.FixSQL()+ 
                "','"+resource.ClassOfDevice.FixSQL()+"');";
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                cmd.Parameters.AddWithValue("@resource_name", resource.FileName ?? "");
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }

        private static void DeleteAllResources( int camp_id )
        {
            OleDbConnection conn = new OleDbConnection(connectionstring);
            try
            {
                conn.Open();
                string sql = "DELETE * FROM resources WHERE campaign_id=" + camp_id.ToString();
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }
        
        /// <summary>
        /// Changes only name, description and settings. The option columns written by
        /// add_campaign_options stay as they are.
        /// </summary>
        private static void UpdateCampaing( int camp_id, string name, string descr, string settings )
        {
            OleDbConnection conn = new OleDbConnection(connectionstring);
            try
            {
                name = name.FixSQL();
                descr = descr.FixSQL();
                settings = settings.FixSQL();

                string sql = "UPDATE campaign SET name='" + name +
                "', description = '" + descr +
                "',settings='" + settings +
                "' WHERE campaign_id="+camp_id.ToString();


                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes the campaign row, then every row with that campaign_id in resources,
        /// contact_list, failed_list and success_list, reusing one command by swapping CommandText.
        /// refused_list rows are not deleted.
        /// </summary>
        internal static void delete_campaign( int camp_id )
        {
            OleDbConnection conn = new OleDbConnection( connectionstring );
            string sql = "DELETE FROM campaign WHERE campaign_id=" + camp_id.ToString();
            conn.Open( );
            OleDbCommand cmd = new OleDbCommand( sql , conn );
            cmd.ExecuteNonQuery( );
            cmd.CommandText = "DELETE FROM resources WHERE campaign_id =" + camp_id.ToString();
            cmd.ExecuteNonQuery( );
            cmd.CommandText = "DELETE FROM contact_list WHERE campaign_id =" + camp_id.ToString();
            cmd.ExecuteNonQuery( );
            cmd.CommandText = "DELETE FROM failed_list WHERE campaign_id =" + camp_id.ToString();
            cmd.ExecuteNonQuery( );
            cmd.CommandText = "DELETE FROM success_list WHERE campaign_id =" + camp_id.ToString();
            cmd.ExecuteNonQuery( );
            conn.Close( );
        }

        /// <summary>
        /// Counts over all campaigns, unlike success_count, which filters by campaign_id.
        /// </summary>
        internal static int success_count_total()
        {
            string statement = "SELECT COUNT(*) FROM success_list";
            OleDbConnection conn = new OleDbConnection(connectionstring);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand(statement, conn);
            OleDbDataReader read = cmd.ExecuteReader();
            read.Read();
            int result = (int)read[0];
            read.Close();
            conn.Close();
            return result;
        }

        internal static int failed_count_total()
        {
            string statement = "SELECT COUNT(*) FROM failed_list";
            OleDbConnection conn = new OleDbConnection(connectionstring);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand(statement, conn);
            OleDbDataReader read = cmd.ExecuteReader();
            read.Read();
            int result = (int)read[0];
            read.Close();
            conn.Close();
            return result;
        }

        internal static int campaign_count()
        {
            string statement = "SELECT COUNT(*) FROM campaign";
            OleDbConnection conn = new OleDbConnection(connectionstring);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand(statement, conn);
            OleDbDataReader read = cmd.ExecuteReader();
            read.Read();
            int result = (int)read[0];
            read.Close();
            conn.Close();
            return result;
        }

        /// <summary>
        /// Writes option values into columns of an existing campaign row, so it must run after
        /// add_campaign has created that row and returned campaignID. Booleans go in as True or
        /// False, and decimals go in through ToString, which uses the current culture's decimal
        /// separator.
        /// </summary>
        internal static void add_campaign_options( int campaignID, bool checkBox1, decimal numud_maxdevice, decimal numud_discovering, bool checkBox2, decimal numericUpDown4, string lottary_file, decimal numericUpDown1, bool checkBox3, decimal numud_remember )
        {
            string statement = "UPDATE campaign SET "+
                "checkBox1 ="+checkBox1.ToString()+","+
                "numud_maxdevice="+numud_maxdevice.ToString()+","+
                "numud_discovering="+numud_discovering.ToString()+","+
                "checkBox2="+checkBox2.ToString()+","+
                "numericUpDown4="+numericUpDown4.ToString()+","+
                "lottary_file='"+lottary_file.FixSQL()+"',"+
                "numericUpDown1="+numericUpDown1.ToString()+","+
                "checkBox3="+checkBox3.ToString()+","+
                "numud_remember="+numud_remember.ToString() +
                " WHERE campaign_id =" + campaignID;
            OleDbConnection conn = new OleDbConnection(connectionstring);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand( statement, conn);
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Each string in errors is a full file path, split into file name and directory to match
        /// what InsertResource stored. For docs\a.txt it deletes this campaign's row with
        /// resource_name a.txt and resource_path docs. A new command is built for each path so it
        /// carries only its own two parameters.
        /// </summary>
        internal static void delete_resource( int camp_id, System.Collections.ObjectModel.Collection<string> errors )
        {
            OleDbConnection conn = new OleDbConnection( connectionstring );

            conn.Open( );
            string sql = "";
            foreach(string resource in errors)
            {
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                cmd.CommandText = "DELETE FROM resources WHERE (campaign_id =" + camp_id.ToString() + " AND resource_name=? AND resource_path=?)";
                cmd.Parameters.AddWithValue("@resource_name", System.IO.Path.GetFileName(resource) ?? "");
                cmd.Parameters.AddWithValue("@resource_path", System.IO.Path.GetDirectoryName(resource) ?? "");
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Logs a refused transfer in refused_list. can_send, the count methods and delete_campaign
        /// do not read or clear this table.
        /// </summary>
        internal static void refused_insert( string device_id, int camp_id, string status )
        {
            device_id = device_id.FixSQL();
            status = status.FixSQL();

            string sql = "INSERT INTO refused_list (date_time, device_id, campaign_id,status_string) VALUES ('"+DateTime.Now.ToString()+"',"+device_id +","+ camp_id+",'"+ status+"');";
            
            OleDbConnection conn = new OleDbConnection( connectionstring );
            try
            {
                conn.Open( );
            }
            catch (OleDbException)
            {
                throw;
            }
            OleDbCommand cmd = new OleDbCommand( sql , conn );
            cmd.ExecuteNonQuery( );
            conn.Close( );
        }
    }
}
