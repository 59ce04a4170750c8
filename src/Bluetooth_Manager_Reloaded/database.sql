-- The tables of database.mdb, the database that Databasemanager keeps; the build makes it with sqlite3.
CREATE TABLE devices (
    device_id INTEGER PRIMARY KEY AUTOINCREMENT,
    authenticated BOOLEAN,
    class_of_device TEXT,
    connected BOOLEAN,
    device_address TEXT,
    bluetooth_device_id TEXT,
    device_name TEXT,
    last_seen TEXT,
    last_used TEXT,
    remembered BOOLEAN
);
CREATE TABLE campaign (
    campaign_id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    description TEXT,
    creation_date TEXT,
    settings TEXT,
    checkBox1 BOOLEAN,
    numud_maxdevice INTEGER,
    numud_discovering INTEGER,
    checkBox2 BOOLEAN,
    numericUpDown4 INTEGER,
    lottary_file TEXT,
    numericUpDown1 INTEGER,
    checkBox3 BOOLEAN,
    numud_remember INTEGER
);
CREATE TABLE resources (
    resource_name TEXT,
    campaign_id INTEGER,
    resource_path TEXT,
    sendto TEXT
);
CREATE TABLE contact_list (
    last_contact TEXT,
    device_id INTEGER,
    campaign_id INTEGER
);
CREATE TABLE success_list (
    date_time TEXT,
    device_id INTEGER,
    campaign_id INTEGER,
    status_string TEXT
);
CREATE TABLE failed_list (
    date_time TEXT,
    device_id INTEGER,
    campaign_id INTEGER,
    status_string TEXT
);
CREATE TABLE refused_list (
    date_time TEXT,
    device_id INTEGER,
    campaign_id INTEGER,
    status_string TEXT
);
