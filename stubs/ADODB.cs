// Stand-in for Windows' ADO (ADODB), a COM library that is not on this platform:
// only the connection's ConnectionString that the installer reads.
namespace ADODB
{
    public interface Connection
    {
        string ConnectionString { get; set; }
    }

    public class ConnectionClass : Connection
    {
        public string ConnectionString { get; set; }
    }
}
