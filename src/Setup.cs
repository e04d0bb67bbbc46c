/*
 * Logs in to the cloud and fetches a device's setup by IMEI, then wraps it as a DefFile.
 */
using it.seneca.cloud;
using System;

namespace My3SCD
{
    class Setup
    {
        private const string Server = "https://cloud.vendor.example";
        private Cloud cloud;
        public Setup()
        {
            cloud = new Cloud(Server);
        }

        public DefFile Credentials(string username, string password, string imei)
        {
            var res = cloud
                .Setup(username, password, Server)
                .DeviceSetup(imei);

            // An unsuccessful response throws with the server's error text.
            if (!res.success) throw new Exception(res.errors);

            return new DefFile(res);
        }
    }
}
