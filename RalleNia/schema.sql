-- Tables the program uses (clsApp): measurements go to inventory, the registration check reads Register.
-- Applied by the SQL Server stand-in (stubs/TdsServer) to its SQLite file; IF NOT EXISTS keeps data across restarts.
CREATE TABLE IF NOT EXISTS inventory (Id TEXT, Billcode TEXT, Weight TEXT, Length TEXT, width TEXT, Height TEXT, Created_at TEXT, Created_by TEXT);
CREATE TABLE IF NOT EXISTS Register (UserInfo TEXT, SerialNumber TEXT);
